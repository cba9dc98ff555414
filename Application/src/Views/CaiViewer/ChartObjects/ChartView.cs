/*
 * A single-channel chart control. Parse feeds packets through its PacketParser, and each resulting
 * object is filed in a per-type ChartGroup, recorded as first or last, and triggers a repaint.
 * ChartPosition and ChartScale set the window start and the zoom, and each setter repaints. Draw
 * paints into a buffer: it clears the area, moves to a fixed origin, applies the scale, then draws
 * the Tx, Rx and Event groups and the baseline. The window runs from ChartPosition to
 * ChartPosition plus the width divided by the scale. Reset drops all parsed state.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

using SDK.Packets;

using Application.Views.CaiViewer.PacketParsers;

namespace Application.Views.CaiViewer.ChartObjects
{
    /// <summary>
    /// チャートビュー：１チャネル分のタイムチャートを表示します
    /// </summary>
    partial class ChartView : UserControl
    {
        // 描画原点
        private readonly Point DRAW_ORIGIN = new Point(0, 80);

        // 時間軸基線のペン
        private readonly Pen GOBJ_BASELINE = new Pen(Color.Black, 3);

        // パケットパーサ
        private PacketParser parser_ = new PacketParser();

        // チャートオブジェクト：１つ目のオブジェクトを格納します
        private ChartObject obj_top_;

        // チャートオブジェクト：最後のオブジェクトを格納します
        private ChartObject obj_last_;

        // オブジェクト：種類毎にグループ化して格納
        private Dictionary<ObjectType, ChartGroup> objects_ = new Dictionary<ObjectType, ChartGroup>();

        // 表示倍率
        private float chart_scale_ = 1.0f;

        // 表示開始位置
        private long chart_pos_;

        #region コンストラクタ

        public ChartView()
        {
            InitializeComponent();
            // This is the default caption; nothing in this class changes it afterwards.
            this.GBox_Alias.Text = "(Unknown)";
        }

        #endregion // コンストラクタ

        #region プロパティ

        public float ChartScale
        {
            get { return chart_scale_; }
            set
            {
                // The scale both divides the pixel width in Draw to give the time span and scales
                // everything drawn.
                this.chart_scale_ = value;
                this.PBox_Chart.Invalidate();
            }
        }

        public long ChartPosition
        {
            get { return chart_pos_; }
            set
            {
                // The position is in the same time units as the objects' base times and becomes
                // the window start in Draw.
                this.chart_pos_ = value;
                this.PBox_Chart.Invalidate();
            }
        }

        #endregion // プロパティ

        #region 公開メソッド

        /// <summary>
        /// 解析状態を初期化
        /// </summary>
        public void Reset()
        {
            // The first and last objects go too, so start and end times and Draw see no objects.
            this.parser_ = new PacketParser();
            this.objects_ = new Dictionary<ObjectType, ChartGroup>();
            this.obj_top_ = null;
            this.obj_last_ = null;
        }

        public void Parse(PacketObject packet)
        {
            // A null packet is ignored before it reaches the parser.
            if (packet == null)
                return;

            var objs = this.parser_.Parse(packet);

            // オブジェクトが無ければ何もせず終了
            if (objs == null)
                return;

            // 解析結果を追加
            foreach (var chart_object in objs)
                this.AddObject(chart_object);
        }

        /// <summary>
        /// 先頭オブジェクトの開始時刻を取得
        /// </summary>
        /// <returns></returns>
        public long GetStartTime()
        {
            if (this.obj_top_ == null)
                return 0;

            return this.obj_top_.BaseTime;
        }

        /// <summary>
        /// 最後のオブジェクトの終了時刻を取得
        /// </summary>
        /// <returns></returns>
        public long GetEndTime()
        {
            if (this.obj_last_ == null)
                return 0;

            // For example, base time 5000 and process time 80 give an end time of 5080.
            return this.obj_last_.BaseTime + this.obj_last_.GetProcessTime();
        }

        /// <summary>
        /// 描画関数
        /// </summary>
        /// <param name="graphics"></param>
        public void Draw(Graphics graphics)
        {
            // The area is cleared before the empty check, so a view with no objects still paints
            // white.
            graphics.FillRectangle(Brushes.White, this.ClientRectangle);

            if (graphics == null) return;
            if (this.obj_top_ == null) return;

            long time_start = this.chart_pos_;
            // For example, a width of 920 at scale 2 shows 460 time units after the position.
            long time_end = time_start + (long)(this.ClientSize.Width / this.chart_scale_);

            graphics.ResetTransform();
            // The translation is applied before the scale, so the baseline stays 80 px down at any
            // zoom. Tx boxes are drawn above it and Rx boxes below it.
            graphics.TranslateTransform(DRAW_ORIGIN.X, DRAW_ORIGIN.Y);
            graphics.ScaleTransform(this.chart_scale_, this.chart_scale_);

            this.DrawBackground(graphics, time_start, time_end); // 背景イメージ
            ChartGroup group = null;

            if (this.objects_.TryGetValue(ObjectType.TxFrame, out group))
                group.Draw(graphics, time_start, time_end);

            if (this.objects_.TryGetValue(ObjectType.RxFrame, out group))
                group.Draw(graphics, time_start, time_end);

            if (this.objects_.TryGetValue(ObjectType.Event, out group))
                group.Draw(graphics, time_start, time_end);

            this.DrawForward(graphics, time_start, time_end); // 時間軸
        }

        #endregion // 公開メソッド

        #region 非公開メソッド

        private void AddObject(ChartObject obj)
        {
            var type = obj.GetObjectType();
            ChartGroup group = null;

            // グループが無ければ作成しobjects_に追加
            if (!this.objects_.TryGetValue(type, out group))
            {
                group = new ChartGroup();
                this.objects_.Add(type, group);
            }

            // グループにオブジェクトを追加
            group.Add(obj);

            // 先頭、最後のオブジェクトを保存
            if (this.obj_top_ == null)
                this.obj_top_ = obj;
            this.obj_last_ = obj;

            // Each added object requests a repaint; WinForms merges pending invalidations, so a
            // burst of objects leads to few Paint calls.
            this.PBox_Chart.Invalidate();
        }

        private void DrawBackground(Graphics graphics, long time_start, long time_end)
        {
        }

        /// <summary>
        /// 時間軸基線を描画
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="time_start"></param>
        /// <param name="time_end"></param>
        private void DrawForward(Graphics graphics, long time_start, long time_end)
        {
            // The pen belongs to the control and is disposed in Dispose, not here.
            graphics.DrawLine(GOBJ_BASELINE, 0, 0, (int)(time_end - time_start), 0);
        }

        #endregion // 非公開メソッド

        #region イベントハンドラ

        /// <summary>
        /// The buffer covers the control's client area; Draw paints into it and the result is
        /// copied to the screen at once.
        /// </summary>
        private void PBox_Chart_Paint(object sender, PaintEventArgs e)
        {
            // ダブルバッファで描画
            var buffer = BufferedGraphicsManager.Current.Allocate(e.Graphics, this.ClientRectangle);
            this.Draw(buffer.Graphics);
            buffer.Render(e.Graphics);
            buffer.Dispose();
        }

        private void Btn_MachineConfig_Click(object sender, EventArgs e)
        {
        }

        #endregion // イベントハンドラ
    }
}
