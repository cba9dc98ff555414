/*
 * A scrollable control that stacks ChartLine rows vertically and draws the visible time window of
 * each. Setting ChartObjects records the earliest and latest object times. ScrollUpdate then sizes
 * the scroll bars from that span and the zoom factor and requests a repaint. Painting goes through
 * a buffer: DrawCharts turns the horizontal scroll value back into a start time and shifts each
 * row down by a fixed step under a shared scale. Left Ctrl plus the mouse wheel changes the zoom
 * within fixed limits and resizes the scroll range.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

namespace Application.Views.CaiViewer.ChartObjects
{
    /// <summary>
    /// チャートキャンバス：チャートラインを並べて描画します
    /// </summary>
    partial class ChartCanvas : UserControl
    {
        #region 定数

        // 横スクロールの分解能
        private const long HSCROLL_RESOLUTION = 10;

        // チャートライン毎の縦方向の間隔
        private const int CHART_HEIGHT_STEP = 200;

        // 表示倍率
        private const float CHART_SCALE_MAX = 1.5f;
        /// <summary>
        /// The zoom factor is clamped to the range 0.5 to 1.5 and moves in steps of 0.1 per wheel
        /// notch.
        /// </summary>
        private const float CHART_SCALE_MIN = 0.5f;
        private const float CHART_SCALE_STEP = 0.1f;

        #endregion // 定数

        // 描画対象のチャートライン
        private IEnumerable<ChartLine> charts_;

        // 全チャートラインの先頭・末尾オブジェクトの時刻
        private long objtime_top_;
        /// <summary>
        /// Both values are 0 when there are no lines or no line has an object.
        /// </summary>
        private long objtime_last_;

        // 現在の表示倍率
        private float scale_now_ = 1.0f;

        #region コンストラクタ

        public ChartCanvas()
        {
            InitializeComponent();
            this.MouseWheel += new MouseEventHandler(this.PBox_Canvas_MouseWheel);
        }

        #endregion // コンストラクタ

        #region プロパティ

        public IEnumerable<ChartLine> ChartObjects
        {
            get { return charts_; }
            set
            {
                this.charts_ = value;
                // The times are recomputed only in this setter, so objects parsed into
                // already-assigned lines do not widen the scroll span until the property is set
                // again.
                this.objtime_top_ = this.GetFirstObjectTime();
                this.objtime_last_ = this.GetLastObjectTime();
                this.ScrollUpdate();
            }
        }

        #endregion // プロパティ

        #region 非公開メソッド

        /// <summary>
        /// スクロールバーの範囲を更新し再描画
        /// </summary>
        private void ScrollUpdate()
        {
            if (this.charts_ != null)
            {
                // The span is divided by 10 in long arithmetic before scaling, e.g. top 1000, last
                // 21005, scale 1.5 gives 20005/10 = 2000, times 1.5 = 3000.
                this.HScroll_Canvas.Maximum = (int)((this.objtime_last_ - this.objtime_top_) / HSCROLL_RESOLUTION * this.scale_now_);
                // The vertical value runs from 0 to the line count, and each step moves the rows
                // up by CHART_HEIGHT_STEP.
                this.VScroll_Canvas.Maximum = this.charts_.Count();
                this.HScroll_Canvas.Enabled = true;
                this.VScroll_Canvas.Enabled = true;
            }
            else
            {
                this.HScroll_Canvas.Enabled = false;
                this.VScroll_Canvas.Enabled = false;
            }

            this.PBox_Canvas.Invalidate();
        }

        /// <summary>
        /// 全チャートラインを描画
        /// </summary>
        /// <param name="graphics"></param>
        private void DrawCharts(Graphics graphics)
        {
            // The canvas is filled white before the empty checks, so a canvas with no lines still
            // paints white.
            graphics.FillRectangle(Brushes.White, this.ClientRectangle);

            if (this.charts_ == null)
                return;
            if (this.charts_.Count() == 0)
                return;

            // 表示範囲の時刻を計算
            // The scroll range is scaled, so the value is scaled back to time.
            long time_start = this.objtime_top_ + (long)(this.HScroll_Canvas.Value * HSCROLL_RESOLUTION / this.scale_now_);
            // The window width in time is the pixel width divided by the scale. For example, with
            // scroll value 300 and scale 1.5, the start time is top + 300*10/1.5 = top + 2000. A
            // 300 px width at the same scale adds 200 to give the end time.
            long time_end = time_start + (long)(this.ClientSize.Width / this.scale_now_);

            // チャートライン毎に原点をずらして描画 (縦スクロール値の分だけ上へ)
            var origin = new Point(0, 100 - this.VScroll_Canvas.Value * CHART_HEIGHT_STEP);
            foreach (var chart in this.charts_)
            {
                // The transform is reset for each row so translations do not add up. Translating
                // before scaling keeps the row spacing at 200 px whatever the zoom, while the row
                // content is scaled.
                graphics.ResetTransform();
                graphics.TranslateTransform(origin.X, origin.Y);
                graphics.ScaleTransform(this.scale_now_, this.scale_now_);
                chart.Draw(graphics, time_start, time_end);
                // With a vertical value of 1 the first row sits at y = 100 - 200 = -100, and each
                // later row is 200 px lower.
                origin.Offset(0, CHART_HEIGHT_STEP);
            }
        }

        /// <summary>
        /// 先頭オブジェクトのタイムスタンプを取得
        /// </summary>
        /// <returns></returns>
        private long GetFirstObjectTime()
        {
            if (this.charts_ == null)
                return 0;
            if (this.charts_.Count() == 0)
                return 0;

            // Starts at MaxValue so any real time replaces it; with no objects at all it gives 0.
            long time_min = long.MaxValue;
            long time;
            foreach (var chart in this.charts_)
            {
                time = chart.GetFirstObjectTime();
                // A line with no objects reports 0, and it is skipped.
                if (time == 0)
                    continue;
                // For example, lines reporting 0, 500 and 300 give 300; the 0 is skipped.
                time_min = time < time_min ? time : time_min;
            }
            return time_min == long.MaxValue ? 0 : time_min;
        }

        /// <summary>
        /// 最後のオブジェクトのタイムスタンプを取得
        /// </summary>
        /// <returns></returns>
        private long GetLastObjectTime()
        {
            if (this.charts_ == null)
                return 0;
            if (this.charts_.Count() == 0)
                return 0;

            // The result is seeded with the earliest time, so it is never below it. For example,
            // first time 300 and lines reporting 0, 900 and 700 give 900. With all lines empty the
            // result is 0.
            long time_max = this.GetFirstObjectTime();
            long time;
            foreach (var chart in this.charts_)
            {
                time = chart.GetLastObjectTime();
                time_max = time > time_max ? time : time_max;
            }
            return time_max;
        }

        #endregion // 非公開メソッド

        #region イベントハンドラ

        /// <summary>
        /// The buffer covers the control's client area; DrawCharts paints into it and it is copied
        /// to the screen in one step, then released.
        /// </summary>
        private void PBox_Canvas_Paint(object sender, PaintEventArgs e)
        {
            // ダブルバッファで描画
            var buffer = BufferedGraphicsManager.Current.Allocate(e.Graphics, this.ClientRectangle);
            this.DrawCharts(buffer.Graphics);
            buffer.Render(e.Graphics);
            buffer.Dispose();
        }

        /// <summary>
        /// The scroll value is read when painting, so only a repaint is needed here.
        /// </summary>
        private void HScroll_Canvas_Scroll(object sender, ScrollEventArgs e)
        {
            this.PBox_Canvas.Invalidate();
        }

        private void VScroll_Canvas_Scroll(object sender, ScrollEventArgs e)
        {
            this.PBox_Canvas.Invalidate();
        }

        private void PBox_Canvas_MouseWheel(object sender, MouseEventArgs e)
        {
            // Ctrlキー押下中のみ拡大縮小
            if ((System.Windows.Input.Keyboard.GetKeyStates(System.Windows.Input.Key.LeftCtrl) & System.Windows.Input.KeyStates.Down) != System.Windows.Input.KeyStates.Down)
                return;

            float scale = this.scale_now_;
            // A negative wheel delta raises the zoom by 0.1 and a positive one lowers it; starting
            // at 1.0, five notches down reach 1.5 and further notches stay clamped there.
            float delta = CHART_SCALE_STEP * (e.Delta < 0 ? 1.0f : -1.0f);
            scale += delta;
            scale = Math.Max(scale, CHART_SCALE_MIN);
            scale = Math.Min(scale, CHART_SCALE_MAX);
            this.scale_now_ = scale;

            // The scroll range depends on the scale, so it is rebuilt. The scroll Value itself is
            // kept, so after a zoom the same Value maps to a different start time.
            this.ScrollUpdate();
        }

        #endregion // イベントハンドラ
    }
}
