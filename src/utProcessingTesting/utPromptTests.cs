/*
 * Tests the prompt helper and the trust prompt by answering their modal dialogs from a timer. Each
 * Answer call must come before the call that shows the dialog, because that call blocks until the
 * dialog closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Interop.pmpNCCodeBuilder;
using Veltelio.Postprocessor.Dom.Optfile;
using Veltelio.Postprocessor.Main.Processor;
using Xunit;

namespace utProcessingTesting
{
	public class utPromptTests
	{
		/// <summary>
		/// Answers the next dialog that opens on this thread with its accept or cancel button, after
		/// handing it to a_inspect.
		/// </summary>
		private static void Answer(bool a_bAccept, Action<Form> a_inspect = null)
		{
			// A WinForms timer ticks on this thread's message loop, which the modal dialog keeps
			// pumping, so the tick runs while the dialog waits.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (form == null || !form.Visible)
				{
					return;
				}
				// Disposing the timer stops further ticks, so each Answer call answers one dialog.
				timer.Dispose();
				a_inspect?.Invoke(form);
				((Button)(a_bAccept ? form.AcceptButton : form.CancelButton)).PerformClick();
			};
			timer.Start();
		}

		private static prcPromptHelper NewHelper()
		{
			prcPromptHelper helper = new prcPromptHelper();
			helper.Parameters = new domOptfile(utProcessorTests.Sample("sample.xml")).Parameters;
			return helper;
		}

		[Fact]
		public void ShowsTheAddedParametersUnderGroups()
		{
			IPBPrompter prompter = NewHelper();
			bool next = true;
			// No Answer is queued, so an empty prompter is expected to return null without showing
			// a dialog.
			Assert.Null(prompter.Show(ref next, null, null));

			// The expected result has no value for XX, shows FR's null as 100, and gives SS once,
			// with its later value.
			prompter.AddParam("XX", "1", null);
			prompter.AddParam("FR", null, null);
			prompter.AddGroup("Spindle", false);
			prompter.AddParam("SS", "800", "rpm");
			prompter.AddParam("SS", "900", null);
			Answer(false);
			Assert.Null(prompter.Show(ref next, "Text", "Title"));

			object firstRow = null;
			Answer(true, form => firstRow = form.Controls.OfType<DataGridView>().Single().Rows[0].Cells[0].Value);
			next = false;
			Assert.Equal(new object[] { "100", "900" }, prompter.Show(ref next, null, null));
			// Parameters added before any group are expected under a group row named General.
			Assert.Equal("General", firstRow);
			Assert.Null(prompter.Show(ref next, null, null));
		}

		[Fact]
		public void PromptsForOneParameter()
		{
			prcPromptHelper helper = NewHelper();
			bool next = true;
			object value = null;
			Assert.Equal(0, helper.PromptParameter("XX", ref next, ref value));

			value = "Maybe";
			Assert.Throws<Exception>(() => helper.PromptParameter("CO", ref next, ref value));

			bool acceptable = true;
			value = "fast";
			Answer(false, form => acceptable = ((Button)form.AcceptButton).Enabled);
			// Cancel gives 2 and clears value; the text that would not convert had left OK
			// disabled.
			Assert.Equal(2, helper.PromptParameter("FR", ref next, ref value));
			Assert.Null(value);
			Assert.False(acceptable);

			Answer(true);
			// value is still null from the cancel, so Off is the value the dialog offered; OK
			// gives 1.
			Assert.Equal(1, helper.PromptParameter("CO", ref next, ref value, "Text", "Title"));
			Assert.Equal("Off", value);
		}

		[Fact]
		public void AsksWhetherToTrustAnOptionFile()
		{
			IPBTrustApplication trust = new prcTrustApplication();
			Answer(true);
			Assert.Equal(PBTrustPromptResponse.PT_TRUST, trust.PromptTrust("/tmp/other.xml"));
			Answer(false);
			Assert.Equal(PBTrustPromptResponse.PT_DONT_TRUST, trust.PromptTrust("/tmp/other.xml"));

			// This changes the environment of the whole test process.
			Environment.SetEnvironmentVariable("PUBLIC", "/tmp/public");
			Assert.StartsWith("/tmp/public/Documents/", trust.SampleFolder());
		}
	}
}
