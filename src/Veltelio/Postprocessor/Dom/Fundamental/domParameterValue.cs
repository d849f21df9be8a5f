
namespace Veltelio.Postprocessor.Dom.Fundamental
{
	public class domParameterValue
	{
		public object DefaultValue { get; set; }

		/// <summary>
		/// The type as the option file writes it.
		/// </summary>
		public string UiName { get; set; }

		public virtual bool IsGroup
		{
			get { return false; }
		}
	}
}
