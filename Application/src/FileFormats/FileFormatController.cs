/*
 * Enumerates the file format types and the packet log formats.
 */
namespace Application.FileFormats
{
	internal enum FileFormatType
	{
		PLog_Original,
		PLog_Binary,
		PLog_Csv,
		PLog_Ncom,
		Script_Ruby,
	}
}

namespace Application.PacketLogFormats
{
	public enum PacketLogFormatType
	{
		Original,
		Binary,
		Csv,
		Ncom,
	}
}
