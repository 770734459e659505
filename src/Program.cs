using System;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;


namespace TELTATRO.DitaXmlEditorKit
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.Run(CreateMainWindow(args));
		}

		/// <summary>
		/// The main window with the files named in args open; the first is the startup document.
		/// </summary>
		public static DitaXmlMdiEditor CreateMainWindow(string[] args)
		{
			DitaXmlMdiEditor editor = new DitaXmlMdiEditor();
			editor.Init();
			if (args.Length > 0)
			{
				Editor.StartUpUrl = new Url(args[0]);
			}
			foreach (string arg in args)
			{
				editor.Open(new Url(arg));
			}
			return editor;
		}
	}
}
