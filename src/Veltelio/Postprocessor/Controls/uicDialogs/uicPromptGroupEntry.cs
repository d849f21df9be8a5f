using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Controls.uicDialogs
{
	/// <summary>
	/// A group row of the prompt chart; a folded group hides its parameters until it is clicked.
	/// </summary>
	public class uicPromptGroupEntry
	{
		public uicPromptGroupEntry(string a_sName, bool a_bIsFolded)
		{
			Name = a_sName;
			IsFolded = a_bIsFolded;
		}

		public string Name { get; private set; }
		public bool IsFolded { get; private set; }

		/// <summary>
		/// Null for a group.
		/// </summary>
		public domParameterBase Parameter { get; protected set; }

		public bool IsGroup
		{
			get { return Parameter == null; }
		}

		public object Value { get; set; }
		public string Description { get; set; }
	}

	/// <summary>
	/// A parameter row of the prompt chart.
	/// </summary>
	public class uicPromptParamEntry : uicPromptGroupEntry
	{
		public uicPromptParamEntry(domParameterBase a_parameter, object a_value, string a_sDescription)
			: base(a_parameter.Name, false)
		{
			Parameter = a_parameter;
			Value = a_value;
			Description = a_sDescription;
		}
	}
}
