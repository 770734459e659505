/*
 * Runs the main window that Program.CreateMainWindow builds, opening XML files written to a new
 * temporary folder. The tests check the menus, which editor class opens each file, the message
 * boxes shown, the related-links command, the save dialog filters and the translated labels. A
 * Windows Forms timer started in the constructor closes any modal form with mAnswer and counts
 * each one, so a question raised inside a click does not block the test. Branding and the
 * translation table are static, so Dispose resets them, and test parallelization is turned off so
 * that no two tests share them at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.DitaXmlEditorApi;
using TELTATRO.XmlEditorKit;
using TELTATRO.XmlTextKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRO.DitaXmlEditorKit.Tests
{
	// Drives the main window as Program builds it, through its menus.
	public class EditorTests : IDisposable
	{
		// A nested topic follows the body, so appending would put related-links last.
		private const string Topic = "<topic id='t'><title>T</title><body><p>P</p></body><topic id='n'/></topic>";
		/// <summary>
		/// Each test instance gets its own folder with a GUID name under the temp path, so tests
		/// never see each other's files; Dispose deletes it with everything in it.
		/// </summary>
		private readonly string mFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		/// <summary>
		/// A Windows Forms timer ticks through the message loop, which a modal form keeps pumping,
		/// so the tick still runs while the code that showed the form is blocked.
		/// </summary>
		private readonly Timer mTimer = new Timer { Interval = 200 };
		private DitaXmlMdiEditor mMain;
		/// <summary>
		/// The answer given to the next modal form: OK by default, and Yes or No where a test needs
		/// a yes/no question answered one way.
		/// </summary>
		private DialogResult mAnswer = DialogResult.OK;
		private int mMessageBoxes;

		// Answers each message box with mAnswer, counting them.
		public EditorTests()
		{
			mTimer.Tick += (sender, e) =>
			{
				// Only a modal form is picked, so the main window and the document windows are
				// never closed; setting DialogResult on a modal form closes it with that result.
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
				if (box != null)
				{
					mMessageBoxes++;
					box.DialogResult = mAnswer;
				}
			};
			mTimer.Start();
		}

		public void Dispose()
		{
			mTimer.Dispose();
			mMain?.Dispose();
			// Without this reset, a brand or translation set by one test would leak into the tests
			// run after it.
			Branding.Name = Brand.None;
			StringManager.Translations.Clear();
			Directory.Delete(mFolder, true);
		}

		private string Write(string name, string xml)
		{
			string path = Path.Combine(mFolder, name);
			File.WriteAllText(path, xml);
			return path;
		}

		private void Start(params string[] args)
		{
			// The old window is disposed first, so mMain, ActiveMdiChild and MdiChildren always
			// refer to the window built last.
			mMain?.Dispose();
			mMain = Program.CreateMainWindow(args);
			mMain.Show();
		}

		private DitaXmlEditor StartWithTopic(string xml)
		{
			Start(Write("topic.dita", xml));
			// With one file opened, its window is the active child; the cast throws if that file
			// opened in another editor class.
			return (DitaXmlEditor)mMain.ActiveMdiChild;
		}

		/// <summary>
		/// Single throws unless exactly one top-level menu has this text.
		/// </summary>
		private ToolStripMenuItem Menu(string name) => mMain.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(item => item.Text == name);

		// Opens the menu as a user does, so that its items ask for their state.
		private ToolStripMenuItem Item<T>(string menu)
		{
			Menu(menu).ShowDropDown();
			Menu(menu).HideDropDown();
			// Gives null when no item's Tag holds a command of type T, which is how a test sees
			// that a menu left a command out.
			return Menu(menu).DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(item => item.Tag is T);
		}

		private ToolStripMenuItem RelatedLinks => Item<TextSchemaEditRelatedLinksCommand>("Schema");

		/// <summary>
		/// Lists the child names in document order, separated by spaces; for the Topic constant's
		/// root this gives "title body topic".
		/// </summary>
		private static string Names(XmlNode node) => string.Join(" ", node.ChildNodes.Cast<XmlNode>().Select(child => child.Name));

		// Whether body and related-links show unfolded in the document's tree.
		private static bool[] Unfolded(XmlEditor editor) => editor.CurrentView.Nodes[0].Nodes.Cast<TreeNode>()
			.Where(node => node.Text.EndsWith("body") || node.Text == "related-links").Select(node => node.IsExpanded).ToArray();

		/// <summary>
		/// True when any tool strip on the window holds an item whose Tag is the send-contribution
		/// command.
		/// </summary>
		private static bool HasSendContribution(Form editor) => editor.Controls.OfType<ToolStrip>()
			.Any(strip => strip.Items.Cast<ToolStripItem>().Any(item => item.Tag is FileSendContributionCommand));

		[Fact]
		public void StartShowsMenusInOrderAndEditMenuFollowsBrand()
		{
			Start();
			Assert.Equal("File Edit View Insert Format Schema Tools Table Window Debug Help",
				string.Join(" ", mMain.MainMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text)));
			Assert.NotNull(RelatedLinks);
			Assert.NotNull(Item<EditFindCommand>("Edit"));
			Assert.Null(Item<EditFindInFilesCommand>("Edit"));
			// The window is built again after the brand changes, so the Edit menu reflects the new
			// brand; Dispose sets it back to None.
			Branding.Name = Brand.XeKit;
			Start();
			Assert.NotNull(Item<EditFindInFilesCommand>("Edit"));
		}

		[Fact]
		public void TopicsOpenInDitaEditorAndOtherFilesInPlainEditor()
		{
			// The .dita file is named first, so it is also the startup URL; the .ditamap is
			// expected to fall back to the plain XmlEditor.
			Start(Write("topic.dita", Topic), Write("map.ditamap", "<map/>"));
			Assert.Equal(new[] { typeof(DitaXmlEditor), typeof(XmlEditor) }, mMain.MdiChildren.Select(child => child.GetType()));
			// A URL with an OpenAs value is expected to get no editor from the controller, so
			// NewContainedEditor would fall back to a plain editor.
			Assert.Null(new DitaXmlMdiEditorController(mMain).CreateEditor(new Url("a.dita") { OpenAs = "print" }));
		}

		[Fact]
		public void MalformedFileGetsMessageAndOpensNothing()
		{
			// The unclosed tag makes loading throw an XmlException, so Open disposes the editor,
			// raises one alert and adds no window.
			Start(Write("bad.dita", "<topic>"));
			Assert.Equal(1, mMessageBoxes);
			Assert.Empty(mMain.MdiChildren);
		}

		[Fact]
		public void SendContributionShowsOnlyWithContributionStartUpDocument()
		{
			string topic = Write("topic.dita", Topic);
			// The .mcco file is named first and becomes the startup URL; the topic opened second
			// is MdiChildren[1], and it is the one checked for the item.
			Start(Write("review.mcco", "<html/>"), topic);
			Assert.True(HasSendContribution(mMain.MdiChildren[1]));
			Start(topic);
			Assert.False(HasSendContribution(mMain.MdiChildren[0]));
		}

		[Fact]
		public void OpenTestFilesOpensTheSample()
		{
			Start();
			Item<DebugOpenTestFilesCommand>("Debug").PerformClick();
			Assert.Contains(mMain.MdiChildren, child => child is DitaXmlEditor && child.Text.StartsWith("sample.dita"));
		}

		[Fact]
		public void EditRelatedLinksAsksThenCreatesAfterBodyAndTogglesFolding()
		{
			DitaXmlEditor editor = StartWithTopic(Topic);
			ToolStripMenuItem item = RelatedLinks;
			// Answering No must leave the children unchanged and the item unchecked.
			mAnswer = DialogResult.No;
			item.PerformClick();
			Assert.Equal("title body topic", Names(editor.CurrentLayout.Document.DocumentElement));
			Assert.False(item.Checked);
			mAnswer = DialogResult.Yes;
			item.PerformClick();
			// The new element lands directly after body and before the nested topic, so it was not
			// simply appended.
			Assert.Equal("title body related-links topic", Names(editor.CurrentLayout.Document.DocumentElement));
			// After creation, body is folded and related-links unfolded; the next click swaps
			// them, and the check mark follows each state.
			Assert.Equal(new[] { false, true }, Unfolded(editor));
			Assert.True(item.Checked);
			item.PerformClick();
			Assert.Equal(new[] { true, false }, Unfolded(editor));
			Assert.False(item.Checked);
			// Only the No and Yes clicks asked a question; the third click, with related-links
			// present, asked nothing.
			Assert.Equal(2, mMessageBoxes);
			// File > Save writes it.
			Item<FileSaveCommand>("File").PerformClick();
			XmlDocument saved = new XmlDocument();
			saved.Load(editor.Url.LocalPath);
			Assert.Equal("title body related-links topic", Names(saved.DocumentElement));
		}

		[Fact]
		public void ExistingRelatedLinksAreReusedWithoutQuestion()
		{
			// Here the body is conbody and related-links already exists, so no question is
			// expected and no second element is added.
			DitaXmlEditor editor = StartWithTopic("<concept id='c'><conbody><p/></conbody><related-links><link/></related-links></concept>");
			RelatedLinks.PerformClick();
			Assert.Equal(0, mMessageBoxes);
			Assert.Equal("conbody related-links", Names(editor.CurrentLayout.Document.DocumentElement));
			Assert.Equal(new[] { false, true }, Unfolded(editor));
		}

		[Fact]
		public void EditRelatedLinksIsDisabledWithoutDocumentAndWhenReadOnly()
		{
			Start();
			// With no document open the item must be disabled, and it must also be disabled for a
			// file marked read-only before it opens.
			Assert.False(RelatedLinks.Enabled);
			string path = Write("topic.dita", Topic);
			File.SetAttributes(path, FileAttributes.ReadOnly);
			Start(path);
			Assert.False(RelatedLinks.Enabled);
		}

		/// <summary>
		/// The subclass exists only to reach the protected dialog initializers and the editable XPS
		/// filter index.
		/// </summary>
		private class SaveDialogs : DitaXmlEditor
		{
			// The labels of the preselected and the editable XPS filter.
			public string Labels(bool saveTo)
			{
				using (SaveFileDialog dlg = new SaveFileDialog())
				{
					(saveTo ? (Action<SaveFileDialog>)InitSaveToFileDialog : InitSaveFileDialog)(dlg);
					string[] parts = dlg.Filter.Split('|');
					// Filter alternates label and pattern, so the 1-based index i has its label at
					// 2i-2; for example, FilterIndex 3 gives parts[4].
					return parts[2 * dlg.FilterIndex - 2] + ", " + parts[2 * mSaveEditableXpsFilterIndex - 2];
				}
			}
		}

		[Fact]
		public void SaveDialogsPreselectDitaAndMarkEditableXps()
		{
			using (SaveDialogs dialogs = new SaveDialogs())
			{
				// Save As and Save To are both expected to preselect the same DITA filter and mark
				// the same editable XPS entry.
				Assert.Equal("MadCap Contributor DITA Document, XPS File (Editable)", dialogs.Labels(false));
				Assert.Equal("MadCap Contributor DITA Document, XPS File (Editable)", dialogs.Labels(true));
			}
		}

		[Fact]
		public void TypeLabelComesThroughStringManager()
		{
			Assert.Equal("DITA Editor", new DitaXmlEditor().TypeLabel);
			// The key is the current UI language, the type's full name and the id; a hit there
			// replaces the fallback text that Get would otherwise return.
			StringManager.Translations[(StringManager.Languages[0], "TELTATRO.DitaXmlEditorKit.EditorStrings", 33)] = "DITA-Editor";
			Assert.Equal("DITA-Editor", new DitaXmlEditor().TypeLabel);
		}
	}
}
