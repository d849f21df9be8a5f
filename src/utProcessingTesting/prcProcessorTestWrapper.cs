/*
 * Test subclass of prcProcessor that raises the warning level to 4 and replaces preprocessing,
 * skipping the base steps, with a fixed version parameter.
 */
using Veltelio.Postprocessor.Main.Processor;

namespace utProcessingTesting
{
	/// <summary>
	/// Test wrapper for prcProcessor
	/// </summary>
	public class prcProcessorTestWrapper : prcProcessor
	{
	#region Constructors
		public prcProcessorTestWrapper()
			: base()
		{
			WarningLevel = 4;
		}

	#endregion


	#region Helper methods
		protected override void PreProcessing()
		{
			m_builder.SetProperty(4u, WarningLevel);

			m_builder.SetParameter("PM", "1.1.1111.1");
		}
	#endregion
	}
}
