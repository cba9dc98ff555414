namespace Application.Database
{
	/// <summary>
	/// パケット区切り方法を列挙します。
	/// </summary>
	public enum PacketDelimittedPattern
	{
		/// <summary>パケットを区切りません。</summary>
		None,

		/// <summary>指定した長さでパケットを区切ります。</summary>
		Length,

		/// <summary>指定した時間間隔でパケットを区切ります。</summary>
		Timeout,

		/// <summary>指定した文字列でパケットを区切ります。</summary>
		Code
	}
}
