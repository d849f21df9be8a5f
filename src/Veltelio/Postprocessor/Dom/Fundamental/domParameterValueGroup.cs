using System.Collections.Generic;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
	/// <summary>
	/// A parameter whose value is one of its states.
	/// </summary>
	public class domParameterValueGroup : domParameterValue
	{
		/// <summary>
		/// State id to its output text.
		/// </summary>
		public Dictionary<string, string> States { get; } = new Dictionary<string, string>();

		public override bool IsGroup
		{
			get { return true; }
		}
	}
}
