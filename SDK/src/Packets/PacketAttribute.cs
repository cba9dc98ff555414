using System;



namespace SDK.Packets
{
	public sealed class PacketAttribute
	{
		#region private

		private DataType	data_type_;
		private Direction	direction_;
		private Guid		owner_ = Guid.Empty;		// 送信元ID

		#endregion


		#region コンストラクタ

		public PacketAttribute(Guid owner, DataType type, Direction dir)
		{
			owner_ = owner;
			data_type_ = type;
			direction_ = dir;
		}

		#endregion


		#region パブリックメソッド

		/// <summary>
		/// 送信元ID 取得
		/// </summary>
		public Guid Owner {
			get { return owner_; }
		}

		/// <summary>
		/// データタイプ 取得
		/// </summary>
		public DataType DataType {
			get { return data_type_; }
		}

		/// <summary>
		/// データ方向 取得
		/// </summary>
		public Direction Direction {
			get { return direction_; }
		}

		/// <summary>
		/// オブジェクト比較
		/// </summary>
		public override Boolean Equals(Object obj)
		{
			PacketAttribute param = obj as PacketAttribute;
			if (param != null) {
				// Equal when owner, data type and direction all match.
				return   owner_ == param.owner_ &&
						 data_type_ == param.data_type_ &&
						 direction_ == param.direction_;
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			// Built from the fields that Equals compares, so equal attributes hash alike.
			return owner_.GetHashCode() ^ data_type_.GetHashCode() ^ direction_.GetHashCode();
		}

		#endregion
	}
}
