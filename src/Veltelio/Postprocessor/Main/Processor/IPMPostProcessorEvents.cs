using System.Runtime.InteropServices;

namespace Veltelio.Postprocessor.Main.Processor
{
	/// <summary>
	/// The events that prcProcessor raises to the host.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPMPostProcessorEvents
	{
		void OnProgress(int a_iStep, int a_iTotal, int a_iStage);
		void OnCompleted(int a_iStep, int a_iTotal, int a_iStage, int a_iErrorCode);
		void OnError(int a_iErrorCode, string a_sDescription, int a_iStage);
		void OnMessage(int a_iErrorCode, string a_sDescription);
		void OnCompletedPartial(string a_sOutputFile);
	}

	/// <summary>
	/// The callback object that the host hands to Process.
	/// </summary>
	public interface IPMPostProcessorCallback : IPMPostProcessorEvents
	{
	}
}
