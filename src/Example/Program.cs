/*
 * Runs a postprocessing job from the command line. Main hands the option file, CL data and output
 * paths to prcProcessor.Process with an ExampleCallback, then blocks on the callback's Completed
 * event, which OnCompleted sets. It then prints the output file if it exists. Given a fourth
 * argument, it loads the option file into a preview processor and prints that response's preview.
 * Each callback stores its event name and arguments in Events and echoes them to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Veltelio.Postprocessor.Dom.Optfile;
using Veltelio.Postprocessor.Main.Processor;

namespace Example
{
	/// <summary>
	/// The host's callback object: a plain class that the processor reaches late-bound, as it reaches
	/// a host's IDispatch object. It prints each event and keeps it.
	/// </summary>
	public class ExampleCallback
	{
		public readonly List<string> Events = new List<string>();
		/// <summary>
		/// Starts unsignalled, and only OnCompleted sets it, so Main's wait lasts until that event
		/// arrives.
		/// </summary>
		public readonly ManualResetEvent Completed = new ManualResetEvent(false);

		private void Print(string a_sEvent, params object[] a_args)
		{
			// For example, OnProgress(1, 5, 2) gives "OnProgress 1, 5, 2".
			string line = a_sEvent + " " + string.Join(", ", a_args);
			Events.Add(line);
			Console.WriteLine(line);
		}

		public void OnProgress(int a_iStep, int a_iTotal, int a_iStage)
		{
			Print(nameof(OnProgress), a_iStep, a_iTotal, a_iStage);
		}

		public void OnCompleted(int a_iStep, int a_iTotal, int a_iStage, int a_iErrorCode)
		{
			Print(nameof(OnCompleted), a_iStep, a_iTotal, a_iStage, a_iErrorCode);
			Completed.Set();
		}

		public void OnError(int a_iErrorCode, string a_sDescription, int a_iStage)
		{
			Print(nameof(OnError), a_iErrorCode, a_sDescription, a_iStage);
		}

		public void OnMessage(int a_iErrorCode, string a_sDescription)
		{
			Print(nameof(OnMessage), a_iErrorCode, a_sDescription);
		}

		public void OnCompletedPartial(string a_sOutputFile)
		{
			Print(nameof(OnCompletedPartial), a_sOutputFile);
		}
	}

	/// <summary>
	/// Does the CAM host's part: Example optfile cldata output [response id].
	/// </summary>
	public static class Program
	{
		public static int Main(string[] a_args)
		{
			// Three paths are required, and the response id is optional.
			if (a_args.Length < 3)
			{
				Console.Error.WriteLine("usage: Example <optfile> <cldata> <output> [<response id>]");
				return 2;
			}

			ExampleCallback callback = new ExampleCallback();
			new prcProcessor().Process(a_args[0], a_args[1], a_args[2], callback);
			callback.Completed.WaitOne();
			if (File.Exists(a_args[2]))
			{
				Console.Write(File.ReadAllText(a_args[2]));
			}

			if (a_args.Length > 3)
			{
				prcPreviewProcessor preview = new prcPreviewProcessor();
				preview.Initialise(new domOptfile(a_args[0]));
				Console.WriteLine(preview.PreviewResponse(a_args[3]));
			}
			return 0;
		}
	}
}
