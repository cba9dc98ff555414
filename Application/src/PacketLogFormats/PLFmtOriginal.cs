namespace Application.PacketLogFormats
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Application.Forms;
    using Application.Setup;
    using SDK.Packets;

    /// <summary>
    /// パケットログ形式 : 独自形式 (.plog)
    /// </summary>
    /// <remarks>
    /// A header, then one record a packet with every field: data type, direction, owner, time,
    /// source, destination and the data (bytes of a binary packet, text of a message).
    /// </remarks>
    internal sealed class PLFmtOriginal : PacketLogFormat
    {
        // ファイル識別子
        private const string FILE_HEADER = SetupProfile.AppName + ".PacketLog";
        private const int FILE_VERSION = 1;

        /// <summary>
        /// パケットログ形式の種類を取得します。
        /// </summary>
        public override PacketLogFormatType GetFormatType()
        {
            return PacketLogFormatType.Original;
        }

        /// <summary>
        /// ストリームからパケットを読み込みます。
        /// </summary>
        /// <remarks>
        /// A file of another kind adds nothing; a cut-off file adds the packets before the cut.
        /// </remarks>
        public override void LoadPackets(Stream stream, PacketContainer packets, PacketLoadForm form)
        {
            var reader = new BinaryReader(stream, Encoding.UTF8);

            try
            {
                if (reader.ReadString() != FILE_HEADER || reader.ReadInt32() != FILE_VERSION)
                {
                    return;
                }

                while (stream.Position < stream.Length)
                {
                    var packet = this.ReadPacket(reader);
                    if (packet == null)
                    {
                        return;
                    }

                    packets.Add(packet);
                }
            }
            catch (Exception)
            {
                // EndOfStreamException or a short owner (ArgumentException): the file ends inside
                // a record; FormatException: a length that no packet log holds.
            }
        }

        /// <summary>
        /// パケットをストリームに保存します。
        /// </summary>
        public override void SavePackets(Stream stream, PacketContainer packets, PacketSaveForm form)
        {
            var writer = new BinaryWriter(stream, Encoding.UTF8);

            writer.Write(FILE_HEADER);
            writer.Write(FILE_VERSION);

            foreach (var packet in packets)
            {
                writer.Write((byte)packet.DataType);
                writer.Write((byte)packet.Direction);
                writer.Write(packet.Owner.ToByteArray());
                writer.Write(packet.Time.ToBinary());
                writer.Write(packet.SouceInfo ?? "");
                writer.Write(packet.DestInfo ?? "");

                if (packet.DataType == DataType.Message)
                {
                    writer.Write(packet.TextData ?? "");
                }
                else
                {
                    var data = packet.BinData.ToArray();
                    writer.Write(data.Length);
                    writer.Write(data);
                }
            }

            writer.Flush();
        }

        /// <summary>
        /// 一件のパケットを読み込みます。(不明な種類は null)
        /// </summary>
        private PacketObject ReadPacket(BinaryReader reader)
        {
            var type = (DataType)reader.ReadByte();
            var dir = (Direction)reader.ReadByte();
            var owner = new Guid(reader.ReadBytes(16));
            var time = DateTime.FromBinary(reader.ReadInt64());
            var src = reader.ReadString();
            var dst = reader.ReadString();

            switch (type)
            {
                case DataType.Message:
                    return new MessagePacket(owner, time, reader.ReadString());

                case DataType.Binary:
                    var length = reader.ReadInt32();
                    var data = reader.ReadBytes(length);
                    if (data.Length < length)
                    {
                        throw new EndOfStreamException();
                    }
                    return new BinaryPacket(owner, dir, time, src, dst, data);

                default:
                    return null;
            }
        }
    }
}
