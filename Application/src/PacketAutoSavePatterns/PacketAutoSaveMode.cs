namespace Application.PacketAutoSavePatterns
{
	/// <summary>
	/// ファイル自動保存パターンを列挙します。
	/// </summary>
	public enum PacketAutoSaveMode
	{
		/// <summary>10分毎に保存します。</summary>
		TimeSpan_10min,

		/// <summary>60分毎に保存します。</summary>
		TimeSpan_60min,
	}
}
