// Stand-in for the host framework's XmlMdiEditorKit (the main window); not the host's code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlEditorKit;

namespace TELTATRO.XmlMdiEditorKit
{
	public abstract class XmlMdiEditor : Editor
	{
		private IUrl mHelpUrl;

		public XmlMdiEditor()
		{
			IsMdiContainer = true;
			Text = Application.ProductName;
			ClientSize = new System.Drawing.Size(1000, 700);
		}

		public bool SupportsFind { get; set; }
		public bool SupportsHyphenation { get; set; }
		public bool SupportsFindInFiles { get; set; }
		public bool SupportsIntelliSense { get; set; }
		public List<IResponderController> ResponderControllers { get; } = new List<IResponderController>();
		public StringList TestFolders { get; } = new StringList();
		public string TestFolderPattern { get; set; }
		public string TestFilePattern { get; set; }

		public string Win32Identifier { get => Name; set => Name = value; }

		public void TryLoadHelpSystem(IUrl url)
		{
			if (url.DoesFileExist())
			{
				mHelpUrl = url;
			}
		}

		// The first editor loader among the controllers that gives an editor, else a plain one.
		protected virtual Editor NewContainedEditor(IUrl url)
		{
			return ResponderControllers.OfType<IEditorLoader>().Select(loader => loader.CreateEditor(url))
				.FirstOrDefault(editor => editor != null) ?? new XmlEditor();
		}

		// Opens the file in a new document window, unless it is not well-formed XML.
		public void Open(IUrl url)
		{
			Editor editor = NewContainedEditor(url);
			try
			{
				editor.LoadUrl(url);
			}
			catch (XmlException e)
			{
				editor.Dispose();
				UA.Format(url.LocalPath + ": " + e.Message);
				UA.Alert();
				return;
			}
			editor.Init();
			editor.MdiParent = this;
			editor.Show();
		}

		public override void Init()
		{
			MenuStrip menu = new MenuStrip();
			BuildMainMenu(menu);
			MainMenuStrip = menu;
			DockTool(menu, DockStyle.Top);
			BuildToolStrips1();
			BuildAcceleratorTable();
			Controls.OfType<MdiClient>().First().BringToFront();
		}

		protected virtual void BuildToolStrips1() => BuildStandardToolStrip();

		// The stand-in keeps no accelerator table.
		protected virtual void BuildAcceleratorTable()
		{
		}

		// Asks the controllers, then the active document window, then handles its own commands.
		public override bool OnCommand(CommandContext cc)
		{
			if (ResponderControllers.Any(controller => controller.OnCommand(cc)) || (ActiveMdiChild as Editor)?.OnCommand(cc) == true)
			{
				return true;
			}
			Action action = cc.Command is FileOpenCommand ? OpenFromDialog
				: cc.Command is FileExitCommand ? Close
				: cc.Command is DebugOpenTestFilesCommand ? OpenTestFiles
				: cc.Command is HelpContentsCommand && mHelpUrl != null ? () => Process.Start(mHelpUrl.LocalPath)
				: (Action)null;
			if (action == null)
			{
				return base.OnCommand(cc);
			}
			cc.Enabled = true;
			if (!cc.InUpdate)
			{
				action();
			}
			return true;
		}

		private void OpenFromDialog()
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				InitOpenFileDialog(dlg);
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					Open(new Url(dlg.FileName));
				}
			}
		}

		// Each file matching TestFilePattern in the folders matching TestFolderPattern under TestFolders.
		private void OpenTestFiles()
		{
			foreach (string directory in TestFolders.SelectMany(folder => Directory.GetDirectories(new Url(folder).LocalPath, TestFolderPattern)))
			{
				foreach (string file in TestFilePattern.Split(';').SelectMany(pattern => Directory.GetFiles(directory, pattern)))
				{
					Open(new Url(file));
				}
			}
		}

		protected abstract void BuildMainMenu(MenuStrip menu);

		private ToolStripMenuItem AddMenu(MenuStrip menu, string label)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(label);
			menu.Items.Add(item);
			Command.UpdateOnOpening(this, item);
			return item;
		}

		protected void BuildFileMenu(MenuStrip menu)
		{
			ToolStripMenuItem item = AddMenu(menu, "File");
			new FileOpenCommand().AddTo(this, item);
			new FileSaveCommand().AddTo(this, item);
			new FileSaveAsCommand().AddTo(this, item);
			new FileSaveToCommand().AddTo(this, item);
			Command.AddSeparatorTo(item);
			new FileExitCommand().AddTo(this, item);
		}

		protected void BuildEditMenu(MenuStrip menu)
		{
			ToolStripMenuItem item = AddMenu(menu, "Edit");
			if (SupportsFind)
			{
				new EditFindCommand().AddTo(this, item);
			}
			if (SupportsFindInFiles)
			{
				new EditFindInFilesCommand().AddTo(this, item);
			}
		}

		protected void BuildViewMenu(MenuStrip menu) => BuildViewMenuItems(AddMenu(menu, "View"));
		protected void BuildInsertMenu(MenuStrip menu) => AddMenu(menu, "Insert");
		protected void BuildFormatMenu(MenuStrip menu) => BuildFormatMenuItems(AddMenu(menu, "Format"));
		protected void BuildToolsMenu(MenuStrip menu) => BuildToolsMenuItems(AddMenu(menu, "Tools"));
		protected void BuildTableMenu(MenuStrip menu) => AddMenu(menu, "Table");
		protected void BuildWindowMenu(MenuStrip menu) => menu.MdiWindowListItem = AddMenu(menu, "Window");
		protected void BuildDebugMenu(MenuStrip menu) => BuildDebugMenuItems(AddMenu(menu, "Debug"));
		protected void BuildHelpMenu(MenuStrip menu) => new HelpContentsCommand().AddTo(this, AddMenu(menu, "Help"));

		protected virtual void BuildViewMenuItems(ToolStripMenuItem menu) => AddStandardViewMenuItems(menu);

		protected virtual void BuildFormatMenuItems(ToolStripMenuItem menu)
		{
		}

		protected virtual void BuildToolsMenuItems(ToolStripMenuItem menu) => AddStandardToolsMenuItems(menu);
		protected virtual void BuildDebugMenuItems(ToolStripMenuItem menu) => new DebugOpenTestFilesCommand().AddTo(this, menu);

		// The host's standard view and tools items are not rebuilt.
		protected void AddStandardViewMenuItems(ToolStripMenuItem menu)
		{
		}

		protected void AddStandardToolsMenuItems(ToolStripMenuItem menu)
		{
		}
	}
}
