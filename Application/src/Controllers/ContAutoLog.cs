/*
 * Saves received packets to log files while the auto-log state is on. Each poll calls StateUpdate,
 * which picks the save pattern that matches the profile's mode, or null when logging is off. On
 * any change it stops the old pattern and saves what it gathered. While a pattern is active,
 * AddPacket buffers packets and passes each one to the pattern. Save swaps out the buffer and
 * writes it with the format chosen in the options. OnStopReady stops the pattern and flushes the
 * buffer one last time.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SDK.Packets;
using Application.PacketAutoSavePatterns;
using Application.PacketLogFormats;

namespace Application.Controllers
{
	/// <summary>
	/// 自動ログコントローラです
	/// </summary>
	internal sealed class ContAutoLog : SDK.General.Singleton<ContAutoLog>, Interface.IController
	{
		//--------------------------------------------------------------------------
		// 非公開フィールド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 自動保存パターンリスト
		/// </summary>
		private	List<PacketAutoSavePattern>	patterns_ = new List<PacketAutoSavePattern>();

		/// <summary>
		/// 保存可能なパケットログフォーマットリスト
		/// </summary>
		private	List<PacketLogFormat>		formats_ = new List<PacketLogFormat>();

		/// <summary>
		/// 実行中の自動保存パターン (停止中は null)
		/// </summary>
		private	PacketAutoSavePattern		active_;

		/// <summary>
		/// 前回の保存以降のパケット
		/// </summary>
		private	PacketContainer				packets_ = new PacketContainer();


		//--------------------------------------------------------------------------
		// IControllerの実装
		//--------------------------------------------------------------------------
		public void Initialize ()
		{
			// PacketAutoSavePattern.Find picks among these by the AutoLogSaveMode option, so a
			// mode with no pattern here gives null and logging stays stopped.
			patterns_.Add(new PASPtnTimeSpan_10min());
			patterns_.Add(new PASPtnTimeSpan_60min());

			formats_.Add(new PLFmtOriginal());
			formats_.Add(new PLFmtBinary());
			formats_.Add(new PLFmtCsv());
		}

		public void Dispose ()
		{
		}

		public void OnStart ()
		{
			StateUpdate();
		}

		public void OnStopReady ()
		{
			// The packets since the last save are written before the program ends.
			if (active_ != null)
			{
				// active_ is cleared before Save, so AddPacket calls made during the final write
				// are not buffered.
				active_.AutoSaveStop();
				active_ = null;
				Save();
			}
		}

		public void OnStopComplete ()
		{
		}

		public void OnPoll ()
		{
			StateUpdate();
		}

		public bool StopState
		{
			// This controller returns true unconditionally.
			get { return true; }
		}


		//--------------------------------------------------------------------------
		// 公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 自動ログ中であれば、次の保存に含めるパケットを追加します
		/// </summary>
		public void AddPacket ( PacketObject packet )
		{
			// Packets that arrive while no pattern is active are not kept.
			if (active_ == null)
				return;

			// The lock matters because Save swaps packets_ for a new container under the same
			// lock.
			lock (packets_)
				packets_.Add(packet);

			active_.Parse(packet);
		}

		/// <summary>
		/// 前回の保存以降のパケットを、設定したフォルダに設定した名前と形式で保存します
		/// </summary>
		public void Save ()
		{
			PacketContainer packets;
			lock (packets_)
			{
				// The buffer is swapped rather than copied. Packets added while the file is
				// written go into the new container and belong to the next save.
				packets = packets_;
				packets_ = new PacketContainer();
			}

			// With nothing gathered, no file is created.
			if (packets.Count == 0)
				return;

			var option = ContProfile.Instance.AppOption;
			var format = PacketLogFormat.Find(formats_, option.AutoLogSaveFormat);
			// With no matching format, the swapped-out packets are dropped and no file is written.
			if (format == null)
				return;

			var dir = Path.Combine(System.Windows.Forms.Application.StartupPath, option.AutoLogSaveDir);
			// The file name is the option's name, then the time as yyyyMMdd_HHmmss, then the
			// extension. For example, name "log_" with the Binary format gives log_ followed by
			// the time digits and ".bin".
			var path = Path.Combine(dir, string.Format("{0:G}{1:yyyyMMdd_HHmmss}.{2:G}", option.AutoLogSaveName, DateTime.Now, FormatExtension(option.AutoLogSaveFormat)));

			Directory.CreateDirectory(dir);
			// FileMode.Create replaces a file of the same name, such as one from a save within the
			// same second.
			using (var fs = new FileStream(path, FileMode.Create))
				format.SavePackets(fs, packets, null);
		}


		//--------------------------------------------------------------------------
		// 非公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 自動ログの状態と保存間隔の設定に合わせて、自動保存パターンを切り替えます
		/// </summary>
		private void StateUpdate ()
		{
			var pattern = (ContProfile.Instance.AppState.AutoLogState)
				? PacketAutoSavePattern.Find(patterns_, ContProfile.Instance.AppOption.AutoLogSaveMode)
				: null;

			// The same pattern as before, including null for both, means nothing changes and
			// nothing is saved.
			if (pattern == active_)
				return;

			// Stopping, or changing the interval, saves what the old pattern had gathered.
			if (active_ != null)
			{
				active_.AutoSaveStop();
				Save();
			}

			active_ = pattern;

			// A null pattern, meaning logging is off or the mode is unknown, leaves auto-save
			// stopped.
			if (active_ != null)
				active_.AutoSaveStart();
		}

		/// <summary>
		/// ファイル形式の拡張子
		/// </summary>
		private static string FormatExtension ( PacketLogFormatType type )
		{
			switch (type)
			{
				case PacketLogFormatType.Binary:	return "bin";
				case PacketLogFormatType.Csv:		return "csv";
				// Every format other than Binary and Csv, including Original, gets "plog".
				default:							return "plog";
			}
		}
	}
}
