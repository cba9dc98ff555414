/*
 * An input-direction message packet holding a string, with empty source and destination; TextData
 * returns the string itself.
 */
using System;
using System.Collections.Generic;
using System.Text;



namespace SDK.Packets
{
	public sealed class MessagePacket : PacketObject
	{
		#region private

		private String data_;

		#endregion


		#region プロパティ

		public override String SouceInfo { get { return ""; } }
		public override String DestInfo { get { return ""; } }
		/// <summary>
		/// Character count of the string.
		/// </summary>
		public override Int32 BinSize { get { return data_.Length; } }
		/// <summary>
		/// Encoded to UTF-8 anew on each read.
		/// </summary>
		public override IEnumerable<Byte> BinData { get { return System.Text.Encoding.UTF8.GetBytes(data_); } }
		public override String TextData { get { return data_; } }

		#endregion

		#region コンストラクタ

		public MessagePacket(Guid owner, DateTime time, String data)
			: base(owner, DataType.Message, Direction.Input, time)
		{
			data_ = data;
		}
		
		#endregion
	}
}
