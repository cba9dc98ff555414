using System;

namespace Application.Interface
{
	/// <summary>
	/// コントローラの動作を定義するインタフェースを提供します。
	/// </summary>
	interface IController : IDisposable
	{
		/// <summary>
		/// コントローラが停止中であるかどうか取得します。
		/// </summary>
		bool StopState
		{
			// True while the controller is stopped.
			get;
		}


		/// <summary>
		/// 初期化待機フェーズコード
		/// </summary>
		void Initialize();


		/// <summary>
		/// 実行開始フェーズコード
		/// </summary>
		void OnStart();


		/// <summary>
		/// 停止準備フェーズコード
		/// </summary>
		void OnStopReady();


		/// <summary>
		/// 停止完了フェーズコード
		/// </summary>
		void OnStopComplete();


		/// <summary>
		/// ポーリングフェーズコード
		/// </summary>
		void OnPoll();
	}
}
