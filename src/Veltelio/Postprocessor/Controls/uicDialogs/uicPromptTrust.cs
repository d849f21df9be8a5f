using System.Windows.Forms;

namespace Veltelio.Postprocessor.Controls.uicDialogs
{
	/// <summary>
	/// Asks whether an option file may be used: Trust is OK, Don't trust is Cancel.
	/// </summary>
	public class uicPromptTrust : Form
	{
		private readonly Label m_message = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };

		public uicPromptTrust()
		{
			Text = "Trust option file";
			ClientSize = new System.Drawing.Size(480, 130);
			Controls.Add(m_message);
			uicDialogLayout.AddButtons(this, "Trust", "Don't trust");
		}

		public DialogResult Prompt(string path)
		{
			m_message.Text = string.Format("The option file\n{0}\nis not in a trusted folder. Do you trust it?", path);
			return ShowDialog();
		}
	}
}
