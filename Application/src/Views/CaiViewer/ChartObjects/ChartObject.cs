/*
 * Base class for items placed on a chart line. Each item carries a base time, a device tick count,
 * and a chain time that Chain recomputes from the previous object in its group. Subclasses supply
 * the type, the default stack time, the process time and the drawing. The stack time returned by
 * Chain carries overlap into the next call, so Chain must be called in list order from the first
 * object.
 */
using System;

using System.Drawing;

namespace Application.Views.CaiViewer.ChartObjects
{
    /// <summary>
    /// チャートオブジェクト
    /// </summary>
    abstract class ChartObject
    {
        private long base_time_;
        private UInt32 tick_time_;
        /// <summary>
        /// Stays 0 until Chain is first called.
        /// </summary>
        private long chain_time_ = 0;

        #region コンストラクタ

        /// <summary>
        /// タイムスタンプ指定コンストラクタ
        /// </summary>
        /// <param name="base_time">基準時刻 [μs]</param>
        /// <param name="tick_time">機器時刻 [x10μs]</param>
        public ChartObject(long base_time, UInt32 tick_time)
        {
            this.base_time_ = base_time;
            this.tick_time_ = tick_time;
        }

        #endregion // コンストラクタ

        #region プロパティ

        public long BaseTime { get { return base_time_; } }
        public UInt32 TickTime { get { return tick_time_; } }

        public long ChainTime { get { return chain_time_; } }

        #endregion // プロパティ

        #region 公開メソッド

        /// <summary>
        /// 描画開始時刻の再計算。
        /// </summary>
        /// <param name="prevobj">連結リストで前にあるオブジェクト。チェインの中で最初のオブジェクトの場合はNULL。</param>
        /// <param name="stack_time">前パケットとの重なり時間。(ms)</param>
        public int Chain(ChartObject prevobj, int stack_time)
        {
            // For example, a first object gets its base time as chain time and returns 0 → default
            // 80 + process 80 = 160. A next object with tick diff 50 keeps stack 110, starts at
            // the previous chain time + 80, and returns 190.
            if (prevobj == null)
            {
                // チェインの中で先頭のオブジェクトの場合
                this.chain_time_ = this.base_time_;
            }
            else
            {
                // 前パケットとID情報が異なる場合、その間の時間を詰める。
                int tick_diff = this.TickDiff(prevobj);
                // At most stack_time is subtracted, so the value never goes below 0: 160 with a
                // diff of 50 gives 110, and 160 with a diff of 300 gives 0.
                stack_time -= stack_time > tick_diff ? tick_diff : stack_time;

                // 重複し始めたところから前回描画開始時刻+処理時間を格納
                // そうでないところから前回描画開始時刻+差分を格納する。
                this.chain_time_
                    = prevobj.ChainTime + ((stack_time > 0) ? prevobj.GetProcessTime() : tick_diff);
            }

            // 積み重ね時間が0ms=描画していない時間ならば、既定積み重ね時間を代入する。
            if (stack_time == 0)
                stack_time = this.GetDefaultStackTime();

            // 積み重ね時間に処理時間を足し、次のオブジェクトの計算に使用
            stack_time += this.GetProcessTime();

            // The caller passes this value back into the next object's Chain call.
            return stack_time;
        }

        private int TickDiff(ChartObject prevobj)
        {
            // When the current tick is not earlier than the previous one, the result is a plain
            // difference, e.g. 1050 - 1000 = 50.
            if (this.tick_time_ >= prevobj.tick_time_)
                return (int)(this.tick_time_ - prevobj.tick_time_);

            // ROLLOVER : prevobj > thisobj
            return -1 - (int)prevobj.tick_time_ + (int)this.tick_time_ + 1;
        }
        #endregion // 公開メソッド

        #region 抽象メソッド

        /// <summary>
        /// オブジェクトタイプを取得します
        /// </summary>
        /// <returns></returns>
        public abstract ObjectType GetObjectType();


        /// <summary>
        /// デフォルトスタック時間を取得します
        /// </summary>
        /// <returns></returns>
        public abstract int GetDefaultStackTime();

        /// <summary>
        /// 処理時間を取得します
        /// </summary>
        /// <returns>処理時間(ms)</returns>
        public abstract int GetProcessTime();


        /// <summary>
        /// 描画関数
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="time_offset"></param>
        public abstract void Draw(Graphics graphics, int time_offset);

        #endregion // 抽象メソッド
    }
}
