// Stand-in for the interop assembly of the native NC code builder (pmpNCCodeBuilder.dll): renders
// the option file's responses into the NC program and the preview. It reaches the option file only
// late-bound, as the native side does through IDispatch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Interop.pmpNCCodeBuilder
{
	public interface IPBPrompter
	{
		void Clear();
		void AddGroup(string a_value, bool a_b_is_folded);
		void AddParam(string a_id, object a_value, object a_description);
		object Show(ref bool a_next, object a_text, object a_title);
	}

	public enum PBTrustPromptResponse { PT_TRUST, PT_DONT_TRUST }

	public interface IPBTrustApplication
	{
		PBTrustPromptResponse PromptTrust(string path);
		void ShowMessage(string message);
		string DatabaseFolder();
		string SampleFolder();
	}

	public interface ncbProgramBuilder
	{
		void SetParameter(string a_sId, object a_value);
		void SetProperty(uint a_uId, object a_value);
		void Open(object a_optfile, string a_sOutputFile, IPBPrompter a_prompter, IPBTrustApplication a_trust);
		void Output(string a_sId, object[] a_values);
		void Close();
		object Messages { get; }
	}

	public interface INCBPreviewBuilder
	{
		INCBPreviewMockup CreatePreviewMockup(object a_optfile);
	}

	public interface INCBPreviewMockup
	{
		void SetParameter(string a_sId, object a_value);
		void SetToolParameter(string a_sId, object a_value);
		void SetToolpathParameter(string a_sId, object a_value);
		string PreviewResponse(string a_sId, bool a_bExpand);
		string PreviewTable(string a_sId);
		string PreviewParameter(string a_sId, object a_value);
		string FormatDateTime(DateTime a_value, string a_format);
		string FormatDuration(int a_iSeconds, string a_format);
	}

	/// <summary>
	/// The render rule that the builder and the mockup share: {n} is the CL record's n-th value,
	/// {ID} the option file's FormatParameter of ID's value, {?ID} prompts for ID first.
	/// </summary>
	public abstract class ncbRenderer
	{
		protected static readonly Regex s_placeholder = new Regex(@"\{(\?)?(\w+)\}");

		protected object m_optfile;

		protected abstract object Value(string a_sId);

		protected virtual void Prompt(string a_sId)
		{
		}

		protected object Call(string a_sMember, params object[] a_args)
		{
			try
			{
				return m_optfile.GetType().InvokeMember(a_sMember, BindingFlags.InvokeMethod | BindingFlags.GetProperty, null, m_optfile, a_args);
			}
			catch (TargetInvocationException exp)
			{
				throw new COMException(exp.InnerException.Message);
			}
		}

		protected string Response(string a_sId)
		{
			return (string)Call("GetResponse", a_sId);
		}

		protected string Format(string a_sId, object a_value)
		{
			return (string)Call("FormatParameter", a_sId, a_value);
		}

		protected string Render(string a_sResponse, object[] a_values)
		{
			return s_placeholder.Replace(a_sResponse, delegate (Match m)
			{
				string id = m.Groups[2].Value;
				int n;
				if (int.TryParse(id, out n))
				{
					return n > 0 && n <= a_values.Length ? Convert.ToString(a_values[n - 1], CultureInfo.InvariantCulture) : m.Value;
				}
				if (m.Groups[1].Success)
				{
					Prompt(id);
				}
				return Format(id, Value(id));
			});
		}
	}

	public class ncbProgramBuilderClass : ncbRenderer, ncbProgramBuilder
	{
		private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		private readonly Dictionary<uint, object> m_properties = new Dictionary<uint, object>();
		private readonly List<string> m_messages = new List<string>();
		private IPBPrompter m_prompter;
		private bool m_bNext;
		private StreamWriter m_output;

		public void SetParameter(string a_sId, object a_value)
		{
			m_parameters[a_sId] = a_value;
		}

		public void SetProperty(uint a_uId, object a_value)
		{
			m_properties[a_uId] = a_value;
		}

		/// <summary>
		/// An option file outside the database and sample folders is opened only when the user trusts it.
		/// </summary>
		public void Open(object a_optfile, string a_sOutputFile, IPBPrompter a_prompter, IPBTrustApplication a_trust)
		{
			m_optfile = a_optfile;
			string path = Path.GetFullPath((string)Call("FileName"));
			if (!Lies(path, a_trust.DatabaseFolder()) && !Lies(path, a_trust.SampleFolder())
				&& a_trust.PromptTrust(path) == PBTrustPromptResponse.PT_DONT_TRUST)
			{
				string message = string.Format("The option file {0} is not trusted", path);
				a_trust.ShowMessage(message);
				throw new COMException(message);
			}
			m_prompter = a_prompter;
			m_bNext = true;
			m_messages.Clear();
			m_output = new StreamWriter(a_sOutputFile);
		}

		private static bool Lies(string a_sPath, string a_sFolder)
		{
			return a_sPath.StartsWith(Path.GetFullPath(a_sFolder) + Path.DirectorySeparatorChar);
		}

		public void Output(string a_sId, object[] a_values)
		{
			string response = Response(a_sId);
			object level;
			if (response != null)
			{
				m_output.WriteLine(Render(response, a_values));
			}
			else if (m_properties.TryGetValue(4u, out level) && Convert.ToInt32(level) >= 3)
			{
				m_messages.Add(string.Format("No response for {0}", a_sId));
			}
		}

		public void Close()
		{
			m_output.Close();
		}

		public object Messages
		{
			get { return m_messages.ToArray(); }
		}

		protected override object Value(string a_sId)
		{
			object value;
			return m_parameters.TryGetValue(a_sId, out value) ? value : null;
		}

		/// <summary>
		/// Once the user turns further prompting off, no more prompts come in this run.
		/// </summary>
		protected override void Prompt(string a_sId)
		{
			if (!m_bNext)
			{
				return;
			}
			m_prompter.Clear();
			m_prompter.AddParam(a_sId, Value(a_sId), null);
			object result = m_prompter.Show(ref m_bNext, null, null);
			if (result != null)
			{
				m_parameters[a_sId] = ((object[])result)[0];
			}
		}
	}

	public class ncbPreviewBuilderClass : INCBPreviewBuilder
	{
		public INCBPreviewMockup CreatePreviewMockup(object a_optfile)
		{
			return new ncbPreviewMockupClass(a_optfile);
		}
	}

	public class ncbPreviewMockupClass : ncbRenderer, INCBPreviewMockup
	{
		private readonly Dictionary<string, object> m_program = new Dictionary<string, object>();
		private readonly Dictionary<string, object> m_tool = new Dictionary<string, object>();
		private readonly Dictionary<string, object> m_toolpath = new Dictionary<string, object>();

		public ncbPreviewMockupClass(object a_optfile)
		{
			m_optfile = a_optfile;
		}

		public void SetParameter(string a_sId, object a_value)
		{
			m_program[a_sId] = a_value;
		}

		public void SetToolParameter(string a_sId, object a_value)
		{
			m_tool[a_sId] = a_value;
		}

		public void SetToolpathParameter(string a_sId, object a_value)
		{
			m_toolpath[a_sId] = a_value;
		}

		protected override object Value(string a_sId)
		{
			object value = null;
			foreach (Dictionary<string, object> level in new[] { m_toolpath, m_tool, m_program })
			{
				if (level.TryGetValue(a_sId, out value))
				{
					break;
				}
			}
			return value;
		}

		private string KnownResponse(string a_sId)
		{
			string response = Response(a_sId);
			if (response == null)
			{
				throw new COMException(string.Format("No response {0}", a_sId));
			}
			return response;
		}

		public string PreviewResponse(string a_sId, bool a_bExpand)
		{
			string response = KnownResponse(a_sId);
			return a_bExpand ? Render(response, new object[0]) : response;
		}

		/// <summary>
		/// One "ID<TAB>value" line per parameter that the response refers to.
		/// </summary>
		public string PreviewTable(string a_sId)
		{
			IEnumerable<string> ids = s_placeholder.Matches(KnownResponse(a_sId)).Cast<Match>()
				.Select(m => m.Groups[2].Value).Where(id => !id.All(char.IsDigit)).Distinct();
			return string.Join(Environment.NewLine, ids.Select(id => id + "\t" + Format(id, Value(id))));
		}

		public string PreviewParameter(string a_sId, object a_value)
		{
			return Format(a_sId, a_value);
		}

		public string FormatDateTime(DateTime a_value, string a_format)
		{
			return a_value.ToString(a_format, CultureInfo.InvariantCulture);
		}

		public string FormatDuration(int a_iSeconds, string a_format)
		{
			return TimeSpan.FromSeconds(a_iSeconds).ToString(a_format, CultureInfo.InvariantCulture);
		}
	}
}
