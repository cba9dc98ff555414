/*
 * Keeps the language modules found as files in the language data folder. It picks the one whose
 * name matches the profile's language option and loads its table into the single DbLanguage
 * exposed as Language. ReloadModule must run before Load, because Load searches only the list that
 * ReloadModule built.
 */
using System.Collections.Generic;
using System.IO;

using Application.Database;
using Application.Modules;

namespace Application.Controllers
{
	/// <summary>
	/// ローカライズ用カスタムテーブル制御を行うコントローラです。
	/// </summary>
	internal sealed class ContLocale: SDK.General.Singleton<ContLocale>
	{
		//--------------------------------------------------------------------------
		// プロパティ
		//--------------------------------------------------------------------------
		
		/// <summary>
		/// ローカライザモジュール
		/// </summary>
		private	MdLanguage						module_;

		/// <summary>
		/// ローカライザモジュールリスト
		/// </summary>
		private	List<MdLanguage>				langlist_ = new List<MdLanguage>();

		/// <summary>
		/// ローカライザデータ
		/// </summary>
		private	DbLanguage						language_ = new DbLanguage();

		/// <summary>
		/// ローカライザモジュールリスト
		/// </summary>
		public IEnumerable<MdLanguage>	LangModules
		{
			get { return langlist_; }
		}

		/// <summary>
		/// ローカライザデータ
		/// </summary>
		public DbLanguage				Language
		{
			get { return language_; }
		}


		/// <summary>
		/// ローカライザモジュールを再登録する
		/// </summary>
		public void ReloadModule()
		{
			// If the folder is missing, the previous list is kept; otherwise every file in it,
			// whatever its extension, becomes a module.
			string dir = SDK.General.Singleton<ContBoot>.Instance.LanguageDataPath("");
			if (!Directory.Exists(dir))
				return;

			var files = Directory.GetFiles(dir);
			if (files == null)
				return;

			langlist_.Clear();

			foreach (var file in files)
				langlist_.Add(new MdLanguage(file));
		}

		/// <summary>
		/// カスタムローカライザモジュールを保存する
		/// </summary>
		/// <param name="path">保存パス</param>
		public void SaveTemplate ( string path )
		{
			MdLanguage.Save(path, "template", new DbLanguage());
		}

		public void SaveCurrent ( string path )
		{
			// Falls back to the name current when no module was selected.
			MdLanguage.Save(path, (module_ != null)? module_.DataName: "current", language_);
		}

		/// <summary>
		/// 設定された言語のカスタムローカライザを読み込む
		/// </summary>
		public void Load ()
		{
			// With no matching module, module_ becomes null and language_ keeps its previous
			// contents.
			module_ = langlist_.Find(lang => lang.DataName == SDK.General.Singleton<ContProfile>.Instance.AppOption.Language);

			if (module_ != null)
				module_.LoadData(language_);
		}
	}
}
