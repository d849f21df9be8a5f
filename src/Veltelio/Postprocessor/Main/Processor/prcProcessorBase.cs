/*
 * Base for the processor classes: a background worker that, when constructed, creates the three
 * COM components used for processing. These are a CL data translator, an NC program builder and a
 * CL data reader. The builder then gets the application version as its PM parameter. Static
 * helpers return the version and a display string made of product name, year, issue and version.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Kinematics;
using Veltelio.Postprocessor.Utilities;
using Veltelio.Postprocessor.Dom.Optfile;

using Interop.pmpCLDATAReader;
using Interop.pmpNCCodeBuilder;
using Interop.pmpSimulationEngine;
using Interop.pmpTPRDrv;


namespace Veltelio.Postprocessor.Main.Processor
{
	public class prcProcessorBase : uBackgroundWorker
	{
	#region fields
		protected static string s_sAssemblyPath;

		protected trdCLDataTranslator m_converter;
		protected ncbProgramBuilder m_builder;
		protected crCLDATAReader m_reader;
	#endregion

		static prcProcessorBase()
		{
			s_sAssemblyPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
		}

	#region Constructors
		public prcProcessorBase()
			: base()
		{
			m_converter = new trdCLDataTranslatorClass();
			m_builder = new ncbProgramBuilderClass();
			m_reader = new crCLDATAReaderClass();

			m_builder.SetParameter( "PM", domApplicationVersion.Version );
		}
	#endregion


	#region Service methods
		public static string GetProductVersion()
		{
			return domApplicationVersion.Version;
		}

		public static string GetProductVersionString()
		{
			return string.Format( "{0} {1} ({2} {3})", "Manufacturing Post Processor Utility", "2027", domApplicationVersion.Issue, domApplicationVersion.Version );
		}
	#endregion
	}
}
