/*
 * Keeps chart objects of one kind in the order they were added and draws them as a chain. On every
 * draw, each object's chain time is recomputed from the previous object through Chain, starting
 * from the first. Objects are drawn when they end at or after the window start, and the loop stops
 * at the first object ending at or after the window end.
 */
using System.Collections.Generic;

using System.Drawing;

namespace Application.Views.CaiViewer.ChartObjects
{
    /// <summary>
    /// チャートグループ
    /// </summary>
    sealed class ChartGroup
    {
        private List<ChartObject> objects_ = new List<ChartObject>();

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ChartGroup() { }

        #endregion // コンストラクタ

        #region 公開メソッド

        /// <summary>
        /// オブジェクトを追加
        /// </summary>
        /// <param name="obj"></param>
        public void Add(ChartObject obj)
        {
            this.objects_.Add(obj);
        }


        /// <summary>
        /// オブジェクトを描画関数
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="time_start"></param>
        /// <param name="time_end"></param>
        public void Draw(Graphics graphics, long time_start, long time_end)
        {
            // A null previous object makes the first object's chain time equal to its base time. A
            // stack time of 0 makes it start from its default stack time.
            ChartObject prev_obj = null;
            int stack_time = 0;
            long chain_time = 0, end_time = 0;

            // 各描画オブジェクトの描画を行います
            foreach (var chart_object in this.objects_)
            {
                // 自分の開始タイムを再計算
                stack_time = chart_object.Chain(prev_obj, stack_time);
                chain_time = chart_object.ChainTime;
                // For example, chain time 1000 and process time 80 give an end of 1080. In a
                // window starting at 1050 the object is drawn at offset -50, partly left of the
                // origin.
                end_time = chain_time + chart_object.GetProcessTime();

                // ウィンドウの描画領域内にあれば描画
                if (end_time >= time_start)
                    chart_object.Draw(graphics, (int)(chain_time - time_start));

                // ウィンドウの描画領域終点を取得していれば終了
                if (end_time >= time_end)
                    break;

                // 次のループのために保持
                prev_obj = chart_object;
            }
        }

        #endregion // 公開メソッド
    }
}
