using System.IO;
using System.Reflection;

namespace Veltelio.Postprocessor.Utilities
{
	public static class uAssemblySettings
	{
		/// <summary>
		/// The folder that the assembly lies in.
		/// </summary>
		public static string GetConfigDirectory(Assembly a_assembly)
		{
			return Path.GetDirectoryName(a_assembly.Location);
		}
	}
}
