/*
 * Passes each numeric string id and its inline English text to StringManager, keyed by this
 * class's type. GetSL and the language-list overload forward the same way.
 */
using System;
using TELTATRO.CoreKit;

namespace TELTATRO.DitaXmlEditorKit {
  /// <summary>String Constants</summary>
  internal abstract class EditorStrings : StringManager {
    public static string Get(int id, string s) {
      return StringManager.Get(typeof(EditorStrings), id, s);
    }
    public static string Get(StringList langs, int id, string s) {
      return StringManager.Get(langs, typeof(EditorStrings), id, s);
    }
    public static string GetSL(int id, string s) {
      return StringManager.GetSL(typeof(EditorStrings), id, s);
    }
    protected EditorStrings() { }
  }
}
