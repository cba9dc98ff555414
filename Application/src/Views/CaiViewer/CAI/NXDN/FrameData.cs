
/*
 * NXDN frame data: it keeps the raw bytes through the CAI base class and reports fixed timing, 80
 * for both the default stack time and the process time. ChartObject.Chain uses these values to
 * place frames on the chart. Draw paints nothing, so the box drawn by the chart object has no
 * content inside it.
 */
using System;


using System.Drawing;

namespace Application.Views.CaiViewer.CAI.NXDN
{
    /// <summary>
    /// フレームデータ
    /// </summary>
    sealed class FrameData : CAI.FrameData
    {
        #region 定数

        // フレームデータ長
        private const int FRAME_DATA_LEN_FX3063A = 33; // 3.0, 3.1, 3.2
        private const int FRAME_DATA_LEN_FX2979C = 25; // 2.x

        // デフォルトスタック時間
        private const int STACK_TIME = 80;

        // フレーム長
        private const int FRAME_TIME = 80;

        #endregion // 定数

        #region コンストラクタ

        /// <summary>
        /// The bytes are stored as given and are not checked against either frame length constant.
        /// </summary>
        public FrameData(Byte[] data) : base(data) { }
        
        #endregion // コンストラクタ

        #region 公開メソッド

        /// <summary>
        /// デフォルトスタック時間を取得します
        /// </summary>
        /// <returns></returns>
        public override int GetDefaultStackTime()
        {
            return STACK_TIME;
        }

        /// <summary>
        /// 処理時間を取得します
        /// </summary>
        /// <returns>処理時間(ms)</returns>
        public override int GetProcessTime()
        {
            // This value sets the width of the frame box in CtObj_RxFrame and CtObj_TxFrame. It is
            // also the step between chained frames whose stack time is still positive.
            return FRAME_TIME;
        }



        /// <summary>
        /// 描画関数
        /// </summary>
        /// <param name="graphics"></param>
        public override void Draw(Graphics graphics)
        {
        }

        #endregion // 公開メソッド
    }
}
