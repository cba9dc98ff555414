/*
 * Manages the view shown in the main window and what is drawn in it. It creates the view drivers,
 * loads their properties at start and saves them at stop, each in its own file under the profile
 * folder. SelectView creates the chosen driver's control and fills it with recent packets.
 * DrawPacket passes new packets through the draw filter into that control. SetDrawFilter replaces
 * the filter, keeps a most-recent-first list of expressions and redraws the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SDK.Packets;
using VDK;

namespace Application.Controllers
{
	/// <summary>
	/// ビューコントローラです
	/// </summary>
	internal sealed class ContView : SDK.General.Singleton<ContView>, Interface.IController
	{
		//--------------------------------------------------------------------------
		// 定数
		//--------------------------------------------------------------------------

		private const	string	PATH_DATA = "view/{0:G}.xml";	// フォーマット指定子：ViewID

		/// <summary>
		/// Upper bound on the stored recent filter expressions; older ones beyond it are dropped.
		/// </summary>
		private const	int		RECENT_FILTER_MAX = 100;


		//--------------------------------------------------------------------------
		// 非公開フィールド
		//--------------------------------------------------------------------------

		private	ViewManager		viewm_ = new ViewManager();

		/// <summary>
		/// 表示中のビュー
		/// </summary>
		private	ViewControl		viewc_;

		/// <summary>
		/// 描画フィルタ (null はフィルタなし)
		/// </summary>
		private	PacketFilter	filter_;

		/// <summary>
		/// 最近使ったフィルタ式 (新しい順)
		/// </summary>
		private	List<string>	recent_filters_ = new List<string>();


		//--------------------------------------------------------------------------
		// IControllerの実装
		//--------------------------------------------------------------------------
		public void Initialize ()
		{
			// The drivers are constructed with viewm_ before Load runs, because Load reads a
			// property file for each entry in viewm_.Drivers.
			new Views.Sequential.Driver(viewm_);
			new Views.Packet.Driver(viewm_);

			Load();
		}

		public void Dispose ()
		{
			viewm_.Dispose();
		}

		public void OnStart ()
		{
		}

		public void OnStopReady ()
		{
			// Properties and recent filters are written while the profile can still take them.
			Save();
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
		// プロパティ
		//--------------------------------------------------------------------------

		/// <summary>
		/// ビューマネージャ
		/// </summary>
		public ViewManager ViewManager
		{
			get { return viewm_; }
		}


		//--------------------------------------------------------------------------
		// 公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 指定したビューを表示します
		/// </summary>
		/// <param name="id">ビュードライバのID</param>
		public void SelectView ( Guid id )
		{
			var driver = viewm_.LoadDriver(id);
			// An unknown id or a driver that yields no control leaves the current view and the
			// saved selection unchanged.
			if (driver == null)
				return;

			var viewc = driver.NewControl();
			if (viewc == null)
				return;

			viewc_ = viewc;
			ContChrome.Instance.SelectView(viewc);
			ContProfile.Instance.AppState.SelectView = id;

			// The new control starts empty, so it is filled from the packets ContPacket holds.
			ScreenReload();
		}

		/// <summary>
		/// 描画フィルタを通ったパケットを表示中のビューに描画します
		/// </summary>
		public void DrawPacket ( PacketObject packet )
		{
			if (viewc_ == null || packet == null)
				return;

			// A packet the filter rejects is not drawn, but ContPacket still holds it for later
			// reloads.
			if (filter_ != null && !filter_.Filtering(packet))
				return;

			viewc_.OnPacketInput(new PacketObject[] { packet });
		}

		/// <summary>
		/// 画面をクリアします
		/// </summary>
		public void ScreenClear ()
		{
			if (viewc_ != null)
				viewc_.OnScreenClear();
		}

		/// <summary>
		/// 画面をクリアし、保持しているパケットから描画し直します
		/// </summary>
		public void ScreenReload ()
		{
			if (viewc_ == null)
				return;

			viewc_.OnScreenClear();
			// The view's PacketCapacitySize and the current filter are passed to ContPacket, so a
			// reload asks for only as many packets as the view holds.
			viewc_.OnPacketInput(ContPacket.Instance.GetRecentPackets(viewc_.PacketCapacitySize, filter_));
		}

		/// <summary>
		/// 描画フィルタを設定します (空の式はフィルタなし)
		/// </summary>
		/// <param name="exp">フィルタ式</param>
		public void SetDrawFilter ( string exp )
		{
			// A null or blank expression clears the filter and leaves the recent list unchanged.
			if (exp == null || exp.Trim().Length == 0)
			{
				filter_ = null;
			}
			else
			{
				// An expression that does not parse leaves the current filter in place.
				var filter = ContPacket.Instance.CreateFilter(exp);
				if (filter == null)
					return;

				filter_ = filter;

				// Removing before inserting keeps each expression once. For example, [b, a] with a
				// set becomes [a, b]. At 101 entries, the last one is removed.
				recent_filters_.Remove(exp);
				recent_filters_.Insert(0, exp);
				if (recent_filters_.Count > RECENT_FILTER_MAX)
					recent_filters_.RemoveRange(RECENT_FILTER_MAX, recent_filters_.Count - RECENT_FILTER_MAX);
			}

			ScreenReload();
		}

		/// <summary>
		/// 最近使ったフィルタ式を新しい順に取得します
		/// </summary>
		/// <param name="num">最大数</param>
		public IEnumerable<string> GetRecentFilters ( int num )
		{
			// A negative count is treated as zero and gives an empty result.
			return recent_filters_.Take(Math.Max(num, 0)).ToArray();
		}


		//--------------------------------------------------------------------------
		// 非公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 各ビューの特性と最近使ったフィルタ式を保存します
		/// </summary>
		private void Save ()
		{
			foreach (var driver in viewm_.Drivers)
				SDK.General.Serializer.Save(ContBoot.Instance.ProfileDataPath(string.Format(PATH_DATA, driver.ID.ToString())), driver.ViewProperty);

			ContProfile.Instance.AppState.RecentFilters = recent_filters_.ToArray();
		}

		/// <summary>
		/// 各ビューの特性と最近使ったフィルタ式を読み込みます
		/// </summary>
		private void Load ()
		{
			foreach (var driver in viewm_.Drivers)
			{
				// A missing or unreadable file gives null, and the driver keeps its defaults.
				var viewp = SDK.General.Serializer.Load(ContBoot.Instance.ProfileDataPath(string.Format(PATH_DATA, driver.ID.ToString())), driver.PropertyType) as ViewProperty;
				if (viewp != null)
					driver.ViewProperty = viewp;
			}

			var filters = ContProfile.Instance.AppState.RecentFilters;
			if (filters != null)
				recent_filters_ = filters.Where(filter => filter != null).ToList();
		}
	}
}
