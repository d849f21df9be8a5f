using System.Runtime.InteropServices;

namespace Veltelio.Postprocessor.Dom.Optfile
{
	/// <summary>
	/// Hands an option file to the native side; the wrapped option file can be swapped.
	/// </summary>
	[ComVisible(true)]
	public class domOptfileComWrapper : IOptfileRO
	{
		public domOptfileComWrapper(IOptfileRO a_optfile)
		{
			Internal = a_optfile;
		}

		public IOptfileRO Internal { get; set; }

		public string FileName
		{
			get { return Internal.FileName; }
		}

		public string GetResponse(string a_sId)
		{
			return Internal.GetResponse(a_sId);
		}

		public string FormatParameter(string a_sId, object a_value)
		{
			return Internal.FormatParameter(a_sId, a_value);
		}
	}
}
