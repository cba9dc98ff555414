/*
 * Holds the application's user-facing strings as public string fields with English defaults,
 * grouped by a prefix naming the form, menu, option page, view or device they label. The controls
 * in this document read fields of these names through ContLocale.Instance.Language, for example
 * the gate tooltips, the remove confirmation and the option page labels. Because every value is a
 * field initializer, each new instance starts with these English texts.
 */
using System;

namespace Application.Database
{
    sealed class DbLanguage
    {
        public string MainForm_Title_ScriptRunning = "[Script Running]";
        public string ToolBar_Filter = "Filter";

        public string CommView_Target = "Target";
        public string CommView_Command = "Command";
        public string GateEditor_Title = "Gate Edit";
        public string GateEditor_AliasText = "Alias";
        public string GateEditor_DeviceType = "Device - Type";
        public string GateEditor_DeviceProperty = "Device - Property";

        public string LinkEditor_Title = "Gate Link Edit";
        public string LinkEditor_Column_Src = "Source";
        public string LinkEditor_Column_Dst = "Destination";

        public string AboutForm_Title = "About";
        public string AboutForm_Tab_App = "Application";

        public string PLogSave_Title = "Packet Save";
        public string PLogSave_Seq_Start = "Initialize";
        public string PLogSave_Seq_Saving = "Now Saving";

        public string PLogLoad_Title = "Packet Load";
        public string PLogLoad_Seq_Start = "Initialize";
        public string PLogLoad_Seq_Saving = "Now Loading";

        public string SelFmtForm_Title = "File Format Select";
        public string SelFmtForm_Header_Name = "Name";
        public string SelFmtForm_Header_Details = "Details";


        /// <summary>
        /// Shared button captions; OptPage_General puts Btn_Create on both of its language file
        /// buttons.
        /// </summary>
        public string Btn_Ok = "OK";
        public string Btn_Cancel = "Cancel";
        public string Btn_Create = "Create";

        /// <summary>
        /// In Windows Forms menu text the letter after &amp; becomes the item's keyboard access
        /// key, so File(&amp;F) opens with Alt+F.
        /// </summary>
        public string Menu_File = "File(&F)";
        public string Menu_File_Open = "Open(&O)";
        public string Menu_File_Save = "Save(&S)";
        public string Menu_File_SaveAs = "SaveAs(&A)";
        public string Menu_File_AutoLog = "Auto Log(&L)";
        public string Menu_File_Exit = "Quit(&X)";

        public string Menu_Edit = "Edit(&E)";
        public string Menu_Edit_ScreenClear = "Screen Clear(&S)";
        public string Menu_Edit_BufferClear = "Buffer Clear(&B)";

        public string Menu_View = "View(&V)";
        public string Menu_View_AutoScroll = "Auto Scroll(&S)";

        public string Menu_Tool = "Tool(&T)";
        public string Menu_Tool_Script = "Script(&S)";
        public string Menu_Tool_RelaySetting = "Relay Setting(&R)";
        public string Menu_Tool_Option = "Option(&O)";
        public string Menu_Help = "Help(&H)";
        public string Menu_Help_Version = "About(&A)";

        public string OptForm_Title = "Option";
        public string OptCategory_General = "General";
        public string OptCategory_AutoLog = "Auto Log";

        /// <summary>
        /// Labels for the group boxes and the two file rows of the language section on
        /// OptPage_General.
        /// </summary>
        public string OptPage_Lang_Config = "Language Config";
        public string OptPage_Lang_Data = "Language";
        public string OptPage_Lang_GenTemplete = "Create Language File(Templete)";
        public string OptPage_Lang_GenCurrent = "Create Language File(Current)";
        
        public string OptPage_AutoLog_SaveConfig = "Save Config";
        public string OptPage_AutoLog_SaveMode = "Mode";
        public string OptPage_AutoLog_SaveFormat = "Format";
        public string OptPage_AutoLog_SaveDir = "Directory";
        public string OptPage_AutoLog_SaveName = "File Name Prefix";
        
        /// <summary>
        /// The \n breaks put each mouse hint on its own tooltip line, shown after the gate's driver
        /// and property text.
        /// </summary>
        public string TipText_GateC_Exist = "L-Click: Connect/Disconnect\nR-Click: Edit\nR-Hold: Remove";
        /// <summary>
        /// Used instead of the hint above when the slot holds no gate.
        /// </summary>
        public string TipText_GateC_Empty = "L-Click: Edit";
        public string MsgText_RunTimeLimit = "For sample version, this software can only be used one time.";
        public string MsgText_Confirm_Restart = "Application Restart OK?";
        /// <summary>
        /// Shown after a blank line below the gate's alias, driver and property text in the remove
        /// dialog.
        /// </summary>
        public string MsgText_Confirm_GateRemove = "Remove OK?";

        /// <summary>
        /// Display names for the file formats offered for packet logs and scripts.
        /// </summary>
        public string FFmt_PLog_Original = "Original Packet Log";
        public string FFmt_PLog_Binary = "Binary Data";
        public string FFmt_PLog_Csv = "CSV Format";
        public string FFmt_Script_Ruby = "Ruby Script";

        public string PASMode_TimeSpan_10min = "10 Minutes";
        public string PASMode_TimeSpan_60min = "60 Minutes";

        public string View_Sequential = "Sequential";
        public string View_Packet = "Packet";

        public string SequentialV_ViewMode = "View Mode";
        public string SequentialV_ViewMode_Binary = "BIN";
        public string SequentialV_ViewMode_Ascii = "ASC";
        public string SequentialV_LFCode = "LF Code";

        public string PacketV_Header_No = "No.";
        public string PacketV_Header_Alias = "Alias";
        public string PacketV_Header_Time = "Time";
        public string PacketV_Header_Src = "Source";
        public string PacketV_Header_Dst = "Destination";
        public string PacketV_Header_Data_Len = "Length";
        public string PacketV_Header_Data_Main = "Data(Main)";
        public string PacketV_Header_Data_Sub = "Data(Sub)";

        public string PacketV_CMenu_Copy_GateID = "Gate ID";
        public string PacketV_CMenu_Copy_Alias = "Alias";
        public string PacketV_CMenu_Copy_Time = "Time";
        public string PacketV_CMenu_Copy_Src = "Source";
        public string PacketV_CMenu_Copy_Dst = "Destination";
        public string PacketV_CMenu_Copy_Data_Len = "Length";
        public string PacketV_CMenu_Copy_Data_Utf8 = "Data (UTF-8)";
        public string PacketV_CMenu_Copy_Data_HexText = "Data (HexText)";

        public string PacketV_DMCode = "Delimitter Code";

        /// <summary>
        /// Device_VirtualPort is what the virtual port Driver returns from ToString.
        /// </summary>
        public string Device_SerialPort = "Serial Port";

        public string Device_VirtualPort = "Virtual Port";

        public string Device_TcpServer = "TCP/IP Server";

        public string Device_TcpClient = "TCP/IP Client";

        public string Device_Udp = "UDP";
    }
}
