using System.Collections.Generic;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
	/// <summary>
	/// The option file's parameters by id.
	/// </summary>
	public class domParameterList : Dictionary<string, domParameterBase>
	{
	}
}
