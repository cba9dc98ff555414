/*
 * Turns one binary packet into a single chart frame object, choosing the transmit or receive kind
 * by the packet's direction.
 */
using System.Collections.Generic;
using System.Linq;

using SDK.Packets;

using Application.Views.CaiViewer.ChartObjects;

namespace Application.Views.CaiViewer.PacketParsers
{
    /// <summary>
    /// パケット解析器：バイナリパケットをフレームのチャートオブジェクトにします
    /// </summary>
    sealed class PacketParser
    {
        #region 公開メソッド

        /// <summary>
        /// 送信パケットは TxFrame、受信パケットは RxFrame、それ以外は null
        /// </summary>
        public IEnumerable<ChartObject> Parse(PacketObject packet)
        {
            // Messages and null packets yield null rather than an empty sequence, so callers must
            // test for it.
            if (packet == null || packet.DataType != DataType.Binary)
                return null;

            // The base time divides Ticks, which count 100 ns units, by 10; for example, 25 ticks
            // become 2 with the remainder dropped.
            var data = new CAI.NXDN.FrameData(packet.BinData.ToArray());
            // 基準時刻 [μs]
            long base_time = packet.Time.Ticks / 10;

            switch (packet.Direction)
            {
                case Direction.Output:
                    return new ChartObject[] { new CtObj_TxFrame(base_time, 0, data) };
                case Direction.Input:
                    return new ChartObject[] { new CtObj_RxFrame(base_time, 0, data) };
                // Directions other than Output and Input also yield null.
                default:
                    return null;
            }
        }

        #endregion // 公開メソッド
    }
}
