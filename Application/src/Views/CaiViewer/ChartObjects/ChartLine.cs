/*
 * Holds one channel's timeline. Parse turns each packet into chart objects through this line's own
 * PacketParser. AddObject files them into one group per ObjectType and remembers the first and
 * last objects added. ChartCanvas reads the first and last base times to set its scroll span, and
 * calls Draw with a time window. Draw paints the Tx, Rx and Event groups in that order, then a
 * baseline across the window on top.
 */
using System.Collections.Generic;

using System.Drawing;

using SDK.Packets;

using Application.Views.CaiViewer.PacketParsers;

namespace Application.Views.CaiViewer.ChartObjects
{
    /// <summary>
    /// チャートライン：チャネル毎のタイムチャート情報
    /// </summary>
    sealed class ChartLine
    {
        // パケットパーサ
        private PacketParser packet_parser_ = new PacketParser();

        // チャートオブジェクト：１つ目のオブジェクトを格納します
        private ChartObject obj_top_;

        // チャートオブジェクト：最後のオブジェクトを格納します
        private ChartObject obj_last_;

        // オブジェクト：ハッシュに同じ階層のオブジェクトを格納し連結リストで構成
        private Dictionary<ObjectType, ChartGroup> objects_ = new Dictionary<ObjectType, ChartGroup>();


        #region コンストラクタ

        public ChartLine()
        { }

        #endregion // コンストラクタ;

        #region 公開メソッド

        public void Parse(PacketObject packet)
        {
            // Each line owns its parser, so packets for different lines never pass through the
            // same parser instance.
            var objs = this.packet_parser_.Parse(packet);

            // オブジェクトが無ければ何もせず終了
            if (objs == null)
                return;

            // 解析結果を追加
            foreach (var chart_object in objs)
                this.AddObject(chart_object);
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
                // Add cannot meet a duplicate key here, because TryGetValue just reported the type
                // absent.
                this.objects_.Add(type, group);
            }

            // グループにオブジェクトを追加
            group.Add(obj);

            // 末尾、最後のオブジェクトを保存しておき描画時に使用
            if (this.obj_top_ == null)
                this.obj_top_ = obj;
            // obj_last_ is the object added most recently, which is not necessarily the one with
            // the latest time.
            this.obj_last_ = obj;
        }
        #endregion // 非公開メソッド









        /// <summary>
        /// 先頭オブジェクトのタイムスタンプを取得
        /// </summary>
        /// <returns></returns>
        public long GetFirstObjectTime()
        {
            if (this.obj_top_ == null)
                return 0;

            // An empty line reports time 0, which ChartCanvas skips.
            return this.obj_top_.BaseTime;
        }

        /// <summary>
        /// 最後のオブジェクトのタイムスタンプを取得
        /// </summary>
        /// <returns></returns>
        public long GetLastObjectTime()
        {
            if (this.obj_last_ == null)
                return 0;

            // This returns the base time of the last object, without adding its process time.
            return this.obj_last_.BaseTime;
        }

        public void Draw(Graphics graphics, long time_start, long time_end)
        {
            if (graphics == null) return;
            // A line with no objects draws nothing, not even the baseline.
            if (this.obj_top_ == null) return;

            this.DrawBackground(graphics, time_start, time_end); // 背景イメージ
            ChartGroup group = null;

            // Groups drawn later paint over earlier ones, so Event objects end up above Rx, and Rx
            // objects above Tx.
            if (this.objects_.TryGetValue(ObjectType.TxFrame, out group))
                group.Draw(graphics, time_start, time_end);

            if (this.objects_.TryGetValue(ObjectType.RxFrame, out group))
                group.Draw(graphics, time_start, time_end);

            if (this.objects_.TryGetValue(ObjectType.Event, out group))
                group.Draw(graphics, time_start, time_end);

            // The baseline is drawn last so it lies over the frame boxes.
            this.DrawForward(graphics, time_start, time_end); // 時間軸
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
            // The line is time_end - time_start units long, and the caller's scale stretches it to
            // the window. For example, 200 units at scale 1.5 span 300 px.
            using (var pen = new Pen(Color.Black, 3))
                graphics.DrawLine(pen, 0, 0, (int)(time_end - time_start), 0);
        }
    }
}
