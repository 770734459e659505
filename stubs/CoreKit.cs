// Stand-in for the host framework's CoreKit (strings, URLs, messages, dialogs); not the host's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.CoreKit
{
	public class StringList : List<string> { }

	public abstract class StringManager
	{
		// Translations keyed by language, type full name and id; the host loads none.
		public static readonly Dictionary<(string, string, int), string> Translations = new Dictionary<(string, string, int), string>();
		public static readonly StringList Languages = new StringList { CultureInfo.CurrentUICulture.TwoLetterISOLanguageName };

		protected StringManager()
		{
		}

		public static string Get(Type type, int id, string s) => Get(Languages, type, id, s);

		public static string Get(StringList langs, Type type, int id, string s)
		{
			string text = null;
			return langs.Any(lang => Translations.TryGetValue((lang, type.FullName, id), out text)) ? text : s;
		}

		// The source-language text is the fallback itself.
		public static string GetSL(Type type, int id, string s) => s;
	}

	public interface IUrl
	{
		string OpenAs { get; set; }
		string LocalPath { get; }
		bool HasExtensionIn(string extensions);
		bool DoesFileExist();
	}

	// A file path, or "resources:X" for X in the resources folder beside the program.
	public class Url : IUrl
	{
		public Url(string url)
		{
			LocalPath = url.StartsWith("resources:")
				? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources", url.Substring(10))
				: Path.GetFullPath(url);
		}

		public string OpenAs { get; set; } = "";
		public string LocalPath { get; private set; }

		public bool HasExtensionIn(string extensions) =>
			extensions.Split(';').Contains(Path.GetExtension(LocalPath).TrimStart('.'), StringComparer.OrdinalIgnoreCase);

		public bool DoesFileExist() => File.Exists(LocalPath);
	}

	public enum Brand { None, Kit, XEdit, XeKit, OoEdit }

	public static class Branding
	{
		public static Brand Name { get; set; }
	}

	// Format keeps the message that the next question or alert shows.
	public static class UA
	{
		private static string mMessage;

		public static void Format(string message) => mMessage = message;

		public static bool ConfirmYesNo() => MessageBox.Show(mMessage, "", MessageBoxButtons.YesNo) == DialogResult.Yes;

		public static void Alert() => MessageBox.Show(mMessage);
	}

	public static class Dialog
	{
		public static void AddFilterExtensionList(FileDialog dlg, string label, string extensions) =>
			AddFilter(dlg, label + "|*." + extensions.Replace(";", ";*."));

		public static void AddFilterAll(FileDialog dlg) => AddFilter(dlg, "All Files|*.*");

		private static void AddFilter(FileDialog dlg, string filter) =>
			dlg.Filter = string.IsNullOrEmpty(dlg.Filter) ? filter : dlg.Filter + "|" + filter;
	}
}
