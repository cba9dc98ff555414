/*
 * Bit flags for frame channel parts; each member is a distinct bit, so several can be combined in
 * one value.
 */
using System;

namespace Application.Views.CaiViewer.CAI.NXDN.ChannelFormats
{
	[Flags]
	internal enum FrameChannelFlag
	{
		Outbound     = 0x0001,
		SuperFrame   = 0x0002,
		LICH         = 0x0004,
		SCCH         = 0x0008,
		FACCH1_FRONT = 0x0010,
		FACCH1_BACK  = 0x0020,
		UDCH2        = 0x0040,
		FACCH3       = 0x0080,
		VCH_FRONT    = 0x0100,
		VCH_BACK     = 0x0200,
	}
}
