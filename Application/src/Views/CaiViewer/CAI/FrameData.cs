using System;


using System.Drawing;

namespace Application.Views.CaiViewer.CAI
{
    /// <summary>
    /// フレームデータ
    /// </summary>
    /// <remarks>
    /// CAIレイヤでの解釈を定義します。
    /// で、あんまりやることないです。
    /// </remarks>
    abstract class FrameData
    {
        /// <summary>
        /// The array reference is kept as given, so later changes by the caller show through
        /// RawData.
        /// </summary>
        private Byte[] raw_data_;

        #region コンストラクタ

        /// <summary>
        /// A null array is accepted and RawData then returns null.
        /// </summary>
        public FrameData(Byte[] data)
        {
            this.raw_data_ = data;
        }

        #endregion // コンストラクタ

        #region プロパティ

        public Byte[] RawData { get { return raw_data_; } }

        #endregion // プロパティ

        #region 公開メソッド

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
        public abstract void Draw(Graphics graphics);

        #endregion // 公開メソッド
    }
}
