using System;
using System.Diagnostics;
using System.IO;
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
		/// ロック再試行間隔(ms)
		/// </summary>
		private	const	int		LOCK_RETRY_INTERVAL = 100;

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

			// A restarted program waits for the old one to let go of the normal lock; a second
			// normal start gives up at once.
			var lock_restart = restart ? Lock(SetupProfile.MutexName_Restart, true) : null;
			var lock_normal = Lock(SetupProfile.MutexName_Normal, restart);
			if (lock_restart != null)
				lock_restart.Dispose();

			if (lock_normal == null)
				return;

			using (lock_normal)
			{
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
			}
		}

		/// <summary>
		/// 名前付きのロックを取得します (取得できなければ null)
		/// </summary>
		/// <remarks>
		/// Named mutexes do not reach other processes under Mono, so the lock is a byte range lock
		/// on a file of that name in the temporary folder; the system drops it when the process
		/// ends.
		/// </remarks>
		/// <param name="name">ロック名</param>
		/// <param name="wait">取得できるまで待つかどうか</param>
		private static FileStream Lock ( string name, bool wait )
		{
			var file = new FileStream(Path.Combine(Path.GetTempPath(), name), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			while (true)
			{
				try
				{
					file.Lock(0, 1);
					return file;
				}
				catch (IOException)
				{
					if (!wait)
					{
						file.Dispose();
						return null;
					}
					Thread.Sleep(LOCK_RETRY_INTERVAL);
				}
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
			// The new program waits on the normal lock until this one has saved and ended.
			Process.Start(System.Windows.Forms.Application.ExecutablePath, ARG_RESTART);

			Shutdown();
		}
	}
}
