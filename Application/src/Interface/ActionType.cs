/*
 * Enumerates the user actions: file operations, clearing, toggling the five gates and the auto
 * states, opening dialogs, and shutdown.
 */
namespace Application.Interface
{
	internal enum ActionType
	{
		None,
		FileOpen,
		FileSave,
		FileSaveAs,
		ScreenClear,
		PacketClear,
		Toggle_Gate01_OpenState,
		Toggle_Gate02_OpenState,
		Toggle_Gate03_OpenState,
		Toggle_Gate04_OpenState,
		Toggle_Gate05_OpenState,
		Toggle_AutoLogState,
		Toggle_AutoScrollState,
		Show_ScriptOpenDialog,
		Show_RelaySettingDialog,
		Show_OptionSettingDialog,
		Show_VersionDialog,
		Shutdown,
	}
}
