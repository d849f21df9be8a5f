/*
 * Shows one parameter's name and type and edits its value, as free text or, once AddGroupValue has
 * run, as a choice from a drop-down. CheckValue tries to convert the current value to the type
 * given at construction and enables OK only when that works. Callers fill in the labels and the
 * value, then call Prompt and read ParameterValue and NextPrompting.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Veltelio.Postprocessor.Controls.uicDialogs
{
	/// <summary>
	/// Prompts for one parameter's value, in a text box or in a drop-down of its group's values.
	/// OK is enabled only while the value converts to the parameter's type.
	/// </summary>
	public class uicPromptParamDlg : Form
	{
		private readonly Type m_valueType;
		private readonly Label m_userText = new Label { AutoSize = true };
		private readonly Label m_name = new Label { AutoSize = true };
		private readonly Label m_type = new Label { AutoSize = true };
		private readonly TextBox m_text = new TextBox { Width = 300 };
		private readonly ComboBox m_values = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList, Visible = false };
		private readonly CheckBox m_next = new CheckBox { Text = "Go on prompting", AutoSize = true };

		public uicPromptParamDlg(Type a_valueType)
		{
			m_valueType = a_valueType;
			Text = "Parameter";
			ClientSize = new System.Drawing.Size(340, 190);
			FlowLayoutPanel fields = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
			fields.Controls.AddRange(new Control[] { m_userText, m_name, m_type, m_text, m_values });
			Controls.Add(fields);
			uicDialogLayout.AddButtons(this, "OK", "Cancel").Controls.Add(m_next);
			// Only typing and the ParameterValue setter check the value again; a choice in the
			// drop-down does not.
			m_text.TextChanged += delegate { CheckValue(); };
		}

		private void CheckValue()
		{
			try
			{
				// The converted result is dropped, because only a throw matters. With Double,
				// "1.5" passes in any culture and "fast" disables OK. A null value also fails,
				// such as a drop-down with nothing selected.
				Convert.ChangeType(ParameterValue, m_valueType, CultureInfo.InvariantCulture);
				((Button)AcceptButton).Enabled = true;
			}
			catch (Exception)
			{
				((Button)AcceptButton).Enabled = false;
			}
		}

		public string Title
		{
			set { Text = value; }
		}

		public string UserText
		{
			set { m_userText.Text = value; }
		}

		public string ParameterName
		{
			set { m_name.Text = "Parameter: " + value; }
		}

		public string ParameterType
		{
			set { m_type.Text = "Type: " + value; }
		}

		public string ParameterValue
		{
			// Any group value makes the drop-down the source of the value, and the text box is
			// then ignored.
			get { return m_values.Items.Count > 0 ? (string)m_values.SelectedItem : m_text.Text; }
			set
			{
				m_text.Text = value;
				// Only an item that was already added can be selected, so the AddGroupValue calls
				// must come first.
				m_values.SelectedItem = value;
				CheckValue();
			}
		}

		public void AddGroupValue(string a_sValue)
		{
			m_values.Items.Add(a_sValue);
			m_values.Visible = true;
			m_text.Visible = false;
		}

		public bool NextPrompting
		{
			get { return m_next.Checked; }
			set { m_next.Checked = value; }
		}

		public DialogResult Prompt()
		{
			return ShowDialog();
		}
	}
}
