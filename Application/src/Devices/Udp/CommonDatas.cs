/*
 * Enumerates the binding and casting modes for the UDP device.
 */
namespace Application.Devices.Udp
{
	public enum BindMode
	{
		Any,
		Select,
	}


	public enum CastMode
	{
		UniCast,
		BroadCast,
		MultiCast
	}
}
