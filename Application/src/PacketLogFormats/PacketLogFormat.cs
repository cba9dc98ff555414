namespace Application.PacketLogFormats
{
    using System.Collections.Generic;
    using System.IO;
    using Application.Forms;
    using SDK.Packets;

    /// <summary>
    /// パケットログ形式 (抽象クラス)
    /// </summary>
    internal abstract class PacketLogFormat
    {
        /// <summary>
        /// パケットログ形式の種類を取得します。
        /// </summary>
        public abstract PacketLogFormatType GetFormatType();

        /// <summary>
        /// ストリームからパケットを読み込みます。
        /// </summary>
        /// <remarks>It runs on a worker thread and must not throw, so the progress dialog closes.</remarks>
        /// <param name="stream">読込みストリーム</param>
        /// <param name="packets">読み込んだパケットの追加先</param>
        /// <param name="form">進捗ダイアログ</param>
        public virtual void LoadPackets(Stream stream, PacketContainer packets, PacketLoadForm form)
        {
        }

        /// <summary>
        /// パケットをストリームに保存します。
        /// </summary>
        /// <param name="stream">保存ストリーム</param>
        /// <param name="packets">保存するパケット</param>
        /// <param name="form">進捗ダイアログ (null のこともある)</param>
        public virtual void SavePackets(Stream stream, PacketContainer packets, PacketSaveForm form)
        {
        }

        /// <summary>
        /// 種類が一致するものを取得します。
        /// </summary>
        /// <param name="formats">形式一覧</param>
        /// <param name="type">種類</param>
        public static PacketLogFormat Find(IEnumerable<PacketLogFormat> formats, PacketLogFormatType type)
        {
            if (formats == null)
            {
                return null;
            }

            foreach (var format in formats)
            {
                if (format.GetFormatType() == type)
                {
                    return format;
                }
            }

            return null;
        }
    }
}
