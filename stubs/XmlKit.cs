// Stand-in for the host framework's XmlKit; not the host's code.
using System.Xml;

namespace TELTATRO.XmlKit
{
	public static class XmlNodeWrapper
	{
		// The node's index among its parent's child nodes.
		public static int GetChildIndex(XmlNode node)
		{
			int index = 0;
			for (XmlNode sibling = node.PreviousSibling; sibling != null; sibling = sibling.PreviousSibling)
			{
				index++;
			}
			return index;
		}
	}
}
