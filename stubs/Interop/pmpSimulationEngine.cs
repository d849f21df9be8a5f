// Stand-in for the interop assembly of the native simulation engine (pmpSimulationEngine.dll).
// Nothing of it is called; this type only makes the namespace exist.
namespace Interop.pmpSimulationEngine
{
	public class seSimulationEngineClass
	{
	}
}
