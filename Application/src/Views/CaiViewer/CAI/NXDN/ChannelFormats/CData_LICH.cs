
/*
 * Channel data type for LICH, built from a byte and a FrameInfoFlag; it inherits ChannelData's
 * process time of 0 and its empty Draw.
 */
using System;



namespace Application.Views.CaiViewer.CAI.NXDN.ChannelFormats
{
    /// <summary>
    /// チャンネルデータ：LICH
    /// </summary>
    sealed class CData_LICH : ChannelData
    {
        private FrameInfoFlag flag_info_;
        private FrameChannelFlag flag_ch_base_, flag_ch_filter_;
        private Byte data_;

        public CData_LICH(Byte data, FrameInfoFlag info) 
        {  }
    }
}
