/*
 * Keeps the program's list of gates, each an MdGate with an optional device driver and property,
 * and drives them from the poll loop. Initialize builds the serial, TCP and UDP drivers on the
 * shared device manager and then restores gates from the profile. OnStopReady saves the gates
 * before the manager is disposed. Each OnPoll runs every gate, drops disposed gates, raises queued
 * update events and passes packets read by the device manager on to ContPacket and ContGateLink.
 * Created is raised at once on creation, while destruction and updates are reported later from
 * OnPoll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Application.Controllers
{
	/// <summary>
	/// GATE 用コントローラです
	/// </summary>
	internal sealed class ContGate : SDK.General.Singleton<ContGate>, Interface.IController
	{
		//--------------------------------------------------------------------------
		// 定数
		//--------------------------------------------------------------------------

		private const	string	PATH_ROOT = "gate";
		private const	string	PATH_LIST = "gate/gatelist.xml";
		/// <summary>
		/// Filled with the gate ID string, so each gate's device property goes to its own file,
		/// gate/gatedata/&lt;guid&gt;.xml, under the profile data path.
		/// </summary>
		private const	string	PATH_DATA = "gate/gatedata/{0:G}.xml";	// フォーマット指定子：GateID

		/// <summary>
		/// Number of numbered candidates NewAlias tries, suffixes 000 through 999.
		/// </summary>
		private const	int		ALIAS_SCAN_MAX = 1000;


		//--------------------------------------------------------------------------
		// デリゲート・イベント
		//--------------------------------------------------------------------------

		public delegate	void	CreatedEventHandler ( Modules.MdGate gate );
		public delegate	void	DestroyedEventHandler ( Modules.MdGate gate );
		/// <summary>
		/// The events below start with an empty handler, so they can be raised without a null check
		/// even when nobody has subscribed.
		/// </summary>
		public delegate	void	UpdatedEventHandler ( Modules.MdGate gate );

		/// <summary>
		/// ゲートが作成された際に発生します
		/// </summary>
	    public event CreatedEventHandler	Created = ( Modules.MdGate gate ) => {};

		/// <summary>
		/// ゲートが破棄された際に発生します
		/// </summary>
	    public event DestroyedEventHandler	Destroyed = ( Modules.MdGate gate ) => {};

		/// <summary>
		/// ゲートが更新された際に発生します
		/// </summary>
	    public event UpdatedEventHandler	Updated = ( Modules.MdGate gate ) => {};


		//--------------------------------------------------------------------------
		// IControllerの実装
		//--------------------------------------------------------------------------
		public void Initialize ()
		{
			// The driver instances are not kept here; each is only handed the device manager. All
			// four exist before Load looks up saved gates' drivers through that same manager.
			new Devices.SerialPort.Driver(DeviceManager);
			new Devices.TcpServer.Driver(DeviceManager);
			new Devices.TcpClient.Driver(DeviceManager);
			new Devices.Udp.Driver(DeviceManager);

			Load();
		}

		public void Dispose ()
		{
			if (devm_ != null)
			{
				devm_.Dispose();
				// Clearing the field makes a second Dispose a no-op.
				devm_ = null;
			}
		}

		public void OnStart ()
		{
			
		}

		public void OnStopReady ()
		{
			// Gates are written while their drivers and properties are still intact, before the
			// manager is disposed.
			Save();

			devm_.Dispose();
		}

		public void OnStopComplete ()
		{
			
		}

		public void OnPoll ()
		{
			// Each gate runs first, so a gate that disposes itself during Exec is dropped by
			// DestroyProc in the same poll.
			gates_.ForEach(gate => gate.Exec());

			DestroyProc();

			// Update requests queued by UpdateGate since the last poll are raised here in enqueue
			// order; a gate queued twice gets two events.
			while (gates_update_.Count > 0)
				Updated(gates_update_.Dequeue());

			// A null result means there is nothing to deliver. Otherwise the same batch goes first
			// to ContPacket, which stores and displays it, and then to ContGateLink.
			var packets = devm_.GetPackets();
			if (packets != null)
			{
				ContPacket.Instance.Parse(packets);
				ContGateLink.Instance.PacketTransfer(packets);
			}
		}

		public bool StopState
		{
			get { return true; }
		}


		//--------------------------------------------------------------------------
		// プロパティ
		//--------------------------------------------------------------------------

		/// <summary>
		/// デバイスマネージャの取得
		/// </summary>
		public DDK.DeviceManager DeviceManager
		{
			get { return devm_; }
		}

		/// <summary>
		/// ゲートの参照
		/// </summary>
		public IEnumerable<Modules.MdGate> Gates
		{
			get { return gates_; }
		}


		//--------------------------------------------------------------------------
		// 公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 登録してあるゲートの別称を取得します
		/// </summary>
		public IEnumerable<string> GetAliases ()
		{
			// The SortedSet drops duplicate aliases and sorts them, so two gates both named X give
			// one X; ToArray takes a snapshot of the result.
			return
				new SortedSet<string>(
					from	gate in SDK.General.Singleton<ContGate>.Instance.Gates
					select	gate.Alias
				).ToArray();
		}

		/// <summary>
		/// 未使用の別称を取得します（必要に応じて末尾に3桁の識別番号がつけられる）
		/// </summary>
		/// <returns>別称の文字列</returns>
		public string NewAlias ()
		{
			string alias = "";
			
			// The suffix is always appended, starting at 000, and the first unused candidate wins:
			// with DefaultAlias X and gates X000 and X001 present, i=2 gives X002.
			for (int i = 0; i < ALIAS_SCAN_MAX; i++)
			{
				alias = string.Format("{0:G}{1:D3}", SDK.General.Singleton<ContProfile>.Instance.AppOption.DefaultAlias, i);

				var list = gates_.Where(gate => gate.Alias == alias);
				if (list.Count() == 0)
					break;
			}

			return alias;
		}

		/// <summary>
		/// ゲートを作成します
		/// </summary>
		/// <param name="config">初期化設定</param>

		public Modules.MdGate CreateGate ( Interface.DtGateConfig config )
		{
			return CreateGate(config.Alias, config.DeviceDriver, config.DeviceProperty);
		}

		/// <summary>
		/// ゲートを作成します
		/// </summary>
		/// <param name="alias">ゲートの別称</param>
		/// <param name="devd">デバイスドライバ</param>
		/// <param name="devp">デバイスプロパティ</param>
		public Modules.MdGate CreateGate ( string alias, DDK.DeviceDriver devd, DDK.DeviceProperty devp )
		{
			// A new random GUID gives each fresh gate its own ID; LoadGate passes the saved ID
			// through the overload below instead.
			return CreateGate(System.Guid.NewGuid(), alias, devd, devp);
		}

		/// <summary>
		/// ゲートを作成します
		/// </summary>
		/// <param name="alias">ゲートの別称</param>
		/// <param name="devd">デバイスドライバ</param>
		/// <param name="devp">デバイスプロパティ</param>
		/// <param name="id">ID</param>
		public Modules.MdGate CreateGate ( Guid id, string alias, DDK.DeviceDriver devd, DDK.DeviceProperty devp )
		{
			// Guid.Empty is rejected with null, so no gate in the list ever has an empty ID.
			if (id == Guid.Empty)
				return null;

			var gate = new Modules.MdGate(id);
			// A null alias keeps whatever alias the MdGate constructor set. The device is selected
			// only when both driver and property are given.
			if (alias != null)
				gate.Alias = alias;

			if (devd != null && devp != null)
				gate.SelectDevice(devd, devp);

			// Created fires after the gate is added, so handlers already see it in Gates and
			// FindGate.
			gates_.Add(gate);
			Created(gate);

			return gate;
		}

		/// <summary>
		/// 現在存在している全てのゲートを破棄します
		/// </summary>
		public void DestroyAllGate ()
		{
			// This only marks the gates disposed; they leave the list and raise Destroyed on the
			// next OnPoll, through DestroyProc.
			gates_.ForEach(gate => gate.Dispose());
		}


		//--------------------------------------------------------------------------
		// 非公開メソッド
		//--------------------------------------------------------------------------


		/// <summary>
		/// 破棄要求がされたゲートの処理をします
		/// </summary>
		private void DestroyProc ()
		{
			// The disposed gates are collected before they are removed, so Destroyed is raised
			// after they are gone from gates_ and a handler that enumerates Gates no longer sees
			// them.
			var destroyed = gates_.FindAll(gate => gate.IsDisposed);

			gates_.RemoveAll(gate => gate.IsDisposed);

			destroyed.ForEach(gate => Destroyed(gate));
		}
		
		/// <summary>
		/// ゲートの更新要求を発行します。
		/// </summary>
		/// <param name="gate">対象ゲート。</param>
		public void UpdateGate ( Modules.MdGate gate )
		{
			if (gate == null)
				return;

			// Deferred: Updated is raised for this gate on the next OnPoll, not here.
			gates_update_.Enqueue(gate);
		}

		/// <summary>
		/// 指定したIDのゲートを検索して返します
		/// </summary>
		/// <param name="id">ゲートのID</param>
		/// <returns>見つかった場合はゲートのインスタンス, 見つからない場合はnull</returns>
		public Modules.MdGate FindGate ( Guid id )
		{
			// Returns the first gate with this ID, or null.
			return gates_.Find(gate => gate.ID == id);
		}

		/// <summary>
		/// 指定した別称のゲートを検索して返します
		/// </summary>
		/// <param name="alias">別称</param>
		/// <returns>同じ別称のゲートリスト</returns>
		public IEnumerable<Modules.MdGate> FindGate ( string alias )
		{
			// Lazy query: it is evaluated when enumerated, against the list as it is at that time,
			// and several gates may share one alias.
			return gates_.Where(gate => gate.Alias == alias);
		}


		/// <summary>
		/// 現在のゲートの状態を保存します。
		/// </summary>
		public void Save ()
		{
			try
			{
				// The whole gate folder is deleted first, so data files of gates no longer in the
				// list do not survive. Any failure, such as the folder not existing yet, is
				// ignored.
				Directory.Delete(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(PATH_ROOT), true);
			}
			catch (Exception)
			{
			}

			var infos = new List<Database.DbGateInfo>();
			foreach (var gate in gates_)
			{
				var info	= new Database.DbGateInfo();
				info.GateID		= gate.ID;
				info.Alias		= gate.Alias;
				info.ConnectReq	= gate.ConnectReq;
				// A gate without a driver is saved with Guid.Empty as its device ID.
				info.DeviceID	= (gate.DeviceDriver != null)? gate.DeviceDriver.ID: Guid.Empty;

				infos.Add(info);
				// Each gate's property file is written inside the loop; the list file is written
				// last.
				SaveGateProperty(gate);
			}

			SaveList(infos.ToArray());
		}

		/// <summary>
		/// ゲートのリストを保存します
		/// </summary>
		/// <param name="infos">ゲート情報配列</param>
		private void SaveList ( Database.DbGateInfo[] infos )
		{
			SDK.General.Serializer.Save(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(PATH_LIST), infos);
		}

		/// <summary>
		/// デバイスプロパティを保存します
		/// </summary>
		/// <param name="gate">対象ゲート</param>
		private void SaveGateProperty ( Modules.MdGate gate )
		{
			// Gates that lack a driver or property get no data file here.
			if (gate == null)
				return;

			if (gate.DeviceDriver == null)
				return;

			if (gate.DeviceProperty == null)
				return;

			SDK.General.Serializer.Save(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(string.Format(PATH_DATA, gate.ID.ToString())), gate.DeviceProperty);
		}


		/// <summary>
		/// 現在のゲートの状態を読み込みます。
		/// </summary>
		public void Load ()
		{
			// If the list file does not deserialize to a DbGateInfo array, no gates are restored.
			var infos = SDK.General.Serializer.Load(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(PATH_LIST), typeof(Database.DbGateInfo[])) as Database.DbGateInfo[];
			if (infos == null)
				return;

			foreach (var info in infos)
				LoadGate(info);
		}

		/// <summary>
		/// ゲート情報からゲートを読み込み生成します
		/// </summary>
		/// <param name="info">ゲート情報</param>
		private void LoadGate ( Database.DbGateInfo info )
		{
			if (info == null)
				return;

			// A gate is restored only when its driver is found by the saved ID and its property
			// file loads as that driver's property type; otherwise the entry is skipped without
			// notice.
			var driver = DeviceManager.LoadDriver(info.DeviceID);
			if (driver == null)
				return;

			var property = SDK.General.Serializer.Load(SDK.General.Singleton<ContBoot>.Instance.ProfileDataPath(string.Format(PATH_DATA, info.GateID.ToString())), driver.PropertyType) as DDK.DeviceProperty;
			if (property == null)
				return;

			// The saved ID is reused, so the gate keeps its identity and its property file name
			// across runs.
			var gate = CreateGate(info.GateID, info.Alias, driver, property);
			if (gate == null)
				return;

			// ConnectReq is set after CreateGate has raised Created, so Created handlers see the
			// new gate's default value, not the saved one.
			gate.ConnectReq	= info.ConnectReq;
		}


		//--------------------------------------------------------------------------
		// フィールド
		//--------------------------------------------------------------------------

		private	DDK.DeviceManager		devm_ = new DDK.DeviceManager();

		/// <summary>
		/// Gates in creation order; disposed gates stay in the list until DestroyProc removes them.
		/// </summary>
		private	List<Modules.MdGate>	gates_ = new List<Modules.MdGate>();
		
		/// <summary>
		/// ゲート更新要求キュー
		/// </summary>
		private	Queue<Modules.MdGate>	gates_update_ = new Queue<Modules.MdGate>();
	}
}
