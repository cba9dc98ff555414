/*
 * Runs scripts through registered engines; Initialize adds only the Ruby engine. Execute reads the
 * whole script text, asks the engine for the requested type for a new instance, registers it and
 * starts it on a background delegate. Each OnPoll drops instances that report EndState. When that
 * changes whether any script is running, OnPoll asks ContChrome to refresh the main form.
 */
using System.Collections.Generic;
using System.IO;

using Application.ScriptEngines;

namespace Application.Controllers
{
	/// <summary>
	/// スクリプトコントローラです
	/// </summary>
	internal sealed class ContScript : SDK.General.Singleton<ContScript>, Interface.IController
	{
		private delegate void ExecuteTaskDelegate ( ScriptInstance instance );

		
		//--------------------------------------------------------------------------
		// 非公開フィールド
		//--------------------------------------------------------------------------
	
		/// <summary>
		/// スクリプトエンジンリスト
		/// </summary>
		private List<ScriptEngine>		engines_ = new List<ScriptEngine>();

		/// <summary>
		/// スクリプトインスタンスリスト
		/// </summary>
		private List<ScriptInstance>	instances_ = new List<ScriptInstance>();

		/// <summary>
		/// Last value of ScriptRunning reported to ContChrome. It starts false, so the first
		/// running script triggers an update.
		/// </summary>
		private	bool					running_state_;


		//--------------------------------------------------------------------------
		// IControllerの実装
		//--------------------------------------------------------------------------
		public void Initialize ()
		{
			// スクリプトエンジンの準備
			engines_.Add(new ScriptEngines.Ruby.Engine());
		}

		public void Dispose ()
		{
		}

		public void OnStart ()
		{
		}

		public void OnStopReady ()
		{
		}

		public void OnStopComplete ()
		{
		}

		public void OnPoll ()
		{
			DetachEndInstance();

			ScriptRunningStateUpdate();
		}

		public bool StopState
		{
			get { return true; }
		}


		//--------------------------------------------------------------------------
		// プロパティ
		//--------------------------------------------------------------------------
		public bool ScriptRunning
		{
			// True from registration until the OnPoll after the instance reports EndState, so a
			// finished script still counts for up to one poll.
			get { return instances_.Count > 0; }
		}

		private void ScriptRunningStateUpdate ()
		{
			bool state = ScriptRunning;

			// Only a change is reported: starting one script flips false to true on the next poll
			// and gives one update, and later polls while it runs give none.
			if (running_state_ != state)
			{
				running_state_ = state;
				ContChrome.Instance.UpdateMainForm();
			}
		}


		//--------------------------------------------------------------------------
		// 公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 指定したスクリプトを実行する。
		/// </summary>
		/// <param name="path">スクリプトファイルのフルパス。</param>
		/// <param name="type">スクリプトエンジンの種類。</param>
		public void Execute ( string path, ScriptEngineType type )
		{
			// A null, empty or missing path does nothing.
			if (path == null)
				return;

			if (path.Length == 0)
				return;

			if (!File.Exists(path))
				return;

			// The StreamReader in the stream overload closes this file stream as well.
			using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
				Execute(fs, type);
		}

		/// <summary>
		/// 指定したスクリプトを実行する。
		/// </summary>
		/// <param name="stream">スクリプトストリーム。</param>
		/// <param name="type">スクリプトエンジンの種類。</param>
		public void Execute ( Stream stream, ScriptEngineType type )
		{
			if (stream == null)
				return;

			var engine = ScriptEngine.Find(engines_, type);
			if (engine == null)
				return;

			// The StreamReader closes the caller's stream once the text is read. When no engine
			// matches, the stream is left open and unread.
			using (var sr = new StreamReader(stream))
				RegisterInstance(engine.NewInstance(sr.ReadToEnd()));
		}


		//--------------------------------------------------------------------------
		// 内部メソッド
		//--------------------------------------------------------------------------
			
		/// <summary>
		/// コンテナにインスタンスを登録して、実行します
		/// </summary>
		/// <param name="instance">スクリプトインスタンス。</param>
		private void RegisterInstance ( ScriptInstance instance )
		{
			if (instance == null)
				return;

			// 実行前にインスタンスを登録する
			instances_.Add(instance);

			//----------------------------------
			// 以下、非同期処理

			var task = new ExecuteTaskDelegate(ExecuteTask);
			// Because the instance is started only after it is listed, one that finishes at once
			// is still seen and is then removed by DetachEndInstance.
			task.BeginInvoke(instance, null, null);
		}

		/// <summary>
		/// インスタンスコンテナから終了済みのインスタンスを除外します。
		/// </summary>
		private void DetachEndInstance ()
		{
			instances_.RemoveAll(instance => instance.EndState);
		}

		
		/// <summary>
		/// 直接呼ばないこと
		/// 登録されているインスタンスを使用して、スクリプトを実行します。
		/// </summary>
		/// <param name="instance">スクリプトインスタンス</param>
		private void ExecuteTask ( ScriptInstance instance )
		{
			// Runs on a thread-pool thread started by BeginInvoke in RegisterInstance.
			instance.Execute();
		}
	}
}
