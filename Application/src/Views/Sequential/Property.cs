/*
 * Stores the sequential view's data view mode, which defaults to Binary as the enum's first
 * member, and its line-feed pattern text, which starts empty; Control reads both and writes them
 * back.
 */
namespace Application.Views.Sequential
{
	/// <summary>
	/// ビュー特性を提供します。
	/// </summary>
	public sealed class Property : VDK.ViewProperty
	{
		private DataViewMode data_view_mode_;
		private string lf_pattern_ = "";


		/// <summary>
		/// データの表示モードを取得または設定します。
		/// </summary>
		public DataViewMode DataViewMode
		{
			get { return data_view_mode_; }
			set { data_view_mode_ = value; }
		}

		/// <summary>
		/// 行削り(改行)コードを取得または設定します。
		/// </summary>
		public string LineFeedPattern
		{
			get { return lf_pattern_; }
			set { lf_pattern_ = value; }
		}
	}
}
