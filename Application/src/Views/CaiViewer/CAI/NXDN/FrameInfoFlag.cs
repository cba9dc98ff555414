/*
 * Bit flags for frame info parts; each member is one distinct bit.
 */
using System;

namespace Application.Views.CaiViewer.CAI.NXDN
{
	[Flags]
	internal enum FrameInfoFlag
	{
		CAC          = 0x01,
		UDCH         = 0x02,
		FACCH1_Back  = 0x04,
		FACCH1_Front = 0x08,
		SACCH        = 0x10,
	}
}
