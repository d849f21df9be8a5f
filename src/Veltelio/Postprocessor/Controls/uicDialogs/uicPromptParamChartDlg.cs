/*
 * Shows group and parameter entries as grid rows, one row per list entry in list order, so
 * ToggleGroup and PromptResult use the same number to index both the list and the rows. Parameters
 * under a folded group start hidden, and clicking the group's row flips them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Veltelio.Postprocessor.Controls.uicDialogs
{
	/// <summary>
	/// Prompts for several parameters at once: a row per entry, the values editable.
	/// </summary>
	public class uicPromptParamChartDlg : Form
	{
		/// <summary>
		/// Kept by reference, not copied, so changing the list after construction breaks the match
		/// between rows and entries.
		/// </summary>
		private readonly List<uicPromptGroupEntry> m_entries;
		private readonly DataGridView m_grid = new DataGridView
		{
			Dock = DockStyle.Fill,
			AllowUserToAddRows = false,
			RowHeadersVisible = false,
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
		};
		private readonly Label m_description = new Label { Dock = DockStyle.Top, Height = 40, Padding = new Padding(4) };
		private readonly CheckBox m_next = new CheckBox { Text = "Go on prompting", AutoSize = true };

		public uicPromptParamChartDlg(List<uicPromptGroupEntry> a_entries)
		{
			m_entries = a_entries;
			Text = "Parameters";
			ClientSize = new Size(520, 320);
			m_grid.Columns.Add("Name", "Name");
			m_grid.Columns.Add("Value", "Value");
			m_grid.Columns.Add("Description", "Description");
			m_grid.Columns[0].ReadOnly = true;
			m_grid.Columns[2].ReadOnly = true;

			// Parameters before the first group start shown; later ones take the fold of the
			// nearest group above them.
			bool folded = false;
			foreach (uicPromptGroupEntry entry in a_entries)
			{
				DataGridViewRow row = m_grid.Rows[m_grid.Rows.Add(entry.Name, entry.Value, entry.Description)];
				if (entry.IsGroup)
				{
					folded = entry.IsFolded;
					row.ReadOnly = true;
					row.DefaultCellStyle.BackColor = SystemColors.Control;
				}
				else
				{
					row.Visible = !folded;
				}
			}
			// A click on a column header gives row -1, which ToggleGroup ignores.
			m_grid.CellClick += delegate (object sender, DataGridViewCellEventArgs e) { ToggleGroup(e.RowIndex); };

			Controls.Add(m_grid);
			Controls.Add(m_description);
			uicDialogLayout.AddButtons(this, "OK", "Cancel").Controls.Add(m_next);
		}

		/// <summary>
		/// A click on a group's row shows or hides its parameters' rows.
		/// </summary>
		private void ToggleGroup(int a_iRow)
		{
			if (a_iRow < 0 || !m_entries[a_iRow].IsGroup)
			{
				return;
			}
			// Stops at the next group or at the end of the list; IsFolded is not updated by a
			// click.
			for (int i = a_iRow + 1; i < m_entries.Count && !m_entries[i].IsGroup; i++)
			{
				m_grid.Rows[i].Visible = !m_grid.Rows[i].Visible;
			}
		}

		public string Description
		{
			set { m_description.Text = value; }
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

		/// <summary>
		/// The parameter entries' values in list order.
		/// </summary>
		public object[] PromptResult
		{
			get
			{
				// Commits a cell that is still being edited, so a value typed without leaving the
				// cell is read too.
				m_grid.EndEdit();
				List<object> result = new List<object>();
				for (int i = 0; i < m_entries.Count; i++)
				{
					if (!m_entries[i].IsGroup)
					{
						// Entries [group, A, group, B] give rows 1 and 3 as result[0] and
						// result[1].
						result.Add(m_grid.Rows[i].Cells[1].Value);
					}
				}
				return result.ToArray();
			}
		}
	}
}
