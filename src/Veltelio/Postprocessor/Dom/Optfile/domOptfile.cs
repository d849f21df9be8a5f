/*
 * Reads the XML file once, in the constructor. Each parameter element becomes a domParameterBase
 * keyed by its id, and each response element's text is stored by its id. FormatParameter turns a
 * value into NC text. FormatMessage swaps {ID} for names, the form that FormatParameter's errors
 * use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Veltelio.Postprocessor.CommonResources.Properties;
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Optfile
{
	/// <summary>
	/// An option file: its parameters and its responses, loaded from the XML file.
	/// </summary>
	public class domOptfile : IOptfileRO
	{
		private readonly Dictionary<string, string> m_responses = new Dictionary<string, string>();

		public domOptfile(string a_sFileName)
		{
			// Relative names resolve against the current directory, so FileName is always
			// absolute.
			FileName = Path.GetFullPath(a_sFileName);
			XElement root = XElement.Load(FileName);
			foreach (XElement element in root.Elements("parameter"))
			{
				string type = (string)element.Attribute("type") ?? "String";
				domParameterValue value = new domParameterValue { UiName = type };
				// Any state child makes the parameter a group, with UiName Group in place of the
				// type attribute's name.
				if (element.Elements("state").Any())
				{
					domParameterValueGroup group = new domParameterValueGroup { UiName = "Group" };
					foreach (XElement state in element.Elements("state"))
					{
						// A missing id is a null key, which Dictionary rejects; a repeated id
						// keeps the last text.
						group.States[(string)state.Attribute("id")] = state.Value;
					}
					value = group;
				}
				// Kept as the attribute's string, or null when the attribute is absent.
				value.DefaultValue = (string)element.Attribute("default");

				// Type "Double" resolves to System.Double, and an unknown name throws because
				// throwOnError is true. A repeated id replaces the earlier parameter.
				string id = (string)element.Attribute("id");
				Parameters[id] = new domParameterBase
				{
					Id = id,
					Name = (string)element.Attribute("name"),
					ValueType = Type.GetType("System." + type, true),
					ParameterValue = value
				};
			}
			foreach (XElement element in root.Elements("response"))
			{
				m_responses[(string)element.Attribute("id")] = element.Value;
			}
		}

		public domParameterList Parameters { get; } = new domParameterList();

		public string FileName { get; private set; }

		public string GetResponse(string a_sId)
		{
			string response;
			return m_responses.TryGetValue(a_sId, out response) ? response : null;
		}

		/// <summary>
		/// The value as the NC program writes it: a group's state as its output text, any other value
		/// converted to the parameter's type. Null means the default.
		/// </summary>
		public string FormatParameter(string a_sId, object a_value)
		{
			domParameterBase parameter = Parameters[a_sId];
			// Only null falls back to the default; an empty string is converted as given.
			object value = a_value ?? parameter.ParameterValue.DefaultValue;
			domParameterValueGroup group = parameter.ParameterValue as domParameterValueGroup;
			if (group != null)
			{
				string text;
				if (!group.States.TryGetValue(Convert.ToString(value, CultureInfo.InvariantCulture), out text))
				{
					throw new Exception(string.Format(Strings.s71187004, a_sId, value));
				}
				return text;
			}
			try
			{
				// For example, "1.50" for a Double becomes 1.5 and is written back as "1.5".
				return Convert.ToString(Convert.ChangeType(value, parameter.ValueType, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			}
			catch (Exception exp) when (exp is FormatException || exp is InvalidCastException || exp is OverflowException)
			{
				// {{{1}}} yields {FR}, which FormatMessage can later turn into the parameter's
				// name.
				throw new Exception(string.Format("The value '{0}' of {{{1}}} is not a {2}", value, a_sId, parameter.ValueType.Name));
			}
		}

		/// <summary>
		/// Each {ID} of a parameter becomes that parameter's name.
		/// </summary>
		public string FormatMessage(string a_sMessage)
		{
			foreach (domParameterBase parameter in Parameters.Values)
			{
				a_sMessage = a_sMessage.Replace("{" + parameter.Id + "}", parameter.Name);
			}
			return a_sMessage;
		}
	}
}
