/*
 * Process stores the file names and the callback, then starts the worker. OnDoWork runs the whole
 * conversion on the worker thread with the builder, reader and converter it inherits. A fresh
 * domOptfile is read on every run. Each stage reports OnProgress when it ends, and OnCompleted
 * follows once, whether or not an error came.
 */
using System;
using System.ComponentModel;

using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Main.Processor
{
	/// <summary>
	/// Turns a CL data file into an NC program through an option file, on the background worker, in
	/// three stages: load and pre-process; open and translate; close and report.
	/// </summary>
	public class prcProcessorForReadyOptfile : prcProcessorBase
	{
	#region fields
		private const int STAGES = 3;

		protected domOptfile m_optfileObject;

		/// <summary>
		/// Identity formatter until LoadOptionFile installs the option file's formatter.
		/// </summary>
		protected Converter<String, String> m_messageFormatter = new Converter<String, String>(
			delegate (String s) { return s; }
			);

		private string m_sOptfile;
		private string m_sCLDataFile;
		private string m_sOutputFile;
		private IPMPostProcessorEvents m_events;
	#endregion

		public static string User
		{
			get { return Environment.UserName; }
		}

		public int WarningLevel { get; set; }

		/// <summary>
		/// Goes straight to the builder, so values can be preset before Process is called.
		/// </summary>
		public void SetParameter(string a_sId, object a_value)
		{
			m_builder.SetParameter(a_sId, a_value);
		}

		protected virtual void LoadOptionFile()
		{
			m_optfileObject = new domOptfile(m_sOptfile);
		}

		protected virtual void PreProcessing()
		{
			m_builder.SetProperty(4u, WarningLevel);
			// HH:mm gives 24-hour time, and its colon is the current culture's time separator.
			SetParameter("CT", DateTime.Now.ToString("HH:mm"));
			SetParameter("UC", User);
		}

		public void Process(string a_sOptfile, string a_sCLDataFile, string a_sOutputFile, object a_callback)
		{
			m_sOptfile = a_sOptfile;
			m_sCLDataFile = a_sCLDataFile;
			m_sOutputFile = a_sOutputFile;
			m_events = a_callback as IPMPostProcessorEvents ?? new prcIDispatchCallbackWrapper(a_callback);
			// Throws InvalidOperationException while an earlier run is still going.
			RunWorkerAsync();
		}

		/// <summary>
		/// Runs on a worker thread, so every event reaches the host from that thread.
		/// </summary>
		protected override void OnDoWork(DoWorkEventArgs e)
		{
			int stage = 1;
			int errorCode = 0;
			try
			{
				LoadOptionFile();
				PreProcessing();
				m_events.OnProgress(stage, STAGES, stage);

				stage = 2;
				m_reader.Open(m_sCLDataFile);
				prcPromptHelper prompter = new prcPromptHelper();
				prompter.Parameters = m_optfileObject.Parameters;
				m_builder.Open(new domOptfileComWrapper(m_optfileObject), m_sOutputFile, prompter, new prcTrustApplication());
				m_converter.Translate(m_reader, m_builder);
				m_events.OnProgress(stage, STAGES, stage);

				stage = 3;
				m_builder.Close();
				foreach (string message in (string[])m_builder.Messages)
				{
					m_events.OnMessage(0, m_messageFormatter(message));
				}
				m_events.OnCompletedPartial(m_sOutputFile);
				m_events.OnProgress(stage, STAGES, stage);
			}
			catch (Exception exp)
			{
				// stage still holds the stage that failed: an error while translating gives
				// OnError and OnCompleted with stage 2, and no OnProgress for stage 2.
				errorCode = exp.HResult;
				m_events.OnError(errorCode, m_messageFormatter(exp.Message), stage);
			}
			m_events.OnCompleted(stage, STAGES, stage, errorCode);
		}
	}
}
