/*
 * Adds a DITA topic editor on top of the generic XML editor. It sets the file filters for the open
 * and save dialogs, fills the standard tool strip, and handles one command of its own. OnCommand
 * routes that command to a handler that finds or creates the topic's related-links element. The
 * handler then switches the view between the body and the related links by collapsing one of the
 * two boxes.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlEditorKit;
using TELTATRO.XmlTextKit;
using TELTATRO.XmlTextApi;
using TELTATRO.DitaXmlEditorApi;

using TELTATRO.XmlMdiEditorKit;
using System.Xml;


namespace TELTATRO.DitaXmlEditorKit {
	public class DitaXmlEditor : XmlEditor
	{
		#region Commands: Text

		protected bool OnTextSchemaEditRelatedLinksCommand(CommandContext cc)
		{
			// With no view, or with a read-only one, the handler returns false without touching
			// the document.
			if (CurrentView == null)
			{
				return false;
			}
			if (CurrentView.ReadOnly)
			{
				return false;
			}
			// In the update pass only the enabled state is set, and nothing below runs.
			if (cc.InUpdate)
			{
				cc.Enabled = CurrentView != null;
				return true;
			}
			XmlNode topicNode = CurrentLayout.RootBox.SourceElement;
			int insertIndex = -1;
			string elementName = "related-links";
			IParentBox relatedLinksBox = CurrentLayout.LookupDescendent(elementName);
			// A missing element is offered for creation. Answering No marks the command as aborted
			// and still returns true, so the view is left as it was.
			if (relatedLinksBox == null)
			{
				UA.Format(EditorStrings.Get(1, "Document does no have a related links element. Do you want to add one?"));
				if (!UA.ConfirmYesNo())
				{
					cc.Aborted = true;
					return true;
				}
				// The new element goes right after the body: if the body is child 2 of the topic,
				// insertIndex becomes 3. Without a body it stays -1.
				if (CurrentLayout.BodyBox != null)
				{
					insertIndex = XmlNodeWrapper.GetChildIndex(
							CurrentLayout.BodyBox.SourceElement) + 1;
				}
				// The node is built from the layout's CSS rules under the topic root, then
				// inserted through a view operation rather than by editing the XML directly.
				XmlNode node = CurrentLayout.CreateNodeFromCss(
						topicNode, elementName, null);
				Operation operation = CurrentView.StartOperation(EditorStrings.Get(2, "Create Related Links"));
				operation.AddChange(new InsertNodeTextChange(topicNode, node, insertIndex));
				operation.Run();
				// Looked up again because the earlier lookup returned null before the insert.
				relatedLinksBox = CurrentLayout.LookupDescendent(elementName);
			}
			// Body and related links take opposite states. When cc.Checked is true the body is
			// expanded and related links are collapsed, and when it is false the reverse.
			if (CurrentLayout.BodyBox != null)
			{
				CurrentLayout.BodyBox.Collapsed = !cc.Checked;
				CurrentLayout.BodyBox.InvalidateUp();
			}
			if (relatedLinksBox != null)
			{
				relatedLinksBox.Collapsed = cc.Checked;
				relatedLinksBox.InvalidateUp();
			}
			// InvalidateUp marks each changed box; these two calls then refresh the layout and the
			// views so the collapse shows.
			CurrentLayout.InvalidateLayout();
			CurrentLayout.InvalidateViews();
			return true;
		}

		#endregion
		protected override void BuildStandardToolStripItems(ToolStrip strip)
		{
			// The send-contribution button appears only when the open file or the start-up file
			// has an mcco or mccot extension.
			if (HasExtensionIn("mcco;mccot") ||
					HasStartUpExtensionIn("mcco;mccot"))
			{
				new FileSendContributionCommand().AddTo(this, strip);
			}
			// Separators split the strip into groups: view and schema, insert commands,
			// whitespace, conditions, block and span outlines, then the show menu.
			Command.AddSeparatorTo(strip);

			new MenuViewLayoutCommand().AddTo(this, strip);
			new ViewSelectMediumCommand().AddTo(this, strip);
			new MenuSchemaCommand().AddTo(this, strip);

			Command.AddSeparatorTo(strip);

			new TextHyperlinkInsertCommand().AddTo(this, strip);
			new TextCrossReferenceInsertCommand().AddTo(this, strip);
			new TextImageInsertCommand().AddTo(this, strip);
			new MenuInsertCharacterCommand().AddTo(this, strip);

			Command.AddSeparatorTo(strip);

			new ViewToggleShowSpaceCommand().AddTo(this, strip);

			Command.AddSeparatorTo(strip);

			new ViewToggleShowConditionsCommand().AddTo(this, strip);

			Command.AddSeparatorTo(strip);

			new ViewToggleShowBlocksCommand().AddTo(this, strip);
			new ViewToggleShowSpansCommand().AddTo(this, strip);

			Command.AddSeparatorTo(strip);

			new MenuViewShowCommand().AddTo(this, strip);
		}

		protected override void BuildStandardBottomToolStripItems(ToolStrip strip)
		{
			base.BuildStandardBottomToolStripItems(strip);
		}

		protected override void InitOpenFileDialog(OpenFileDialog dlg)
		{
			// The first filter joins most of the extensions listed below into one entry. The
			// individual filters follow, then XML and the all-files entry.
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(31, "MadCap Contributor Files"), "mcdoc;mcdoct;mcco;mccot;htm;html;xps");

			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(12, "MadCap Document Files"), "mcdoc");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(13, "MadCap Document Template Files"), "mcdoct");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(14, "Flare/Blaze Contribution Files"), "mcco");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(15, "Flare/Blaze Contribution Template Files"), "mccot");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(16, "HTML Files"), "htm;html;xhtm");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(17, "XPS (Editable) Files"), "xps");

			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(18, "XML Files"), "xml");
			Dialog.AddFilterAll(dlg);
			// RestoreDirectory puts the process's current directory back after the dialog closes.
			dlg.RestoreDirectory = true;
		}
		public override bool OnCommand(CommandContext cc)
		{
			// Only the related-links command is handled here; any other command goes to the base
			// editor.
			if (cc.Command is TextSchemaEditRelatedLinksCommand)
			{
				return OnTextSchemaEditRelatedLinksCommand(cc);
			}
			return base.OnCommand(cc);
		}
		

		public override string RegistryRoot
		{
			get
			{
				return "DitaXmlEditor";
			}
		}
		public override string TypeLabel
		{
			get
			{
				return EditorStrings.Get(33, "DITA Editor");
			}
		}
		public DitaXmlEditor()
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public override void Init()
		{
			base.Init();
		}

		protected override void InitSaveFileDialog(SaveFileDialog dlg)
		{
			// Save lists the DITA topic extensions first and preselects them with FilterIndex 1.
			// Editable XPS comes second, which is why mSaveEditableXpsFilterIndex is 2.
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(35, "MadCap Contributor DITA Document"), "dita;ditatas;ditacon;ditaref");

			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(4, "XPS File (Editable)"), "xps");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(5, "XPS File (Editable, Non-Standard Extension)"), "exps");
			Dialog.AddFilterAll(dlg);
			dlg.FilterIndex = 1;
			mSaveEditableXpsFilterIndex = 2;
			dlg.RestoreDirectory = true;
		}
		protected override void InitSaveToFileDialog(SaveFileDialog dlg)
		{
			// Save-to adds a plain XPS filter and a PDF filter after the editable ones. Both XPS
			// entries use the xps extension, so only the filter index, 2 for the editable one,
			// differs between them.
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(35, "MadCap Contributor DITA Document"), "dita;ditatas;ditacon;ditaref");

			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(4, "XPS File (Editable)"), "xps");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(5, "XPS File (Editable, Non-Standard Extension)"), "exps");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(9, "XPS File"), "xps");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(10, "PDF File"), "pdf");
			Dialog.AddFilterAll(dlg);
			mSaveEditableXpsFilterIndex = 2;
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;
		}
	}
}
