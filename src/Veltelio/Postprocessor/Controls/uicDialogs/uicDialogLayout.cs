using System.Windows.Forms;

namespace Veltelio.Postprocessor.Controls.uicDialogs
{
	/// <summary>
	/// The button row that the dialogs share: the accept and the cancel button at the bottom.
	/// </summary>
	internal static class uicDialogLayout
	{
		public static FlowLayoutPanel AddButtons(Form a_form, string a_sAccept, string a_sCancel)
		{
			Button accept = new Button { Text = a_sAccept, DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = a_sCancel, DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.AddRange(new Control[] { cancel, accept });
			a_form.Controls.Add(buttons);
			a_form.AcceptButton = accept;
			a_form.CancelButton = cancel;
			a_form.StartPosition = FormStartPosition.CenterScreen;
			return buttons;
		}
	}
}
