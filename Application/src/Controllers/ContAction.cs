/*
 * Maps key combinations and action types to operations on the other controllers. Exec(Keys) finds
 * the action bound to a key in keys_ and passes it to Exec(ActionType). That method dispatches
 * through a switch to file handling, screen and packet clearing, gate connection toggles, state
 * flags, dialogs or shutdown. Only FileOpen and FileSave have keys here, so every other action
 * runs only through a direct Exec(ActionType) call.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Application.Interface;

namespace Application.Controllers
{
	/// <summary>
	/// アクションコントローラです
	/// </summary>
	internal sealed class ContAction : SDK.General.Singleton<ContAction>
	{
		//--------------------------------------------------------------------------
		// 非公開フィールド
		//--------------------------------------------------------------------------

		/// <summary>
		/// アクションに割り当てたキー (MainForm のショートカットと同じもの)
		/// </summary>
		private Dictionary<ActionType, Keys>	keys_ = new Dictionary<ActionType, Keys>()
		{
			{ ActionType.FileOpen, Keys.Control | Keys.O },
			{ ActionType.FileSave, Keys.Control | Keys.S },
		};


		//--------------------------------------------------------------------------
		// 公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// アクションに割り当てたキーを取得します (割り当てがなければ Keys.None)
		/// </summary>
		public Keys GetKeysFromAction ( ActionType type )
		{
			Keys keys;
			// An action with no entry, such as ScreenClear, gives Keys.None rather than an
			// exception.
			return keys_.TryGetValue(type, out keys)? keys: Keys.None;
		}

		/// <summary>
		/// キーに割り当てたアクションを実行します
		/// </summary>
		public void Exec ( Keys keys )
		{
			// Keys.None means no key was pressed, so the loop is skipped for it.
			if (keys == Keys.None)
				return;

			// The first entry whose keys match is used. For example, Control|S finds FileSave and
			// runs only that action.
			foreach (var item in keys_)
			{
				if (item.Value == keys)
				{
					Exec(item.Key);
					return;
				}
			}
		}

		/// <summary>
		/// アクションを実行します
		/// </summary>
		public void Exec ( ActionType type )
		{
			// Action types without a case here do nothing.
			switch (type)
			{
				case ActionType.FileOpen:					ContChrome.Instance.FileOpen();				break;
				case ActionType.FileSave:					ContChrome.Instance.FileSave();				break;
				case ActionType.FileSaveAs:					ContChrome.Instance.FileSaveAs();			break;
				case ActionType.ScreenClear:				ContView.Instance.ScreenClear();			break;
				case ActionType.PacketClear:				PacketClear();								break;
				case ActionType.Toggle_Gate01_OpenState:	ToggleConnect(ContChrome.Instance.Gate01);	break;
				case ActionType.Toggle_Gate02_OpenState:	ToggleConnect(ContChrome.Instance.Gate02);	break;
				case ActionType.Toggle_Gate03_OpenState:	ToggleConnect(ContChrome.Instance.Gate03);	break;
				case ActionType.Toggle_Gate04_OpenState:	ToggleConnect(ContChrome.Instance.Gate04);	break;
				case ActionType.Toggle_Gate05_OpenState:	ToggleConnect(ContChrome.Instance.Gate05);	break;
				case ActionType.Toggle_AutoLogState:
					// ContAutoLog follows the state on its next poll.
					ContProfile.Instance.AppState.AutoLogState = !ContProfile.Instance.AppState.AutoLogState;
					break;
				case ActionType.Toggle_AutoScrollState:
					// Only the flag changes here; nothing in this method redraws the view.
					ContProfile.Instance.AppState.AutoScrollState = !ContProfile.Instance.AppState.AutoScrollState;
					break;
				case ActionType.Show_ScriptOpenDialog:		ContChrome.Instance.ScriptOpen();			break;
				case ActionType.Show_RelaySettingDialog:	ContChrome.Instance.OpenLinkEditor();		break;
				case ActionType.Show_OptionSettingDialog:	ContChrome.Instance.OpenOptionForm();		break;
				case ActionType.Show_VersionDialog:			ContChrome.Instance.OpenAboutForm();		break;
				case ActionType.Shutdown:					Program.Shutdown();							break;
			}
		}


		//--------------------------------------------------------------------------
		// 非公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 保持しているパケットと画面をクリアします
		/// </summary>
		private void PacketClear ()
		{
			// The held packets are cleared before the screen, so nothing is left for a later
			// reload to redraw.
			ContPacket.Instance.PacketClear();
			ContView.Instance.ScreenClear();
		}

		/// <summary>
		/// ゲートの接続要求を反転します
		/// </summary>
		private void ToggleConnect ( Modules.MdGate gate )
		{
			// A null gate is ignored, so a toggle for a gate that does not exist does nothing.
			if (gate == null)
				return;

			gate.ConnectReq = !gate.ConnectReq;
		}
	}
}
