/*
 * Acts as the application's UI hub. Initialize fills four file-format lists and creates and shows
 * the main form; until then the format lists are empty and form_main_ is null, and the gate
 * properties, UpdateMainForm and SelectView return null or do nothing. The dialog helpers open
 * modal forms and copy the edited data back only when the user closes them with OK. The file
 * commands choose a format by matching the path against the list for that action through
 * FindFromPath, then hand the path to that format's Open or Save. The directories remembered in
 * the profile's AppState are where the file dialogs start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SDK.General;
using Util = SDK.General;
using IL = Application.Interface;
using DDK;
using Forms = System.Windows.Forms;
using FFF = Application.FileFormats;

namespace Application.Controllers
{
  /*
  * クローム制御
  */
  sealed internal class ContChrome : Singleton<ContChrome>, IDisposable
  {
    /// <summary>
    /// Each list holds the formats offered for one action, in the order Initialize adds them; that
    /// order is what FindFromPath, GetFileDialogFilter and the format picker receive.
    /// </summary>
    private List<FFF.FileFormat> fformats_dragdrop_ = new List<FFF.FileFormat>();
    private List<FFF.FileFormat> fformats_fileopen_ = new List<FFF.FileFormat>();
    private List<FFF.FileFormat> fformats_filesave_ = new List<FFF.FileFormat>();
    private List<FFF.FileFormat> fformats_script_   = new List<FFF.FileFormat>();

    private Forms.MainForm form_main_;
    /// <summary>
    /// Path of the last successful save; FileSave() reuses it while that file still exists and
    /// otherwise falls back to Save As.
    /// </summary>
    private string last_file_save_path_ = "";


    public void Initialize()
    {
      fformats_dragdrop_.Add(new FFF.FFmtPLogOriginal());
      fformats_dragdrop_.Add(new FFF.FFmtRubyScript());

      fformats_fileopen_.Add(new FFF.FFmtPLogOriginal());
      fformats_fileopen_.Add(new FFF.FFmtRubyScript());

      fformats_filesave_.Add(new FFF.FFmtPLogOriginal());
      fformats_filesave_.Add(new FFF.FFmtPLogBinary());
      fformats_filesave_.Add(new FFF.FFmtPLogCsv());
      fformats_script_.Add(new FFF.FFmtRubyScript());

      form_main_ = new Application.Forms.MainForm();
      form_main_.LoadProfile();
      form_main_.Visible = true;
    }

    /// <summary>
    /// The field is nulled after disposing, so a second Dispose does nothing and the gate
    /// properties return null from then on.
    /// </summary>
    public void Dispose()
    {
      if(form_main_ != null) {
        form_main_.Dispose();
        form_main_ = null;
      }
    }

    /// <summary>
    /// Gate01 to Gate05 pass through to the main form's gates and yield null before Initialize or
    /// after Dispose.
    /// </summary>
    public Modules.MdGate Gate01
    {
      get {
        if(form_main_ == null) { return null; }

        return form_main_.Gate01;
      }
    }

    public Modules.MdGate Gate02
    {
      get {
        if(form_main_ == null) { return null; }

        return form_main_.Gate02;
      }
    }

    public Modules.MdGate Gate03
    {
      get {
        if(form_main_ == null) { return null; }

        return form_main_.Gate03;
      }
    }

    public Modules.MdGate Gate04
    {
      get {
        if(form_main_ == null) { return null; }

        return form_main_.Gate04;
      }
    }

    public Modules.MdGate Gate05
    {
      get {
        if(form_main_ == null) { return null; }

        return form_main_.Gate05;
      }
    }


    public void UpdateMainForm()
    {
      if(form_main_ != null) {
        form_main_.TitleUpdate();
      }
    }

    /// <summary>
    /// The dialog edits a copy of the app options, so cancelling leaves the live options untouched.
    /// If the language changed and the user declines the restart prompt, every edit is discarded,
    /// not only the language.
    /// </summary>
    public void OpenOptionForm()
    {
      var option = new Database.DbAppOption();
      Util.ClassUtil.Copy(option, ContProfile.Instance.AppOption);

      var form = new Application.Forms.OptionForm(option);
      var result = form.ShowDialog();
      form.Dispose();
      if(result != System.Windows.Forms.DialogResult.OK) {
        return;
      }

      bool restart_required = false;

      if(option.Language != ContProfile.Instance.AppOption.Language) {

        if(MessageBox_Confirm(ContLocale.Instance.Language.MsgText_Confirm_Restart)) {
          restart_required = true;
        }
        else {
          return;
        }
      }

      // The assignment comes before Program.Restart, so the new options are already in the profile
      // when the restart is requested.
      ContProfile.Instance.AppOption = option;

      if(restart_required) {
        Program.Restart();
      }
    }

    public void OpenAboutForm()
    {
      var form = new Forms.AboutFormSub();

      form.ShowDialog();
      form.Dispose();
    }

    /// <summary>
    /// With a gate, the dialog edits a config filled from it, and the edits are applied to that
    /// gate only on OK. Without one, a new alias is seeded, and on OK a gate is created through
    /// ContGate with its connect request taken from StartupConnect. On cancel the argument is
    /// returned unchanged, which is null in the create case; a failed creation also returns null.
    /// </summary>
    public Modules.MdGate OpenGateEditor(Modules.MdGate gate = null)
    {
      var dt = new IL.DtGateConfig();

      if(gate != null) {
        dt.Alias = gate.Alias;
        dt.DeviceDriver = gate.DeviceDriver;
        dt.DeviceProperty = gate.DeviceProperty.Clone();
      }
      else {
        dt.Alias = ContGate.Instance.NewAlias();
      }

      var form = new Forms.GateEditForm(dt);
      var result = form.ShowDialog();
      form.Dispose();
      if(result != System.Windows.Forms.DialogResult.OK) {
        return gate;
      }


      if(gate != null) {
        gate.Alias = dt.Alias;
        // SelectDevice detaches the current device first, then attaches a new instance built from
        // the edited driver and property.
        gate.SelectDevice(dt.DeviceDriver, dt.DeviceProperty);
      }
      else {
        gate = ContGate.Instance.CreateGate(dt);
        if(gate != null) {
          gate.ConnectReq = ContProfile.Instance.AppOption.StartupConnect;
        }
      }

      return gate;
    }

    public void OpenLinkEditor()
    {
      var form = new Forms.LinkEditForm(ContGateLink.Instance.LinkInfos);
      var result = form.ShowDialog();
      form.Dispose();
      if(result != System.Windows.Forms.DialogResult.OK) {
        return;
      }

      // LinkInfos is replaced only on OK; on cancel the links stay as they were.
      ContGateLink.Instance.LinkInfos = form.Result;
    }

    /// <summary>
    /// The format is chosen from the first path alone, and all paths go to that one format. If no
    /// format matches, the user picks one from the drag-drop list, and cancelling aborts. A null or
    /// empty sequence does nothing.
    /// </summary>
    public void DragDropOpen(IEnumerable<string> paths)
    {
      if(paths == null) { return; }
      if(paths.Count() == 0) { return; }
      
      var fformat = FFF.FileFormat.FindFromPath(fformats_dragdrop_, paths.First());
      if(fformat == null) {

        //形式が決定できなかった場合はダイアログ表示
        var form = new Forms.SelectFormatForm(fformats_dragdrop_);
        var result = form.ShowDialog();
        form.Dispose();
        if(result != System.Windows.Forms.DialogResult.OK) {
          return;
        }

        fformat = form.Result;
      }

      // Covers a null form.Result after OK.
      if(fformat == null) { return; }

      fformat.Open(paths);
    }

    /// <summary>
    /// Cancelling the dialog, or a path that matches no format, does nothing. The directory is
    /// remembered only after Open returns.
    /// </summary>
    public void FileOpen()
    {
      string path = LoadOpenFilePath(FFF.FileFormat.GetFileDialogFilter(fformats_fileopen_));
      if(path == null) { return; }

      var fformat = FFF.FileFormat.FindFromPath(fformats_fileopen_, path);
      if(fformat == null) { return; }

      fformat.Open(path);

      Util.Singleton<ContProfile>.Instance.AppState.LastFileOpenDirectory = System.IO.Path.GetDirectoryName(path);
    }

    public void FileSaveAs()
    {
      string path = LoadSaveFilePath(FFF.FileFormat.GetFileDialogFilter(fformats_filesave_));
      if(path == null) { return; }

      FileSave(path);
    }

    /// <summary>
    /// If the remembered file was deleted or nothing was saved yet, this asks for a new path
    /// instead.
    /// </summary>
    public void FileSave()
    {
      if(last_file_save_path_ != null
      && System.IO.File.Exists(last_file_save_path_))
      {
        FileSave(last_file_save_path_);
        return;
      }

      this.FileSaveAs();
    }

    /// <summary>
    /// A path that matches no save format is dropped silently. The directory and last path are
    /// updated only after Save returns, so a thrown exception leaves both unchanged.
    /// </summary>
    private void FileSave(string path)
    {
      if(path == null) { return; }
      if(path.Length == 0) { return; }

      var fformat = FFF.FileFormat.FindFromPath(fformats_filesave_, path);
      if(fformat == null) { return; }

      fformat.Save(path);

      ContProfile.Instance.AppState.LastFileSaveDirectory = System.IO.Path.GetDirectoryName(path);

      last_file_save_path_ = path;
    }

    /// <summary>
    /// Works like FileOpen but uses the script formats and remembers no directory.
    /// </summary>
    public void ScriptOpen()
    {
      string path = LoadOpenFilePath(FFF.FileFormat.GetFileDialogFilter(fformats_script_));
      if(path == null) { return; }

      var fformat = FFF.FileFormat.FindFromPath(fformats_script_, path);
      if(fformat == null) { return; }
      
      fformat.Open(path);
    }

    public void SelectView(VDK.ViewControl viewc)
    {
      if(form_main_ == null) {
        return;
      }

      form_main_.SelectView(viewc);
    }

    /// <summary>
    /// RestoreDirectory puts the process's current directory back after the dialog closes. Returns
    /// null on cancel.
    /// </summary>
    public string LoadOpenFilePath(string filter)
    {
      var dialog = new System.Windows.Forms.OpenFileDialog();

      dialog.RestoreDirectory = true;
      dialog.CheckFileExists = true;
      dialog.CheckPathExists = true;
      dialog.Multiselect = false;
      dialog.InitialDirectory = ContProfile.Instance.AppState.LastFileOpenDirectory;
      dialog.Filter = filter;

      if(dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
        return null;
      }

      return dialog.FileName;
    }

    /// <summary>
    /// Multi-select variant that returns every chosen name, or null on cancel.
    /// </summary>
    public string[] LoadOpenFilesPath(string filter)
    {
      var dialog = new System.Windows.Forms.OpenFileDialog();

      dialog.RestoreDirectory = true;
      dialog.CheckFileExists = true;
      dialog.CheckPathExists = true;
      dialog.Multiselect = true;
      dialog.InitialDirectory = ContProfile.Instance.AppState.LastFileOpenDirectory;
      dialog.Filter = filter;

      if(dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
        return null;
      }

      return dialog.FileNames;
    }

    /// <summary>
    /// The existence checks are off so that a new file name can be entered; the dialog starts in
    /// the last save directory.
    /// </summary>
    public string LoadSaveFilePath(string filter)
    {
      var dialog = new System.Windows.Forms.SaveFileDialog();
      dialog.RestoreDirectory = true;
      dialog.CheckFileExists = false;
      dialog.CheckPathExists = false;
      dialog.InitialDirectory = ContProfile.Instance.AppState.LastFileSaveDirectory;
      dialog.Filter = filter;

      if(dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
        return null;
      }

      return dialog.FileName;
    }

    /// <summary>
    /// Button2 is the default, so pressing Enter picks Cancel and the method returns false.
    /// </summary>
    public bool MessageBox_Confirm(string text)
    {
      return (System.Windows.Forms.MessageBox.Show(text, "GateDebugger", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.OK);
    }

    /// <summary>
    /// Only an OK button is shown; the method returns true when the box is closed with it.
    /// </summary>
    public bool MessageBox_Notify(string text)
    {
      return (System.Windows.Forms.MessageBox.Show(text, "GateDebugger", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.OK);
    }
  }
}
