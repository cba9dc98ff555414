/*
 * Holds the application option and state objects and stores them as two files under the profile
 * data path. Load replaces each with what deserializes from its file, falling back to a new
 * default object, and then raises LoadComplete. Save first raises SaveReady so subscribers can
 * write current values into the objects, and then serializes both. Assigning either property also
 * raises LoadComplete.
 */
using SDK.General;

using Application.Interface;
using Application.Database;

namespace Application.Controllers
{
	/// <summary>
	/// プロフィールコントローラです。
	/// </summary>
	internal sealed class ContProfile : SDK.General.Singleton<ContProfile>
	{
		/// <summary>
		/// ファイルパス
		/// </summary>
		private	const	string	PATH_OPTION = "app_option.xml";
		private	const	string	PATH_STATE = "app_state.xml";


		/// <summary>
		/// 各インスタンスの保存または読み込みが終了した際に発生するイベント
		/// </summary>
		public delegate void UpdatedEventHandler ();

		/// <summary>
		/// 保存可能な状態になった際に発生します
		/// </summary>
		public delegate void SaveReadyEventHandler ();

		/// <summary>
		/// プロフィールロードが完了した際に発生します
		/// </summary>
		public delegate void LoadCompleteEventHandler ();


		/// <summary>
		/// 保存可能な状態になった際に発生します
		/// </summary>
		public	event SaveReadyEventHandler			SaveReady = () => {};

		/// <summary>
		/// プロフィールロードが完了した際に発生します
		/// </summary>
		public	event LoadCompleteEventHandler	LoadComplete = () => {};


		//--------------------------------------------------------------------------
		// 非公開フィールド
		//--------------------------------------------------------------------------
		DbAppOption	app_option_ = new DbAppOption();
		DbAppState	app_state_  = new DbAppState();


		//--------------------------------------------------------------------------
		// プロパティ
		//--------------------------------------------------------------------------

		/// <summary>
		/// プロフィールデータディレクトリのフルパス
		/// </summary>
		private	string	ProfileDir
		{
			get
			{
				// Joined with forward slashes: a StartupPath of C:\App and a ProfilePath of prof
				// give C:\App/prof/.
				return System.Windows.Forms.Application.StartupPath
					+ '/'
					+ SDK.General.Singleton<ContBoot>.Instance.BootOption.ProfilePath
					+ '/';
			}
		}


		/// <summary>
		/// アプリケーションオプションデータ
		/// </summary>
		public DbAppOption	AppOption
		{
			get { return app_option_; }
			// Null assignments are ignored and raise no event, so the property never returns null.
			set { if (value != null) { app_option_ = value; LoadComplete(); } }
		}

		/// <summary>
		/// アプリケーション状態データ
		/// </summary>
		public DbAppState	AppState
		{
			get { return app_state_; }
			set { if (value != null) { app_state_ = value; LoadComplete(); } }
		}


		/// <summary>
		/// 現在の状態を保存する
		/// </summary>
		public void Save ()
		{
			// Raised before writing, so changes that handlers make to the objects end up in the
			// files.
			SaveReady();

			SDK.General.Serializer.Save(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(PATH_OPTION), app_option_);
			SDK.General.Serializer.Save(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(PATH_STATE) , app_state_);
		}

		/// <summary>
		/// プロフィールを開く
		/// </summary>
		public void Load ()
		{
			// A file that does not deserialize to the expected type gives null here and is
			// replaced by defaults, so both fields are non-null before LoadComplete is raised.
			app_option_ = SDK.General.Serializer.Load(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(PATH_OPTION), typeof(Database.DbAppOption)) as DbAppOption;
			if (app_option_ == null)
				app_option_ = new DbAppOption();

			app_state_ = SDK.General.Serializer.Load(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(PATH_STATE), typeof(DbAppState)) as DbAppState;
			if (app_state_ == null)
				app_state_ = new DbAppState();

			LoadComplete();
		}
	}
}
