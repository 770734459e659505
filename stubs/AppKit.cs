// Stand-in for the host framework's AppKit (commands and the editor window); not the host's code.
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	public class CommandContext
	{
		public readonly Command Command;
		public bool InUpdate, Enabled, Checked, Aborted;

		public CommandContext(Command command)
		{
			Command = command;
		}
	}

	// A menu item or button labelled from the class name that sends itself to its editor.
	public class Command
	{
		// Drops the leading "Menu" or menu name (with "Schema" after it) and the "Command" ending.
		public string Label => Regex.Replace(Regex.Replace(GetType().Name, "^(Menu|[A-Z][a-z]+(Schema)?)|Command$", ""), "(?<=[a-z])(?=[A-Z])", " ");

		public void AddTo(Editor editor, ToolStrip strip)
		{
			ToolStripItem item = CreateItem(editor, strip is MenuStrip);
			strip.Items.Add(item);
			if (!(strip is MenuStrip))
			{
				// A button asks for its state again when the pointer enters its strip.
				Update(editor, item);
				strip.MouseEnter += (sender, e) => Update(editor, item);
			}
		}

		public void AddTo(Editor editor, ToolStripMenuItem menu) => menu.DropDownItems.Add(CreateItem(editor, true));

		public static void AddSeparatorTo(ToolStrip strip) => strip.Items.Add(new ToolStripSeparator());

		public static void AddSeparatorTo(ToolStripMenuItem menu) => menu.DropDownItems.Add(new ToolStripSeparator());

		// A click flips the item's check when the editor handles it and it is not aborted.
		internal virtual ToolStripItem CreateItem(Editor editor, bool inMenu)
		{
			ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem(Label) : new ToolStripButton(Label);
			ToolStripButton button = item as ToolStripButton;
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			item.Tag = this;
			item.Click += (sender, e) =>
			{
				CommandContext cc = new CommandContext(this) { Checked = button?.Checked ?? menuItem.Checked };
				if (editor.OnCommand(cc) && !cc.Aborted)
				{
					if (button != null)
					{
						button.Checked = !cc.Checked;
					}
					else
					{
						menuItem.Checked = !cc.Checked;
					}
				}
			};
			return item;
		}

		// Enabled only when the editor handles the update query and enables the command.
		internal static void Update(Editor editor, ToolStripItem item)
		{
			if (item.Tag is Command command)
			{
				CommandContext cc = new CommandContext(command) { InUpdate = true };
				item.Enabled = editor.OnCommand(cc) && cc.Enabled;
			}
		}

		internal static void UpdateOnOpening(Editor editor, ToolStripDropDownItem menu)
		{
			menu.DropDownOpening += (sender, e) =>
			{
				foreach (ToolStripItem item in menu.DropDownItems)
				{
					Update(editor, item);
				}
			};
		}
	}

	// Shows its sub-commands as a sub-menu, or as a drop-down button on a tool strip.
	public class MenuCommand : Command
	{
		private readonly Command[] mCommands;

		public MenuCommand(params Command[] commands)
		{
			mCommands = commands;
		}

		internal override ToolStripItem CreateItem(Editor editor, bool inMenu)
		{
			ToolStripDropDownItem item = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem(Label) : new ToolStripDropDownButton(Label);
			foreach (Command command in mCommands)
			{
				item.DropDownItems.Add(command.CreateItem(editor, true));
			}
			item.Enabled = mCommands.Length > 0;
			UpdateOnOpening(editor, item);
			return item;
		}
	}

	public class Editor : Form
	{
		public static IUrl StartUpUrl { get; set; }
		public IUrl Url { get; private set; }
		public virtual string RegistryRoot => GetType().Name;
		public virtual string TypeLabel => "Editor";
		public virtual bool SupportsBottomToolStrip => false;

		public virtual void Init()
		{
		}

		// The window is titled with the document's file name and the type label.
		public virtual void LoadUrl(IUrl url)
		{
			Url = url;
			Text = System.IO.Path.GetFileName(url.LocalPath) + " - " + TypeLabel;
		}

		public virtual bool OnCommand(CommandContext cc) => false;

		protected virtual void InitOpenFileDialog(OpenFileDialog dlg) => Dialog.AddFilterAll(dlg);

		protected virtual void BuildStandardToolStripItems(ToolStrip strip)
		{
			new FileOpenCommand().AddTo(this, strip);
			new FileSaveCommand().AddTo(this, strip);
		}

		protected virtual void BuildStandardBottomToolStripItems(ToolStrip strip)
		{
		}

		protected void BuildStandardToolStrip()
		{
			ToolStrip strip = new ToolStrip();
			BuildStandardToolStripItems(strip);
			DockTool(strip, DockStyle.Top);
		}

		protected void BuildStandardBottomToolStrip()
		{
			ToolStrip strip = new ToolStrip();
			BuildStandardBottomToolStripItems(strip);
			DockTool(strip, DockStyle.Bottom);
		}

		// Strips docked to one edge stack in the order they are docked; None keeps one hidden.
		protected void DockTool(ToolStrip strip, DockStyle style)
		{
			strip.Dock = style;
			strip.Visible = style != DockStyle.None;
			Controls.Add(strip);
			strip.BringToFront();
		}

		public bool HasExtensionIn(string extensions) => Url != null && Url.HasExtensionIn(extensions);

		public bool HasStartUpExtensionIn(string extensions) => StartUpUrl != null && StartUpUrl.HasExtensionIn(extensions);
	}

	public class ResponderController
	{
		public ResponderController(Editor editor)
		{
		}
	}

	public interface IResponderController
	{
		bool OnCommand(CommandContext cc);
	}

	public interface IEditorLoader
	{
		Editor CreateEditor(IUrl url);
	}

	public class Pane { }
	public interface IPaneView { }

	public class CustomToolStrip : ToolStrip
	{
		public CustomToolStrip(Editor editor)
		{
			Name = GetType().Name;
			Items.Add(new ToolStripLabel(Name));
		}
	}

	public class FileOpenCommand : Command { }
	public class FileSaveCommand : Command { }
	public class FileSaveAsCommand : Command { }
	public class FileSaveToCommand : Command { }
	public class FileExitCommand : Command { }
	public class EditFindCommand : Command { }
	public class EditFindInFilesCommand : Command { }
	public class DebugOpenTestFilesCommand : Command { }
	public class HelpContentsCommand : Command { }
}
