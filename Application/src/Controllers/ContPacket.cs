/*
 * Collects every packet the program sees and passes each one on. ContGate's poll hands device
 * packets to Parse, which stores each in the current PacketContainer, runs registered triggers,
 * feeds the auto logger and draws it in the view; PushMessage feeds text through the same path.
 * Log files are opened into, or saved from, that container on a background delegate while a modal
 * progress form blocks the caller. Clearing swaps in a new container and disposes the old one in
 * the background, and a lock guards the trigger set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;

using SDK.Packets;
using SDK.General;

using Application.Interface;
using Application.Modules;
using Application.Forms;
using Application.PacketFilterModules;
using Application.PacketLogFormats;


namespace Application.Controllers
{
	/// <summary>
	/// パケットコントローラです
	/// </summary>

	internal sealed class ContPacket : SDK.General.Singleton<ContPacket>, Interface.IController
	{
		//--------------------------------------------------------------------------
		// 定義
		//--------------------------------------------------------------------------

		private delegate void OpenLogTaskDelegate ( IEnumerable<string> paths, PacketLogFormat format, PacketLoadForm form );
		private delegate void SaveLogTaskDelegate ( string path, PacketLogFormat format, PacketSaveForm form );
		private delegate void PacketClearTaskHandler ( PacketContainer packets );




		//--------------------------------------------------------------------------
		// 非公開フィールド
		//--------------------------------------------------------------------------

		/// <summary>
		/// パケットコンテナ
		/// </summary>
		private PacketContainer				packets_ = new PacketContainer();

		/// <summary>
		/// 展望可能なパケットログフォーマットリスト
		/// </summary>
		private List<PacketLogFormat>		open_formats_ = new List<PacketLogFormat>();

		/// <summary>
		/// 保存可能なパケットログフォーマットリスト
		/// </summary>
		private List<PacketLogFormat>		save_formats_ = new List<PacketLogFormat>();

		/// <summary>
		/// フィルタ式パーサ
		/// </summary>
		PacketFilterParser					filter_parser_ = new PacketFilterParser();

		/// <summary>
		/// A set, so a trigger registered twice still has its Monitor called once per packet.
		/// </summary>
		HashSet<MdPacketTrigger>			triggers_ = new HashSet<MdPacketTrigger>();



		//--------------------------------------------------------------------------
		// IControllerの実装
		//--------------------------------------------------------------------------

		public void Initialize ()
		{
			// 開封可能なパケットログフォーマットの登録
			open_formats_.Add(new PLFmtOriginal());

			// 保存可能なパケットログフォーマットの登録
			save_formats_.Add(new PLFmtOriginal());
			// Three formats can be saved, but only the original format can be opened.
			save_formats_.Add(new PLFmtBinary());
			save_formats_.Add(new PLFmtCsv());

			// フィルタ式モジュールの登録
			filter_parser_.AddModule(new PFMod_Time());
			// CreateFilter can use only the filter modules registered here, so Initialize must run
			// before it.
			filter_parser_.AddModule(new PFMod_Length());
			filter_parser_.AddModule(new PFMod_Alias());
		}

		public void Dispose ()
		{
			if (packets_ != null)
			{
				packets_.Dispose();
				// Clearing the field makes a second Dispose a no-op.
				packets_ = null;
			}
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
		}

		public bool StopState
		{
			get { return true; }
		}


		//--------------------------------------------------------------------------
		// 公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// パケットを解析します
		/// </summary>
		/// <param name="packets">パケットリスト。</param>
		public void Parse ( IEnumerable<PacketObject> packets )
		{
			if (packets == null)
				return;

			foreach (var packet in packets)
				Parse(packet);
		}

		private void Parse ( PacketObject packet )
		{
			// The packet is stored before triggers, auto logging and drawing run, so any of them
			// that reads the container already finds it.
			packets_.Add(packet);

			TriggerCheck(packet);
			ContAutoLog.Instance.AddPacket(packet);

			ContView.Instance.DrawPacket(packet);
		}

		/// <summary>
		/// メッセージパケットをパケットコンテナに追加する
		/// </summary>
		/// <param name="text">パケットログ出力ウィンドウに流す文字列</param>
		public void PushMessage ( string text )
		{
			// The message has Guid.Empty as its owner. CreateGate never adds a gate with that ID,
			// so TriggerCheck finds no gate and triggers get a null alias.
			Parse(new MessagePacket(Guid.Empty, DateTime.Now, text));
		}


		/// <summary>
		/// フィルタ式を解析してパケットフィルタを作成します
		/// </summary>
		/// <param name="exp">フィルタ式。</param>
		public PacketFilter CreateFilter ( string exp )
		{
			return filter_parser_.Parse(exp);
		}


		public void RegisterTrigger ( MdPacketTrigger trigger )
		{
			if (trigger == null)
				return;

			lock (triggers_)
			{
				triggers_.Add(trigger);
			}
		}

		public void UnregisterTrigger ( MdPacketTrigger trigger )
		{
			if (trigger == null)
				return;

			lock (triggers_)
			{
				triggers_.Remove(trigger);
			}
		}

		private void TriggerCheck ( PacketObject packet )
		{
			// Returns early, without looking up the gate, when no trigger is registered.
			if (triggers_.Count == 0)
				return;

			var gate	= ContGate.Instance.FindGate(packet.Owner);
			// Packets from a gate that is no longer listed also reach triggers with a null alias.
			var alias	= (gate != null)? gate.Alias: null;

			lock (triggers_)
			{
				foreach (var trigger in triggers_)
					trigger.Monitor(packet, alias);
			}
		}


		/// <summary>
		/// フィルタリングした最新のパケットを返します
		/// </summary>
		/// <param name="size_max">最大サイズ</param>
		/// <param name="filter">フィルタインスタンス</param>
		public IEnumerable<PacketObject> GetRecentPackets ( ulong size_max, PacketFilter filter )
		{
			// Reads whichever container is current, so after PacketClear it sees the new, empty
			// one.
			return packets_.GetRecentPackets(size_max, filter);
		}


		/// <summary>
		/// パケットデータをクリアします
		/// </summary>
		public void PacketClear ()
		{
			PacketClearTaskHandler task = PacketClearTask;
			// The field is switched to a fresh container before the old one is disposed on a
			// thread-pool thread, so later Parse calls never touch the disposed one.
			PacketContainer packets = packets_;
			packets_ = new PacketContainer();

			task.BeginInvoke(packets, null, null);
		}

		/// <summary>
		/// パケットデータをクリアする際の非同期処理
		/// 直接packets_をdisposeしてしまうと、ロード中のスレッドが不正な値を検出してしまうので、
		/// ここで安全に行う
		/// </summary>
		/// <param name="packets">パケットコンテナ</param>
		private void PacketClearTask ( PacketContainer packets )
		{
			packets.Dispose();
		}


		/// <summary>
		/// ログを展望します
		/// </summary>
		/// <param name="paths">展望するファイルのフルパス配列</param>
		/// <param name="type">ファイル形式</param>
		public void OpenLog ( IEnumerable<string> paths, PacketLogFormatType type )
		{
			if (paths == null)
				return;

			if (paths.Count() == 0)
				return;

			// ファイルの存在チェック
			foreach (var path in paths)
			{
				// One missing file cancels the whole open, before anything is cleared.
				if (!File.Exists(path))
					return;
			}

			// Only formats registered in open_formats_ are accepted; an unknown type leaves the
			// current packets untouched.
			var format = PacketLogFormat.Find(open_formats_, type);
			if (format == null)
				return;

			// ファイル名が時系列順になるように降順ソートする（先頭が新しいファイル）
			paths = paths.OrderByDescending(path => path);

			// 開く前にクリアする
			PacketClear();

			// OpenLogTask reads packets_ when it runs, so it loads into the new container made by
			// the PacketClear above. The sort is lazy and is evaluated on that background thread.
			var form = new PacketLoadForm();
			var task = new OpenLogTaskDelegate(OpenLogTask);
			var sync = task.BeginInvoke(paths, format, form, null, null);

			// ShowDialog blocks this thread until the task completes the form. EndInvoke then
			// waits for the task and rethrows any error it raised.
			form.ShowDialog();
			task.EndInvoke(sync);

			// 展望し終わった後にビューもリロードする
			// (大量の出力要求がきて１回描画してしまったりすると、一部しかパケットログが表示されないので
			//  描画のリセットもかねている)
			ContView.Instance.ScreenReload();
		}

		private void OpenLogTask ( IEnumerable<string> paths, PacketLogFormat format, PacketLoadForm form )
		{
			// The dialog is closed even when a file fails; EndInvoke then rethrows the error.
			try
			{
				foreach (var path in paths)
				{
					// Files load one after another into the same container, in the sorted order.
					using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
						format.LoadPackets(fs, packets_, form);
				}
			}
			finally
			{
				form.Complete();
			}
		}


		/// <summary>
		/// ログを保存します
		/// </summary>
		/// <param name="path">保存先のパス</param>
		/// <param name="type">ファイル形式</param>
		public void SaveLog ( string path, PacketLogFormatType type )
		{
			if (path == null)
				return;

			if (path.Length == 0)
				return;

			var format = PacketLogFormat.Find(save_formats_, type);
			if (format == null)
				return;

			// Creates the target folder if needed; an existing folder is left as it is.
			Directory.CreateDirectory(Path.GetDirectoryName(path));

			var form = new PacketSaveForm();
			var task = new SaveLogTaskDelegate(SaveLogTask);
			var sync = task.BeginInvoke(path, format, form, null, null);

			form.ShowDialog();
			task.EndInvoke(sync);
		}

		private void SaveLogTask ( string path, PacketLogFormat format, PacketSaveForm form )
		{
			// FileMode.Create overwrites an existing file. The dialog is closed even when the
			// write fails; EndInvoke then rethrows the error.
			try
			{
				using (var fs = new FileStream(path, FileMode.Create))
					format.SavePackets(fs, packets_, form);
			}
			finally
			{
				form.Complete();
			}
		}
	}
}
