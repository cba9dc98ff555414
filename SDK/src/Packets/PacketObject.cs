/*
 * Base for packets. It holds an attribute of owner, data type and direction plus a time, and
 * exposes them as properties; subclasses supply the source, destination, size, bytes and text.
 */
using System;
using System.Collections.Generic;



namespace SDK.Packets
{
	public abstract class PacketObject
	{
		#region private

		private PacketAttribute attr_;
		private DateTime time_;

		#endregion


		#region プロパティ

		public abstract String SouceInfo { get; }
		public abstract String DestInfo { get; }
		public abstract Int32 BinSize { get; }
		public abstract IEnumerable<Byte> BinData { get; }
		public abstract String TextData { get; }

		#endregion


		#region コンストラクタ

		public PacketObject(Guid owner, DataType type, Direction dir, DateTime time)
		{
			// The attribute is fixed at construction; the properties below read through it.
			attr_ = new PacketAttribute(owner, type, dir);

			time_ = time;
		}

		#endregion

		#region パブリックメソッド
		/// <summary>
		/// 属性
		/// </summary>
		public PacketAttribute Attribute {
			get { return attr_; }
		}

		/// <summary>
		/// 送信元ID
		/// </summary>
		public Guid Owner {
			get { return attr_.Owner; }
		}

		/// <summary>
		/// データタイプ
		/// </summary>
		public DataType DataType {
			get { return attr_.DataType; }
		}

		/// <summary>
		/// データ方向
		/// </summary>
		public  Direction Direction {
			get { return attr_.Direction; }
		}

		/// <summary>
		/// 作成時間
		/// </summary>
		public DateTime Time {
			get { return time_; }
		}

		public override Boolean Equals(Object obj)
		{
			// Compared with a PacketAttribute, a packet is equal to it when its own attribute is;
			// compared with anything else, including another packet, equality is by reference.
			PacketAttribute param = obj as PacketAttribute;
			if (param != null) {
				return attr_.Equals(param);
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
	 		return base.GetHashCode();
		}
		
		#endregion
	}
}
