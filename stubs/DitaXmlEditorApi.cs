// Stand-in for the host framework's DitaXmlEditorApi; not the host's code.
using TELTATRO.AppKit;

namespace TELTATRO.DitaXmlEditorApi
{
	public class TextSchemaEditRelatedLinksCommand : Command { }

	public class MenuSchemaCommand : MenuCommand
	{
		public MenuSchemaCommand() : base(new TextSchemaEditRelatedLinksCommand()) { }
	}

	public class DitaQuickFormatCustomToolStrip : CustomToolStrip
	{
		public DitaQuickFormatCustomToolStrip(Editor editor) : base(editor) { }
	}

	public class DitaBlockFormatCustomToolStrip : CustomToolStrip
	{
		public DitaBlockFormatCustomToolStrip(Editor editor) : base(editor) { }
	}

	public class DitaTextFormatCustomToolStrip : CustomToolStrip
	{
		public DitaTextFormatCustomToolStrip(Editor editor) : base(editor) { }
	}

	public class DitaDocumentFormatCustomToolStrip : CustomToolStrip
	{
		public DitaDocumentFormatCustomToolStrip(Editor editor) : base(editor) { }
	}
}
