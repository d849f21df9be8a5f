
namespace Veltelio.Postprocessor.Dom.Optfile
{
	/// <summary>
	/// What the native builder reads of an option file.
	/// </summary>
	public interface IOptfileRO
	{
		string FileName { get; }

		/// <summary>
		/// The response's text, or null when the option file has none.
		/// </summary>
		string GetResponse(string a_sId);

		string FormatParameter(string a_sId, object a_value);
	}
}
