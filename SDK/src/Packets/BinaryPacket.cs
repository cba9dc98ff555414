/*
 * A binary packet carrying source and destination text and a byte sequence, built either from
 * bytes or from text parsed by Text2Binary.Encode. Its size counts the sequence, and its text form
 * is the space-separated hex dump.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace SDK.Packets
{
	public sealed class BinaryPacket : PacketObject
	{
		#region private

		private String srcinfo_;
		private String dstinfo_;
		private IEnumerable<Byte>	data_;
		
		
		#endregion


		#region プロパティ

		public override String SouceInfo
		{
			get
			{
				return srcinfo_;
			}
		}
		
		public override String DestInfo
		{
			get
			{
				return dstinfo_;
			}
		}

		public override Int32 BinSize
		{
			get
			{
				// Count enumerates the stored sequence on each read.
				return data_.Count();
			}
		}

		public override IEnumerable<byte> BinData
		{
			get
			{
				return data_;
			}
		}

		public override string TextData
		{
			get
			{
				// For example, bytes 0x0A and 0x1F show as "0A 1F".
				return SDK.Converter.Text2Binary.Decode(data_);
			}
		}

		#endregion

		#region コンストラクタ

		public BinaryPacket(Guid owner, Direction dir, DateTime time, String srcinfo, String dstinfo, IEnumerable<Byte> data)
			: base(owner, DataType.Binary, dir, time)
		{
			srcinfo_ = srcinfo;
			dstinfo_ = dstinfo;

			// The sequence is stored as given, not copied.
			data_ = data;
		}

		// テキストベースの文字列をバイナリに解釈する
		public BinaryPacket(Guid owner, Direction dir, DateTime time, String srcinfo, String dstinfo, String data)
			: this(owner, dir, time, srcinfo, dstinfo, Converter.Text2Binary.Encode(data))
		{
		}

		#endregion
	}
}
