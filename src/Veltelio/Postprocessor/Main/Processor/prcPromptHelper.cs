/*
 * Collects prompt entries from a caller through the prompter interface and shows them together in
 * one chart dialog; it can also prompt for a single parameter in its own dialog. Parameters must
 * first be set to a domParameterList, because both paths look up ids there and ignore ids it
 * lacks. AddGroup and AddParam build an ordered entry list, and Show displays that list and
 * returns the dialog's result. The list is cleared on request, or after a confirmed prompt with no
 * further prompting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veltelio.Postprocessor.Controls.uicDialogs;
using Veltelio.Postprocessor.Dom.Optfile;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.CommonResources.Properties;

using Interop.pmpNCCodeBuilder;
using System.Windows.Forms;

namespace Veltelio.Postprocessor.Main.Processor
{
	public class prcPromptHelper: IPBPrompter
	{
		private domParameterList m_parameters;

	#region IPBPrompter Members
		void IPBPrompter.Clear()
		{
			m_promptEntryList.Clear();
		}

		void IPBPrompter.AddGroup(string a_value, bool a_b_is_folded)
		{
			m_promptEntryList.Add(new uicPromptGroupEntry(a_value, a_b_is_folded));
		}

		void IPBPrompter.AddParam(string a_id, object a_value, object a_description)
		{
			// Unknown ids are dropped silently; if Parameters was never set to a domParameterList,
			// this lookup throws instead.
			if (!m_parameters.ContainsKey(a_id))
			{
				return;
			}

			// Null, or Type.Missing as sent by a COM caller for an omitted optional argument,
			// falls back to the parameter's default value.
			if (a_value == null || a_value == Type.Missing)
			{
				a_value = m_parameters[a_id].ParameterValue.DefaultValue;
			}

			if (a_description == null || a_description == Type.Missing)
			{
				a_description = string.Empty;
			}
			// A parameter added twice updates its existing entry instead of adding a duplicate;
			// entries without a Parameter never match.
			uicPromptGroupEntry entry = m_promptEntryList.Find(delegate(uicPromptGroupEntry o) { return o.Parameter != null && o.Parameter.Id == a_id; });
			if (entry != null)
			{
				// This entry is already in the list so just overwrite its attributes.
				entry.Value = a_value;
				entry.Description = a_description.ToString();
			}
			else
			{
				m_promptEntryList.Add(new uicPromptParamEntry(m_parameters[a_id], a_value, a_description.ToString()));
			}
		}

		object IPBPrompter.Show(ref bool a_next, object a_text, object a_title)
		{
			// An empty list shows no dialog and returns null.
			if (m_promptEntryList.Count == 0)
			{
				return null;
			}

			// If groups exist but the list doesn't start with one, add the General group to the front of the list
			if (m_promptEntryList.Exists(delegate (uicPromptGroupEntry o) { return o.IsGroup; }))
			{
				// Example: entries [param A, group G, param B] become [General, param A, group G,
				// param B], so the leading parameters also fall under a group.
				if (!m_promptEntryList.First().IsGroup)
				{
					m_promptEntryList.Insert(0, new uicPromptGroupEntry(Strings.sGeneral, false));
				}
			}

			object result = null;
			using (uicPromptParamChartDlg dlg = new uicPromptParamChartDlg(m_promptEntryList))
			{
				if (a_text != null && a_text != Type.Missing)
				{
					dlg.Description = a_text.ToString();
				}

				if (a_title != null && a_title != Type.Missing)
				{
					dlg.Text = a_title.ToString();
				}

				// The caller's next flag sets the dialog's starting state, and it is written back
				// only when the user confirms.
				dlg.NextPrompting = a_next;
				if (dlg.Prompt() == DialogResult.OK)
				{
					result = dlg.PromptResult;
					a_next = dlg.NextPrompting;

					if (!a_next)
					{
						// Entries are kept when the dialog is cancelled or more prompting follows,
						// and cleared only after a confirmed final prompt.
						Clear();
					}
				}
			}

			return result;
		}
	#endregion

		/// <summary>
		/// Returns 0 for an unknown id; 1 when the user confirms, with the entered text in a_value;
		/// and 2 when the user cancels, with a_value set to null.
		/// </summary>
		public int PromptParameter(string a_id, ref bool a_next, ref object a_value, string a_text = null, string a_title = null)
		{
			if (!m_parameters.ContainsKey(a_id))
			{
				return 0;
			}

			if (a_value == null || a_value == Type.Missing)
			{
				a_value = m_parameters[a_id].ParameterValue.DefaultValue;
			}

			domParameterBase parameter = m_parameters[a_id];

			using (uicPromptParamDlg dlg = new uicPromptParamDlg(parameter.ValueType))
			{
				if (!string.IsNullOrEmpty(a_title))
				{
					dlg.Title = a_title;
				}

				dlg.UserText = a_text;
				dlg.ParameterName = parameter.Name;
				dlg.ParameterType = parameter.ParameterValue.UiName;
				dlg.ParameterValue = null;

				if (parameter.ParameterValue.IsGroup)
				{
					domParameterValueGroup group = parameter.ParameterValue as domParameterValueGroup;

					foreach (string key in group.States.Keys)
					{
						dlg.AddGroupValue(key);
					}

					// For a group parameter, all states are offered in the dialog and the current
					// value's text must be one of the state keys; otherwise the method throws.
					if (!group.States.ContainsKey(a_value.ToString()))
					{
						throw new Exception(string.Format(Strings.s71187004, a_id, a_value));
					}
				}
				// Invariant culture keeps numbers in a fixed format whatever the locale, e.g. 1.5
				// always becomes "1.5".
				dlg.ParameterValue = Convert.ToString(a_value, System.Globalization.CultureInfo.InvariantCulture);
				dlg.NextPrompting = a_next;

				if (dlg.Prompt() == DialogResult.OK)
				{
					a_value = dlg.ParameterValue;
					a_next = dlg.NextPrompting;
					return 1;
				}
				else
				{
					a_value = null;
					return 2;
				}
			}
		}

		public void Clear()
		{
			m_promptEntryList.Clear();
		}

		public object Parameters
		{
			set
			{
				m_parameters = value as domParameterList;
			}
		}

		private List<uicPromptGroupEntry> m_promptEntryList = new List<uicPromptGroupEntry>();
	}
}
