/*
 * Chart object for a received frame. It draws a green box below the time baseline, and its timing
 * comes from the wrapped FrameData. The box width is the frame's process time. Without frame data,
 * both the default stack time and the process time are 0, which gives a zero-width box.
 */
using System;

using System.Drawing;

using Application.Views.CaiViewer.CAI;

namespace Application.Views.CaiViewer.ChartObjects
{
    /// <summary>
    /// チャートオブジェクト：RxFrame
    /// </summary>
    sealed class CtObj_RxFrame : ChartObject
    {
        #region 定数

        // 描画領域の高さ
        public const int DRAW_OBJECT_HEIGHT = 40;

        #endregion // 定数

        private FrameData frame_data_;

        #region コンストラクタ

        public CtObj_RxFrame(long base_time, UInt32 tick_time, FrameData data) 
            : base(base_time, tick_time)
        {
            this.frame_data_ = data;
        }

        #endregion // コンストラクタ

        #region 公開メソッド

        /// <summary>
        /// オブジェクトタイプを取得します
        /// </summary>
        /// <returns></returns>
        public override ObjectType GetObjectType()
        {
            return ObjectType.RxFrame;
        }

        /// <summary>
        /// デフォルトスタック時間を取得します
        /// </summary>
        /// <returns></returns>
        public override int GetDefaultStackTime()
        {
            // Returning 0 for missing data makes Chain fall back to 0 again, so only the process
            // time moves the stack.
            if (frame_data_ == null)
                return 0;

            return this.frame_data_.GetDefaultStackTime();
        }

        /// <summary>
        /// 処理時間を取得します
        /// </summary>
        /// <returns>処理時間(ms)</returns>
        public override int GetProcessTime()
        {
            if (frame_data_ == null)
                return 0;

            return this.frame_data_.GetProcessTime();
        }


        /// <summary>
        /// 描画関数
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="time_offset"></param>
        public override void Draw(Graphics graphics, int time_offset)
        {
            // For example, a process time of 80 at offset -50 gives a box from x = -50 to 30 and
            // from y = 0 to 40, below the baseline.
            var rect = new Rectangle(0, 0, this.GetProcessTime(), DRAW_OBJECT_HEIGHT);
            rect.Offset(time_offset, 0);

            // 背景内容を緑色で塗りつぶし、罫線で囲みます
            graphics.FillRectangle(Brushes.LimeGreen, rect);
            graphics.DrawRectangle(Pens.Black, rect);

            // The frame data draws at the current transform origin; time_offset is not passed to
            // it.
            if (this.frame_data_ != null)
                this.frame_data_.Draw(graphics);
        }

        #endregion // 公開メソッド
    }
}
