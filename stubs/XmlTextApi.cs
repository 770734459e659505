// Stand-in for the host framework's XmlTextApi; not the host's code.
using System.Xml;

namespace TELTATRO.XmlTextApi
{
	public interface ITextApiBox
	{
		XmlNode SourceElement { get; }
	}

	public interface IParentBox
	{
		bool Collapsed { get; set; }
		void InvalidateUp();
	}
}
