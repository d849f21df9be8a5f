/*
 * Describes one option file parameter: its id, shown name, .NET value type and value details.
 */
using System;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
	public class domParameterBase
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public Type ValueType { get; set; }
		public domParameterValue ParameterValue { get; set; }
	}
}
