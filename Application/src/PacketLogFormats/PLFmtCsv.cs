namespace Application.PacketLogFormats
{
    using System.IO;
    using System.Text;
    using Application.Controllers;
    using Application.Forms;
    using SDK.General;
    using SDK.Packets;

    /// <summary>
    /// パケットログ形式 : CSV (.csv)
    /// </summary>
    /// <remarks>
    /// One line a packet: time, alias, data type, direction, source, destination, length, data
    /// (hex text of a binary packet, the text of a message).
    /// </remarks>
    internal sealed class PLFmtCsv : PacketLogFormat
    {
        /// <summary>
        /// パケットログ形式の種類を取得します。
        /// </summary>
        public override PacketLogFormatType GetFormatType()
        {
            return PacketLogFormatType.Csv;
        }

        /// <summary>
        /// パケットをストリームに保存します。
        /// </summary>
        public override void SavePackets(Stream stream, PacketContainer packets, PacketSaveForm form)
        {
            var writer = new StreamWriter(stream, new UTF8Encoding(false));

            foreach (var packet in packets)
            {
                writer.WriteLine(ToLine(packet));
            }

            writer.Flush();
        }

        /// <summary>
        /// パケットを CSV の一行にします。
        /// </summary>
        public static string ToLine(PacketObject packet)
        {
            var gate = Singleton<ContGate>.Instance.FindGate(packet.Owner);

            return string.Join(",", new string[]
            {
                Quote(packet.Time.ToString("yyyy/MM/dd HH:mm:ss.fff")),
                Quote((gate != null) ? gate.Alias : ""),
                Quote(packet.DataType.ToString()),
                Quote(packet.Direction.ToString()),
                Quote(packet.SouceInfo),
                Quote(packet.DestInfo),
                packet.BinSize.ToString(),
                Quote(packet.TextData),
            });
        }

        /// <summary>
        /// A field in double quotes, with each quote inside doubled.
        /// </summary>
        private static string Quote(string text)
        {
            return "\"" + (text ?? "").Replace("\"", "\"\"") + "\"";
        }
    }
}
