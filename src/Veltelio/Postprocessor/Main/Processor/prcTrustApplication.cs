/*
 * Answers the NC code builder's trust callbacks with dialogs and folder paths. A trust dialog for
 * a path maps OK to trust and any other result to do not trust. Messages are shown in an error
 * message box. The database folder is the entry assembly's config directory, and the sample folder
 * is built under the common documents folder.
 */
using System;
using Veltelio.Postprocessor.Controls.uicDialogs;
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Utilities;
using Veltelio.Postprocessor.Dom.Fundamental;
namespace Veltelio.Postprocessor.Main.Processor
{
	public class prcTrustApplication : Interop.pmpNCCodeBuilder.IPBTrustApplication
	{
		Interop.pmpNCCodeBuilder.PBTrustPromptResponse Interop.pmpNCCodeBuilder.IPBTrustApplication.PromptTrust( string path )
		{
			using (uicPromptTrust dlgPromptTrust = new uicPromptTrust())
			{
				if ( dlgPromptTrust.Prompt(path) == System.Windows.Forms.DialogResult.OK )
				{
					return Interop.pmpNCCodeBuilder.PBTrustPromptResponse.PT_TRUST;
				}
				else
				{
					return Interop.pmpNCCodeBuilder.PBTrustPromptResponse.PT_DONT_TRUST;
				}
			}
		}

		void Interop.pmpNCCodeBuilder.IPBTrustApplication.ShowMessage(string message)
		{
			System.Windows.Forms.MessageBox.Show(
				message,
                "Error trusting file",
				System.Windows.Forms.MessageBoxButtons.OK,
				System.Windows.Forms.MessageBoxIcon.Error
			);
		}

		string Interop.pmpNCCodeBuilder.IPBTrustApplication.DatabaseFolder()
		{
			return uAssemblySettings.GetConfigDirectory(System.Reflection.Assembly.GetEntryAssembly());
		}

		string Interop.pmpNCCodeBuilder.IPBTrustApplication.SampleFolder()
		{
			// 1024 characters is well above the 260-character MAX_PATH limit that the shell
			// function writes into.
			System.Text.StringBuilder path = new System.Text.StringBuilder(1024);
			// The call's return value is not checked; the buffer content is used as it is.
			SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_COMMON_DOCUMENTS, false);
			string productName = "Manufacturing Post Processor Utility";
			string issue = "2027";
			// Appends a fixed vendor folder and then the product name with its year, e.g.
			// "Manufacturing Post Processor Utility 2027", to the common documents path.
			return System.IO.Path.Combine( System.IO.Path.Combine( path.ToString(), "Autodesk" ), string.Format( "{0} {1}", productName, issue ) );
		}

		#region DLL Imports

		/// <summary>
		/// Get folder path for special folders (e.g. My Documents, Common Documents)
		/// </summary>
		[DllImport("shell32.dll")]
		private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] System.Text.StringBuilder lpszPath, int nFolder, bool fCreate);

    
		/// <summary>
		/// Common Documents folder constant
		/// </summary>
		private const int CSIDL_COMMON_DOCUMENTS = 0x2e; 

		#endregion
	}
}
