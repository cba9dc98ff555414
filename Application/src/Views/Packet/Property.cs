/*
 * Holds the packet monitor view's settings: seven flags that turn each display column on or off,
 * and the delimiter pattern text. Every flag starts true, so a new view shows all columns until
 * the user turns one off. The pattern starts as an empty string rather than null, so code that
 * reads it does not need a null check. The Packet Driver passes this type to its base class as the
 * view's property type.
 */
using VDK;

namespace Application.Views.Packet
{
	/// <summary>
	/// ビュー特性を提供します。
	/// </summary>
	public sealed class Property : ViewProperty
	{
		private bool show_alias_ = true;
		private bool show_time_ = true;
		private bool show_src_ = true;
		private bool show_dst_ = true;
		private bool show_data_len_ = true;
		private bool show_data_main_ = true;
		private bool show_data_sub_ = true;
		private string dm_pattern_ = "";


		/// <summary>
		/// エイリアスの表示の可否値を取得または設定します。
		/// </summary>
		public bool ShowAlias
		{
			get { return show_alias_; }
			set { show_alias_ = value; }
		}

		/// <summary>
		/// 受信時間の表示の可否値を取得または設定します。
		/// </summary>
		public bool ShowTime
		{
			get { return show_time_; }
			set { show_time_ = value; }
		}

		/// <summary>
		/// 送信元の表示の可否値を取得または設定します。
		/// </summary>
		public bool ShowSource
		{
			get { return show_src_; }
			set { show_src_ = value; }
		}

		/// <summary>
		/// 送信先の表示の可否値を取得または設定します。
		/// </summary>
		public bool ShowDestination
		{
			get { return show_dst_; }
			set { show_dst_ = value; }
		}

		/// <summary>
		/// データ長の表示の可否値を取得または設定します。
		/// </summary>
		public bool ShowDataLength
		{
			get { return show_data_len_; }
			set { show_data_len_ = value; }
		}

		/// <summary>
		/// データ(メイン)の表示の可否値を取得または設定します。
		/// </summary>
		public bool ShowDataMain
		{
			get { return show_data_main_; }
			set { show_data_main_ = value; }
		}

		/// <summary>
		/// データ(サブ)の表示の可否値を取得または設定します。
		/// </summary>
		public bool ShowDataSub
		{
			get { return show_data_sub_; }
			set { show_data_sub_ = value; }
		}

		/// <summary>
		/// データのスプリットパターンを取得または設定します。
		/// </summary>
		public string DelimitterPattern
		{
			get { return dm_pattern_; }
			set { dm_pattern_ = value; }
		}
	}
}
