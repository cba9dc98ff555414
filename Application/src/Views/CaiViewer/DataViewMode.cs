namespace Application.Views.CaiViewer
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
