/*
 * Progress dialog for loading a packet log; it supplies the localized title and label text to
 * PacketProgressForm.
 */
namespace Application.Forms
{
    using Application.Controllers;
    using SDK.General;

    /// <summary>
    /// パケットログ読込み中の進捗ダイアログです。
    /// </summary>
    internal sealed class PacketLoadForm : PacketProgressForm
    {
        public PacketLoadForm()
            : base(Singleton<ContLocale>.Instance.Language.PLogLoad_Title, Singleton<ContLocale>.Instance.Language.PLogLoad_Seq_Saving)
        {
        }
    }
}
