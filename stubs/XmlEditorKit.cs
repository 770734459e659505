// Stand-in for the host framework's XmlEditorKit (the XML document window); not the host's code.
using System.IO;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlTextKit;

namespace TELTATRO.XmlEditorKit
{
	public class XmlEditor : Editor
	{
		// 1-based index of the editable XPS filter in the save dialogs.
		protected int mSaveEditableXpsFilterIndex = -1;

		public XmlEditor()
		{
			ClientSize = new System.Drawing.Size(960, 500);
		}

		public XmlTextView CurrentView { get; private set; }
		public Layout CurrentLayout { get; private set; }
		public override string TypeLabel => "XML Editor";
		public override bool SupportsBottomToolStrip => true;

		public override void LoadUrl(IUrl url)
		{
			XmlDocument document = new XmlDocument();
			document.Load(url.LocalPath);
			base.LoadUrl(url);
			CurrentLayout = new Layout(document);
			CurrentView = new XmlTextView(CurrentLayout) { ReadOnly = new FileInfo(url.LocalPath).IsReadOnly };
			Controls.Add(CurrentView);
		}

		public override void Init()
		{
			BuildStandardToolStrip();
			if (SupportsBottomToolStrip)
			{
				BuildStandardBottomToolStrip();
			}
			// The view fills what the strips leave.
			CurrentView.BringToFront();
		}

		protected virtual void InitSaveFileDialog(SaveFileDialog dlg) => Dialog.AddFilterAll(dlg);

		protected virtual void InitSaveToFileDialog(SaveFileDialog dlg) => Dialog.AddFilterAll(dlg);

		// Save writes to the document's file; Save As and Save To to the file chosen in their dialog.
		public override bool OnCommand(CommandContext cc)
		{
			bool saveAs = cc.Command is FileSaveAsCommand;
			if (!(saveAs || cc.Command is FileSaveCommand || cc.Command is FileSaveToCommand))
			{
				return base.OnCommand(cc);
			}
			cc.Enabled = true;
			if (cc.InUpdate)
			{
				return true;
			}
			if (cc.Command is FileSaveCommand)
			{
				CurrentLayout.Document.Save(Url.LocalPath);
				return true;
			}
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				(saveAs ? (System.Action<SaveFileDialog>)InitSaveFileDialog : InitSaveToFileDialog)(dlg);
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					return true;
				}
				if (dlg.FilterIndex == mSaveEditableXpsFilterIndex || new Url(dlg.FileName).HasExtensionIn("xps;exps;pdf"))
				{
					UA.Format("XPS and PDF output is not available in this editor.");
					UA.Alert();
					return true;
				}
				CurrentLayout.Document.Save(dlg.FileName);
				if (saveAs)
				{
					base.LoadUrl(new Url(dlg.FileName));
				}
			}
			return true;
		}
	}
}
