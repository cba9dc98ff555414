namespace Application.Views.Sequential
{
	/// <summary>
	/// データの表示モードを列挙します。
	/// </summary>
	public enum DataViewMode
	{
		Binary,
		Ascii,
	}
}
