// Stand-in for the host framework's XmlTextApi; not the host's code.

namespace TELTATRO.XmlTextApi
{
	public interface IParentBox
	{
		bool Collapsed { get; set; }
		void InvalidateUp();
	}
}
