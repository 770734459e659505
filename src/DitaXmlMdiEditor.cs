/*
 * Hosts DITA documents in a multi-document editor window and sets up what that window shows. The
 * constructor chooses feature flags and registers a DitaXmlMdiEditorController, which decides
 * which opened files get a DitaXmlEditor. Init then adds test-file settings and loads help if its
 * file exists. The toolbar and menu builders override the base ones to place DITA format strips, a
 * schema menu, and DITA-specific format, tools and view entries. The open dialog lists DITA maps
 * and topics first.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlMdiEditorKit;
using TELTATRO.XmlTextApi;
using TELTATRO.XmlTextKit;
using TELTATRO.DitaXmlEditorApi;


namespace TELTATRO.DitaXmlEditorKit
{
	public class DitaXmlMdiEditor : XmlMdiEditor
	{
		protected override void InitOpenFileDialog(OpenFileDialog dlg)
		{
			// The first filter covers maps and every topic extension, and the next five split them
			// by kind. The rest cover layouts, HTML, XPS, CSS, snippets, XML and images.
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(36, "MadCap Contributor DITA Files"), "ditamap;dita;ditatas;ditacon;ditaref");

			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(37, "MadCap Contributor DITA Map Files"), "ditamap");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(38, "MadCap Contributor DITA Topic Files"), "dita;ditatas;ditacon;ditaref");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(39, "MadCap Contributor DITA Concept Files"), "ditacon");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(40, "MadCap Contributor DITA Reference Topic Files"), "ditaref");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(41, "MadCap Contributor DITA Task Topic Files"), "ditatas");

			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(25, "MadCap Page Layout Files"), "flpgl;mcpgl");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(16, "HTML Files"), "htm;html;xhtm");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(17, "XPS (Editable) Files"), "xps;exps");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(28, "XPS Files"), "xps");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(29, "CSS Stylesheet Files"), "css");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(30, "MadCap Snippet Files"), "mcsnp;flsnp");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(18, "XML Files"), "xml");
			Dialog.AddFilterExtensionList(dlg, EditorStrings.Get(32, "Image Files"), "jpg;jpeg;png;tif;bmp;gif");
			Dialog.AddFilterAll(dlg);
			// Counting the filters above from 1, entry 9 is the editable XPS filter, which this
			// field records. FilterIndex 1 preselects the combined DITA filter.
			mEditableXpsFilterIndex = 9;
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;
		}

		protected override Editor NewContainedEditor(IUrl url)
		{
			return base.NewContainedEditor(url);
		}

		/// <summary>
		/// Holds -1 until InitOpenFileDialog sets it.
		/// </summary>
		protected int mEditableXpsFilterIndex = -1;

		public override string RegistryRoot
		{
			get
			{
				return "DitaXmlMdiEditor";
			}
		}
		public DitaXmlMdiEditor()
		{
			// Find and hyphenation are always on. Find-in-files and IntelliSense start off and are
			// turned on only for the four Branding names checked below.
			SupportsFind = true;
			SupportsHyphenation = true;
			SupportsFindInFiles = false;
			SupportsIntelliSense = false;
			if (Branding.Name == Brand.Kit ||
					Branding.Name == Brand.XEdit ||
					Branding.Name == Brand.XeKit ||
					Branding.Name == Brand.OoEdit)
			{
				SupportsIntelliSense = true;
				SupportsFindInFiles = true;
			}
			// The controller lets DITA topic files opened in this window get a DitaXmlEditor.
			ResponderControllers.Add(new DitaXmlMdiEditorController(this));

			Win32Identifier = "b3-is-madcap-xedit-dita";
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public override void Init()
		{
			base.Init();
			// Base Init runs first, then the test settings. Test folders are taken from the
			// resources folder by the *.test pattern, and the test file pattern lists the DITA
			// topic and map extensions.
			TestFolders.Add("resources:TestFolder");
			TestFolderPattern = "*.test";
			TestFilePattern = "*.dita;*.ditacon;*.ditaref;*.ditatas;*.ditamap";
			IUrl helpUrl = new Url("resources:XEditDita.mchelpf/Manual.mchelp");
			// Help is loaded only when the help file exists, so loading is not attempted for a
			// missing manual.
			if (helpUrl.DoesFileExist())
			{
				TryLoadHelpSystem(helpUrl);
			}
		}

		protected override void BuildToolStrips1()
		{
			// The four DITA format strips are docked to the top in this order before the standard
			// strip is built. The review strip is added last with DockStyle.None, so it is not
			// attached to an edge.
			DockTool(new DitaQuickFormatCustomToolStrip(this), DockStyle.Top);
			DockTool(new DitaBlockFormatCustomToolStrip(this), DockStyle.Top);
			DockTool(new DitaTextFormatCustomToolStrip(this), DockStyle.Top);
			DockTool(new DitaDocumentFormatCustomToolStrip(this), DockStyle.Top);

			BuildStandardToolStrip();
			// The bottom strip is built only when SupportsBottomToolStrip is set.
			if (SupportsBottomToolStrip)
			{
				BuildStandardBottomToolStrip();
			}

			DockTool(new TextReviewCustomToolStrip(this), DockStyle.None);
		}
		protected override void BuildStandardToolStripItems(ToolStrip strip)
		{
			base.BuildStandardToolStripItems(strip);
			// The debug-drawing toggle is appended after all base items.
			new ViewToggleDrawDebugInfoCommand().AddTo(this, strip);
		}
		protected override void BuildAcceleratorTable()
		{
			base.BuildAcceleratorTable();
		}

		public override bool OnCommand(CommandContext cc)
		{
			return base.OnCommand(cc);
		}

		protected override void BuildMainMenu(MenuStrip menu)
		{
			// Menus are added in this order, with the schema menu placed between Format and Tools.
			BuildFileMenu(menu);
			BuildEditMenu(menu);
			BuildViewMenu(menu);
			BuildInsertMenu(menu);
			BuildFormatMenu(menu);
			BuildSchemaMenu(menu);
			BuildToolsMenu(menu);
			BuildTableMenu(menu);
			BuildWindowMenu(menu);
			BuildDebugMenu(menu);
			BuildHelpMenu(menu);
		}
		/// <summary>
		/// Virtual, so a derived host can replace or drop the schema menu.
		/// </summary>
		protected virtual void BuildSchemaMenu(MenuStrip menu)
		{
			new MenuSchemaCommand().AddTo(this, menu);
		}

		protected override void BuildDebugMenuItems(ToolStripMenuItem menu)
		{
			base.BuildDebugMenuItems(menu);
		}

		protected override void BuildFormatMenuItems(ToolStripMenuItem menu)
		{
			// Groups: condition, language and style pickers; snippet creation; list and
			// block-group formatting.
			new FormatSelectConditionsCommand().AddTo(this, menu);
			new FormatSelectLanguageCommand().AddTo(this, menu);
			new FormatPickStyleCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);

			new TextSnippetCreateCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);

			new MenuFormatListCommand().AddTo(this, menu);
			new FormatBlockGroupCommand().AddTo(this, menu);
		}

		protected override void BuildToolsMenuItems(ToolStripMenuItem menu)
		{
			// Cross-reference update comes first, then the index, spell check and hyphenation
			// groups, with the standard tools entries at the end.
			new TextCrossReferencesUpdateCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);

			Command.AddSeparatorTo(menu);
			new MenuTextIndexCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);
			new ToolsSpellCheckWhileTypingCommand().AddTo(this, menu);
			new ToolsSpellCheckPaneCommand().AddTo(this, menu);
			new ToolsSpellCheckIgnoredWordsDialogCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);

			new ToolsHyphenatePaneCommand().AddTo(this, menu);
			new ToolsHyphenateEditRulesCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);

			AddStandardToolsMenuItems(menu);
		}

		protected override void BuildViewMenuItems(ToolStripMenuItem menu)
		{
			// Standard view entries come first, followed by pane openers, span and block outlines,
			// rulers, and the layout and show submenus.
			AddStandardViewMenuItems(menu);

			Command.AddSeparatorTo(menu);

			new ViewOpenAttributesPaneCommand().AddTo(this, menu);
			new ViewOpenSelectStylePaneCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);

			new ViewToggleShowSpansCommand().AddTo(this, menu);
			new ViewToggleShowBlocksCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);

			new ViewToggleShowVerticalRulerCommand().AddTo(this, menu);
			new ViewToggleShowHorizontalRulerCommand().AddTo(this, menu);

			Command.AddSeparatorTo(menu);

			new MenuViewLayoutCommand().AddTo(this, menu);
			new MenuViewShowCommand().AddTo(this, menu);
		}
	}
}
