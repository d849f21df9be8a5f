
/*
 * Declares what a processor offers the host: a warning level, parameter presets and a run.
 */
namespace Veltelio.Postprocessor.Main.Processor
{
	public interface IPMPostProcessor
	{
		int WarningLevel { get; set; }
		void SetParameter(string a_sId, object a_value);
		void Process(string a_sOptfile, string a_sCLDataFile, string a_sOutputFile, object a_callback);
	}
}
