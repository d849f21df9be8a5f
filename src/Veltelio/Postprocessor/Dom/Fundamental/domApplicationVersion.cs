
/*
 * Gives the product issue and the assembly's version as major.minor.build.revision text.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
	public static class domApplicationVersion
	{
		public const string Issue = "1";

		public static string Version
		{
			get { return typeof(domApplicationVersion).Assembly.GetName().Version.ToString(); }
		}
	}
}
