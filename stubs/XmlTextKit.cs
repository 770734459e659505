// Stand-in for the host framework's XmlTextKit (a tree view in place of rendered text); not the
// host's code.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.XmlTextApi;

namespace TELTATRO.XmlTextKit
{
	public class BaseBox : IParentBox
	{
		public BaseBox(XmlNode source)
		{
			SourceElement = source;
		}

		public XmlNode SourceElement { get; private set; }
		public bool Collapsed { get; set; }

		// Boxes have no geometry here, so nothing above them needs laying out again.
		public void InvalidateUp()
		{
		}
	}

	public class Layout
	{
		private readonly Dictionary<XmlNode, BaseBox> mBoxes = new Dictionary<XmlNode, BaseBox>();
		internal readonly List<XmlTextView> mViews = new List<XmlTextView>();

		public Layout(XmlDocument document)
		{
			Document = document;
		}

		public XmlDocument Document { get; private set; }
		public BaseBox RootBox => BoxOf(Document.DocumentElement);

		// The box of the root's body, conbody, taskbody or refbody element.
		public BaseBox BodyBox => Document.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name.EndsWith("body")).Select(BoxOf).FirstOrDefault();

		// A node keeps its box while the document changes, so collapse states survive.
		public BaseBox BoxOf(XmlNode node)
		{
			if (!mBoxes.ContainsKey(node))
			{
				mBoxes[node] = new BaseBox(node);
			}
			return mBoxes[node];
		}

		public BaseBox LookupDescendent(string name) => Document.GetElementsByTagName(name).Cast<XmlNode>().Select(BoxOf).FirstOrDefault();

		// There are no CSS rules here: the node is an empty element of that name.
		public XmlNode CreateNodeFromCss(XmlNode parent, string name, string css) => parent.OwnerDocument.CreateElement(name);

		// The views show the document's nodes, or only the boxes' collapse states, again.
		public void InvalidateLayout() => mViews.ForEach(view => view.ShowNodes());

		public void InvalidateViews() => mViews.ForEach(view => view.ShowCollapsed(view.Nodes));
	}

	// Shows the document's elements and their text as a tree; a collapsed box shows folded.
	public class XmlTextView : TreeView
	{
		private readonly Layout mLayout;

		public XmlTextView(Layout layout)
		{
			mLayout = layout;
			mLayout.mViews.Add(this);
			Dock = DockStyle.Fill;
			ShowNodes();
		}

		public bool ReadOnly { get; set; }

		public Operation StartOperation(string name) => new Operation(mLayout);

		internal void ShowNodes()
		{
			Nodes.Clear();
			AddNode(Nodes, mLayout.Document.DocumentElement);
			ShowCollapsed(Nodes);
		}

		private void AddNode(TreeNodeCollection nodes, XmlNode node)
		{
			if (node is XmlText)
			{
				nodes.Add("\"" + node.Value + "\"");
			}
			else if (node is XmlElement)
			{
				TreeNode treeNode = nodes.Add(node.Name);
				treeNode.Tag = mLayout.BoxOf(node);
				foreach (XmlNode child in node.ChildNodes)
				{
					AddNode(treeNode.Nodes, child);
				}
			}
		}

		internal void ShowCollapsed(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag is BaseBox box)
				{
					if (box.Collapsed)
					{
						node.Collapse(true);
					}
					else
					{
						node.Expand();
					}
					ShowCollapsed(node.Nodes);
				}
			}
		}
	}

	// Run applies the changes in order, then the views show the result. The name is for an undo
	// history, which the stand-in does not keep.
	public class Operation
	{
		private readonly Layout mLayout;
		private readonly List<InsertNodeTextChange> mChanges = new List<InsertNodeTextChange>();

		internal Operation(Layout layout)
		{
			mLayout = layout;
		}

		public void AddChange(InsertNodeTextChange change) => mChanges.Add(change);

		public void Run()
		{
			mChanges.ForEach(change => change.Apply());
			mLayout.InvalidateLayout();
		}
	}

	// Inserts the node at that child index of the parent; -1 appends it.
	public class InsertNodeTextChange
	{
		private readonly XmlNode mParent, mNode;
		private readonly int mIndex;

		public InsertNodeTextChange(XmlNode parent, XmlNode node, int index)
		{
			mParent = parent;
			mNode = node;
			mIndex = index;
		}

		internal void Apply() => mParent.InsertBefore(mNode, mIndex < 0 ? null : mParent.ChildNodes[mIndex]);
	}

	public class TextReviewCustomToolStrip : CustomToolStrip
	{
		public TextReviewCustomToolStrip(Editor editor) : base(editor) { }
	}

	public class FileSendContributionCommand : Command { }
	public class FormatBlockGroupCommand : Command { }
	public class FormatPickStyleCommand : Command { }
	public class FormatSelectConditionsCommand : Command { }
	public class FormatSelectLanguageCommand : Command { }
	public class MenuFormatListCommand : MenuCommand { }
	public class MenuInsertCharacterCommand : MenuCommand { }
	public class MenuTextIndexCommand : MenuCommand { }
	public class MenuViewLayoutCommand : MenuCommand { }
	public class MenuViewShowCommand : MenuCommand { }
	public class TextCrossReferenceInsertCommand : Command { }
	public class TextCrossReferencesUpdateCommand : Command { }
	public class TextHyperlinkInsertCommand : Command { }
	public class TextImageInsertCommand : Command { }
	public class TextSnippetCreateCommand : Command { }
	public class ToolsHyphenateEditRulesCommand : Command { }
	public class ToolsHyphenatePaneCommand : Command { }
	public class ToolsSpellCheckIgnoredWordsDialogCommand : Command { }
	public class ToolsSpellCheckPaneCommand : Command { }
	public class ToolsSpellCheckWhileTypingCommand : Command { }
	public class ViewOpenAttributesPaneCommand : Command { }
	public class ViewOpenSelectStylePaneCommand : Command { }
	public class ViewSelectMediumCommand : Command { }
	public class ViewToggleDrawDebugInfoCommand : Command { }
	public class ViewToggleShowBlocksCommand : Command { }
	public class ViewToggleShowConditionsCommand : Command { }
	public class ViewToggleShowHorizontalRulerCommand : Command { }
	public class ViewToggleShowSpaceCommand : Command { }
	public class ViewToggleShowSpansCommand : Command { }
	public class ViewToggleShowVerticalRulerCommand : Command { }
}
