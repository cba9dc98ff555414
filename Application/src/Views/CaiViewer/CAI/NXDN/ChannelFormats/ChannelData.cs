


using System.Drawing;

namespace Application.Views.CaiViewer.CAI.NXDN.ChannelFormats
{
    /// <summary>
    /// チャンネルデータ：抽象クラス
    /// </summary>
    abstract class ChannelData
    {
        /// <summary>
        /// ブロック完了に要する時間を取得
        /// </summary>
        /// <returns></returns>
        public virtual int GetProcessTime() { return 0; }

        /// <summary>
        /// チャンネルデータのイメージを描画
        /// </summary>
        /// <param name="graphics"></param>
        public virtual void Draw(Graphics graphics) { }
    }
}
