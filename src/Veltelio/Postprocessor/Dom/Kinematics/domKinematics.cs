
namespace Veltelio.Postprocessor.Dom.Kinematics
{
	/// <summary>
	/// RegisterModules registers the assembly that holds this class.
	/// </summary>
	public class domKinematics
	{
	}
}
