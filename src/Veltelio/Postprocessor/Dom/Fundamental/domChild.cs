
namespace Veltelio.Postprocessor.Dom.Fundamental
{
	/// <summary>
	/// RegisterModules registers the assembly that holds this class.
	/// </summary>
	public class domChild
	{
	}
}
