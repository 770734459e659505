/*
 * Tells the MDI host which editor to open for a URL: a DitaXmlEditor for DITA topic files, and
 * nothing for other files, panes or commands.
 */
using System;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.DitaXmlEditorKit {
	public class DitaXmlMdiEditorController : ResponderController, IResponderController, IEditorLoader
	{

		public DitaXmlMdiEditorController(Editor e) : base(e)
		{
		}

		public static IPaneView CreatePaneView(Pane pane)
		{
			return null;
		}

		public Editor CreateEditor(IUrl url)
		{
			// Only edithtml, find-replace or an empty OpenAs qualify. A .ditamap, for example,
			// returns null here.
			if (url.OpenAs == "edithtml" || url.OpenAs == "find-replace" || String.IsNullOrEmpty(url.OpenAs))
			{
					if (url.HasExtensionIn("dita;ditatas;ditacon;ditaref"))
					{
						return new DitaXmlEditor();
					}
			}
			return null;
		}
		public bool OnCommand(CommandContext cc)
		{
			return false;
		}
	}
}
