using System;


namespace Application.Setup
{
    /// <summary>
    /// グローバル設定
    /// </summary>
    /// <remarks>
    /// 全アプリケーション共通の設定です。
    /// 基本的に変更の必要はありません。
    /// </remarks>
    sealed class SetupProfile
    {
        // アプリケーション情報
        public const string AppName      = "GateDebugger";              // アプリケーション名称
        public const string AppVersion   = "0.3.0.0";                   // バージョン：実行バイナリに埋め込まれるもの
        public const string AppCopyright = "Copyright ©  2012-2013 quabenex";   // 著作権表示：実行バイナリに埋め込まれるもの

        // アプリケーションリソース
        public static System.Drawing.Bitmap AppIcon32   { get { return Resource.app_icon_32; } }
        /// <summary>
        /// Returns whatever Resource returns, including null for a missing entry.
        /// </summary>
        public static System.Drawing.Bitmap AppIcon64   { get { return Resource.app_icon_64; } }
        public static System.Drawing.Bitmap AppIcon128  { get { return Resource.app_icon_128; } }
        public static System.Drawing.Bitmap Logo        { get { return Resource.logo; } }
        public static System.Drawing.Icon FormIcon      { get { return Resource.form_icon; } }

        // ミューテックス名
        // ⇒ アプリケーションの多重起動を阻止するために使用されます
        public static String MutexName_Normal = "GateDebugger_MutexNormal"; // 通常
        /// <summary>
        /// Unlike the const fields above, both mutex names are mutable static fields, so code can
        /// reassign them before they are used.
        /// </summary>
        public static String MutexName_Restart = "GateDebugger_MutexRestart"; // 再起動
    }
}
