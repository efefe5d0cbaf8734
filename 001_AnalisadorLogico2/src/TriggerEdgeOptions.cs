/*
 * Two choices of signal edge, rising or falling.
 */
namespace AnalisadorLogico2
{
	public enum TriggerEdgeOptions
	{
		/// <summary>
		/// Value zero, so an unset field of this type means Rising.
		/// </summary>
		Rising,
		Falling
	}
}
