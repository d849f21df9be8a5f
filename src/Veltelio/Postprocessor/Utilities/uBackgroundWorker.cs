using System.ComponentModel;

namespace Veltelio.Postprocessor.Utilities
{
	/// <summary>
	/// The worker that processors run their work on.
	/// </summary>
	public class uBackgroundWorker : BackgroundWorker
	{
	}
}
