/*
 * Runs processors on the sample option file and CL data. It checks the NC program they write and
 * the events the callback records, in order. Other tests check the preview processor and the
 * product version string.
 */
using System;
using System.IO;
using System.Linq;

using Example;
using Veltelio.Postprocessor.Dom.Optfile;
using Veltelio.Postprocessor.Main.Processor;
using Xunit;

namespace utProcessingTesting
{
	public class utProcessorTests
	{
		/// <summary>
		/// The sample files lie beside the test exe, the entry assembly, so they are trusted.
		/// </summary>
		public static string Sample(string a_sName)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, a_sName);
		}

		private static ExampleCallback Process(prcProcessor a_processor, string a_sOutput)
		{
			ExampleCallback callback = new ExampleCallback();
			a_processor.Process(Sample("sample.xml"), Sample("sample.cld"), a_sOutput, callback);
			// The run goes on in the background. WaitOne returns false after 60000 ms, and the
			// test then fails.
			Assert.True(callback.Completed.WaitOne(60000));
			return callback;
		}

		[Fact]
		public void ProcessesTheSampleIntoItsNCProgram()
		{
			string output = Path.GetTempFileName();
			ExampleCallback callback = Process(new prcProcessorTestingAppWrapper(), output);

			// PreProcessing sets CT from the clock and UC from the user name, so this fixed line
			// holds only if the wrapper supplies other values.
			Assert.Equal(new[] {
				"(PART BRACKET - POST 1.1.1111.1 - 01/01/01 00:00 - User)",
				"T1 M6 S1000 M9",
				"G1 X10 Y20 Z5 F100",
				"G1 X15.5 Y20 Z5 F100",
				"M30" }, File.ReadAllLines(output));
			Assert.Equal(new[] {
				"OnProgress 1, 3, 1",
				"OnProgress 2, 3, 2",
				"OnCompletedPartial " + output,
				"OnProgress 3, 3, 3",
				"OnCompleted 3, 3, 3, 0" }, callback.Events);
		}

		[Fact]
		public void WarnsOfAWordWithoutResponseFromWarningLevelThree()
		{
			// Only the first processor's run is expected to carry the message; the test's name
			// ties this to a warning level of three or more.
			Assert.Contains("OnMessage 0, No response for PPRINT", Process(new prcProcessorTestWrapper(), Path.GetTempFileName()).Events);
			Assert.DoesNotContain(Process(new prcProcessor(), Path.GetTempFileName()).Events, e => e.StartsWith("OnMessage"));
		}

		[Fact]
		public void ReportsAValueThatWontConvertByTheParametersName()
		{
			prcProcessor processor = new prcProcessorTestingAppWrapper();
			processor.SetParameter("FR", "fast");
			ExampleCallback callback = Process(processor, Path.GetTempFileName());

			// FormatParameter writes {FR}, but the expectation holds the name, so the message must
			// have gone through FormatMessage. The failure during translation ends the run at
			// stage 2.
			Assert.Equal(new[] {
				"OnProgress 1, 3, 1",
				"OnError -2147467259, The value 'fast' of Feed Rate is not a Double, 2",
				"OnCompleted 2, 3, 2, -2147467259" }, callback.Events);
		}

		[Fact]
		public void PreviewsAResponseWithTheValuesOfEachLevel()
		{
			prcPreviewProcessor preview = new prcPreviewProcessor();
			preview.Initialise(new domOptfile(Sample("sample.xml")));
			preview.SetParameter("SS", 500);
			preview.SetToolParameter("SS", 800);
			preview.SetToolpathParameter("CO", "On");

			// SS is set at both program and tool level, and S800 shows the tool's value winning;
			// {1} stays because a preview has no CL values.
			Assert.Equal("T{1} M6 S800 M8", preview.PreviewResponse("LOADTL"));
		}

		[Fact]
		public void PreviewFailuresAndFormats()
		{
			prcPreviewProcessor preview = new prcPreviewProcessor();
			Assert.Throws<Exception>(() => preview.PreviewResponse("LOADTL"));
			preview.Initialise(new domOptfile(Sample("sample.xml")));

			Assert.Equal("", preview.PreviewParameter("CO", "Maybe"));
			Assert.Throws<ApplicationException>(() => preview.PreviewResponse("NONE"));
			Assert.Equal("2026-12-13", preview.FormatDateTime(new DateTime(2026, 12, 13), "yyyy-MM-dd"));
			// 3661 seconds are 1 h, 1 min and 1 s.
			Assert.Equal("01:01:01", preview.FormatDuration(3661, @"hh\:mm\:ss"));
			// A bad format comes back as the error's message instead of being thrown.
			Assert.Equal("Input string was not in a correct format.", preview.FormatDuration(1, "%"));
		}

		[Fact]
		public void NamesProductIssueAndVersion()
		{
			// The 1 is domApplicationVersion.Issue, followed by four numbers, as an assembly
			// version has.
			Assert.Matches(@"^Manufacturing Post Processor Utility 2027 \(1 \d+\.\d+\.\d+\.\d+\)$", prcProcessorBase.GetProductVersionString());
		}
	}
}
