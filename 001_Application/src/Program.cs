using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Application.Controllers;
using Application.Setup;

namespace Application
{
	/// <summary>
	/// アプリケーションのエントリポイントです。
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// 再起動時の起動引数
		/// </summary>
		private	const	string	ARG_RESTART = "/restart";

		/// <summary>
		/// ポーリング間隔(ms)
		/// </summary>
		private	const	int		POLL_INTERVAL = 10;

		/// <summary>
		/// コントローラリスト (初期化順)
		/// </summary>
		private	static	Interface.IController[]	controllers_;


		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main ( string[] args )
		{
			bool restart = args.Contains(ARG_RESTART);

			// A restarted program waits for the old one to let go of the normal mutex; a second
			// normal start gives up at once.
			using (var mutex_restart = new Mutex(false, SetupProfile.MutexName_Restart))
			using (var mutex_normal = new Mutex(false, SetupProfile.MutexName_Normal))
			{
				if (restart)
					mutex_restart.WaitOne();

				if (!mutex_normal.WaitOne(restart ? Timeout.Infinite : 0))
					return;

				if (restart)
					mutex_restart.ReleaseMutex();

				System.Windows.Forms.Application.EnableVisualStyles();
				System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

				Startup();

				using (var timer = new System.Windows.Forms.Timer())
				{
					timer.Interval = POLL_INTERVAL;
					timer.Tick += (sender, e) => Poll();
					timer.Start();

					System.Windows.Forms.Application.Run();
				}

				Cleanup();

				mutex_normal.ReleaseMutex();
			}
		}

		/// <summary>
		/// プロフィールを読み込み、各コントローラを初期化してメインウィンドウを開きます
		/// </summary>
		internal static void Startup ()
		{
			ContProfile.Instance.Load();
			ContLocale.Instance.ReloadModule();
			ContLocale.Instance.Load();

			controllers_ = new Interface.IController[]
			{
				ContGate.Instance,
				ContPacket.Instance,
				ContCommand.Instance,
				ContScript.Instance,
				ContView.Instance,
				ContAutoLog.Instance,
			};

			foreach (var controller in controllers_)
				controller.Initialize();

			ContChrome.Instance.Initialize();

			foreach (var controller in controllers_)
				controller.OnStart();
		}

		/// <summary>
		/// 各コントローラのポーリングフェーズを実行します
		/// </summary>
		internal static void Poll ()
		{
			foreach (var controller in controllers_)
				controller.OnPoll();
		}

		/// <summary>
		/// 各コントローラを停止し、プロフィールを保存します
		/// </summary>
		internal static void Cleanup ()
		{
			foreach (var controller in controllers_)
				controller.OnStopReady();

			ContProfile.Instance.Save();

			foreach (var controller in controllers_)
				controller.OnStopComplete();

			ContChrome.Instance.Dispose();

			foreach (var controller in controllers_)
				controller.Dispose();
		}

		/// <summary>
		/// アプリケーションを終了します
		/// </summary>
		public static void Shutdown ()
		{
			System.Windows.Forms.Application.Exit();
		}

		/// <summary>
		/// アプリケーションを再起動します
		/// </summary>
		public static void Restart ()
		{
			// The new program waits on the normal mutex until this one has saved and ended.
			Process.Start(System.Windows.Forms.Application.ExecutablePath, ARG_RESTART);

			Shutdown();
		}
	}
}
