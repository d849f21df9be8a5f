/*
 * Holds a preview mockup, which a COM preview builder creates from an option file, and exposes its
 * parameter setters and preview queries under one lock. Initialise must run first. It releases any
 * previous mockup, wraps the option file, takes that file's message formatter, creates a new
 * mockup and seeds it with version and user parameters. The query methods throw when no mockup
 * exists. COM errors either become an ApplicationException with the formatted message, or are
 * turned into a returned string. Dispose releases the mockup and then the builder.
 */
using System;
using System.Runtime.InteropServices;

using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;

using Interop.pmpNCCodeBuilder;

namespace Veltelio.Postprocessor.Main.Processor
{
	public class prcPreviewProcessor : IDisposable
	{
	#region fields
		protected static string s_sAssemblyPath;

		protected INCBPreviewBuilder m_builder;
		protected INCBPreviewMockup m_mockup;
		protected domOptfileComWrapper m_optfileWrapped;
	#endregion

		static prcPreviewProcessor()
		{
			s_sAssemblyPath = new Uri( System.Reflection.Assembly.GetExecutingAssembly().CodeBase ).LocalPath;
		}


	#region Constructors
		public prcPreviewProcessor()
		{
			m_builder = new ncbPreviewBuilderClass();
		}
	#endregion

		private object m_lock = new object();

		/// <summary>
		/// Identity formatter that leaves messages unchanged until Initialise installs the option
		/// file's FormatMessage.
		/// </summary>
		Converter<String, String> m_messageFormatter = new Converter<String, String>(
			delegate (String s) { return s; }
			);
		public void Initialise(IOptfileRO a_optfile ) 
		{
			lock (m_lock)
			{
				// Releases the previous mockup first, so repeated Initialise calls do not keep an
				// earlier COM mockup alive.
				DestroyMockup();

				// The COM wrapper is created once; later calls reuse it by swapping only the
				// option file it wraps.
				if (m_optfileWrapped == null)
				{
					m_optfileWrapped = new domOptfileComWrapper(a_optfile);
				}
				else
				{
					m_optfileWrapped.Internal = a_optfile;
				}

				// The option file must be a domOptfile; for any other type the cast yields null
				// and this line throws.
				m_messageFormatter = (a_optfile as domOptfile).FormatMessage;

				try
				{
					m_mockup = m_builder.CreatePreviewMockup(m_optfileWrapped);
				}
				catch (COMException exp)
				{
					throw new ApplicationException(m_messageFormatter(exp.Message));
				}

				// Seeds the new mockup with the application version and the user name that
				// prcProcessorForReadyOptfile holds statically.
				SetParameter("PM", domApplicationVersion.Version);
				SetParameter("UC", prcProcessorForReadyOptfile.User);
			}
		}

		private void DestroyMockup()
		{
			if ( m_mockup != null )
			{
				// Frees the COM object now instead of waiting for garbage collection; clearing the
				// field makes the query methods report that no preview exists.
				Marshal.ReleaseComObject( m_mockup );
				m_mockup = null;
			}
		}

		public void SetParameter( string a_sId, object a_value )
		{
			lock (m_lock)
			{
				m_mockup.SetParameter(a_sId, a_value);
			}
		}

		public void SetToolParameter( string a_sId, object a_value )
		{
			lock (m_lock)
			{
				m_mockup.SetToolParameter(a_sId, a_value);
			}
		}

		public void SetToolpathParameter(string a_sId, object a_value)
		{
			lock (m_lock)
			{
				m_mockup.SetToolpathParameter(a_sId, a_value);
			}
		}

		public string PreviewResponse(string a_sId)
		{
			lock (m_lock)
			{
				try
				{
					if (m_mockup == null)
					{ throw new Exception("Preview isn't initialised"); }
					return m_mockup.PreviewResponse(a_sId, true);
				}
				catch (COMException exp)
				{
					throw new ApplicationException(m_messageFormatter(exp.Message));
				}
			}
		}

		public string PreviewTable(string a_sId)
		{
			lock (m_lock)
			{
				if (m_mockup == null)
				{ throw new Exception("Preview isn't initialised"); }
				return m_mockup.PreviewTable(a_sId);
			}
		}

		public string PreviewParameter(string a_id, object a_value)
		{
			lock (m_lock)
			{
				if (m_mockup == null)
				{ throw new Exception("Preview isn't initialised"); }
				try
				{
					return m_mockup.PreviewParameter(a_id, a_value);
				}
				catch
				{
					// Any failure of the parameter preview gives an empty string, so callers never
					// see an exception from the mockup here.
					return string.Empty;
				}
			}
		}

		public string FormatDateTime(DateTime a_value, string a_format)
		{
			lock (m_lock)
			{
				if (m_mockup == null)
				{ throw new Exception("Preview isn't initialised"); }
				try
				{
					return m_mockup.FormatDateTime(a_value, a_format);
				}
				catch (Exception exp)
				{
					// On failure the formatted error text is returned as the result, so the caller
					// gets a string either way.
					return m_messageFormatter(exp.Message);
				}
			}
		}

		public string FormatDuration(int a_value, string a_format)
		{
			lock (m_lock)
			{
				if (m_mockup == null)
				{ throw new Exception("Preview isn't initialised"); }
				try
				{
					return m_mockup.FormatDuration(a_value, a_format);
				}
				catch (Exception exp)
				{
					return m_messageFormatter(exp.Message);
				}
			}
		}


	#region IDisposable Members
		public void Dispose()
		{
			// The mockup is released before the builder that created it.
			DestroyMockup();
			Marshal.ReleaseComObject(m_builder);
		}
	#endregion
	}
}
