/*
 * Test subclass whose preprocessing skips the base steps and sets fixed version, date, time and
 * user parameters, so output does not depend on when or by whom it runs.
 */
using Veltelio.Postprocessor.Main.Processor;

namespace utProcessingTesting
{
	public class prcProcessorTestingAppWrapper : prcProcessor
	{
		protected override void PreProcessing()
		{
			m_builder.SetParameter( "PM", "1.1.1111.1" );
			m_builder.SetParameter( "CD", "01/01/01" );
			m_builder.SetParameter( "CT", "00:00" );
			m_builder.SetParameter( "UC", "User" );
		}
	}
}
