using System.IO;

using Application.Database;

namespace Application.Controllers
{
	/// <summary>
	/// 起動情報コントローラです。
	/// </summary>
	internal sealed class ContBoot : SDK.General.Singleton<ContBoot>
	{
		//--------------------------------------------------------------------------
		// 非公開フィールド
		//--------------------------------------------------------------------------
		DbBootOption	boot_option_ = new DbBootOption();


		//--------------------------------------------------------------------------
		// プロパティ
		//--------------------------------------------------------------------------

		/// <summary>
		/// 起動オプション
		/// </summary>
		public DbBootOption	BootOption
		{
			get { return boot_option_; }
		}


		//--------------------------------------------------------------------------
		// 公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// プロフィールデータのフルパスを取得します
		/// </summary>
		/// <param name="name">プロフィールフォルダ内の名前</param>
		public string ProfileDataPath ( string name )
		{
			return DataPath(boot_option_.ProfilePath, name);
		}

		/// <summary>
		/// 言語データのフルパスを取得します
		/// </summary>
		/// <param name="name">言語フォルダ内の名前</param>
		public string LanguageDataPath ( string name )
		{
			return DataPath(boot_option_.LanguagePath, name);
		}

		/// <summary>
		/// A relative folder lies beside the executable; the name is joined with '/', so an empty
		/// name gives the folder itself.
		/// </summary>
		private string DataPath ( string folder, string name )
		{
			return Path.Combine(System.Windows.Forms.Application.StartupPath, folder)
				+ '/'
				+ name;
		}
	}
}
