namespace Application.PacketLogFormats
{
    using System.IO;
    using System.Linq;
    using Application.Forms;
    using SDK.Packets;

    /// <summary>
    /// パケットログ形式 : バイナリ (.bin)
    /// </summary>
    /// <remarks>The data bytes of the binary packets, one after another; messages are left out.</remarks>
    internal sealed class PLFmtBinary : PacketLogFormat
    {
        /// <summary>
        /// パケットログ形式の種類を取得します。
        /// </summary>
        public override PacketLogFormatType GetFormatType()
        {
            return PacketLogFormatType.Binary;
        }

        /// <summary>
        /// パケットをストリームに保存します。
        /// </summary>
        public override void SavePackets(Stream stream, PacketContainer packets, PacketSaveForm form)
        {
            foreach (var packet in packets)
            {
                if (packet.DataType != DataType.Binary)
                {
                    continue;
                }

                var data = packet.BinData.ToArray();
                stream.Write(data, 0, data.Length);
            }
        }
    }
}
