/*
 * Progress dialog for saving a packet log; it supplies the localized title and label text to
 * PacketProgressForm.
 */
namespace Application.Forms
{
    using Application.Controllers;
    using SDK.General;

    /// <summary>
    /// パケットログ保存中の進捗ダイアログです。
    /// </summary>
    internal sealed class PacketSaveForm : PacketProgressForm
    {
        public PacketSaveForm()
            : base(Singleton<ContLocale>.Instance.Language.PLogSave_Title, Singleton<ContLocale>.Instance.Language.PLogSave_Seq_Saving)
        {
        }
    }
}
