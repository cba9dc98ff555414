/*
 * Provides three packet filter modules, named Length, Alias and Time, which are registered by name
 * through the base constructor. Each module builds private FilterObject instances. A filter object
 * is configured through OnSetupScope, OnSetupOperator and OnSetupValue, each of which returns
 * false to reject its input and keep the earlier setting. OnStableCheck reports whether the
 * configuration is complete, and OnFiltering decides whether a packet passes. All three objects
 * reject any non-empty scope.
 */
namespace Application.PacketFilterModules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Application.Controllers;
    using SDK.Packets;
    using SDK.General;

    /// <summary>
    /// パケットフィルタリング - データ長
    /// </summary>
    internal sealed class PFMod_Length
        : PacketFilterModule
    {
        /// <summary>
        /// PFMod_Lengthクラスの新しいインスタンスを初期化します。
        /// </summary>
        public PFMod_Length()
            : base("Length")
        {
        }

        /// <summary>
        /// 自モジュールのフィルタリングオブジェクトを生成します。
        /// </summary>
        protected override PacketFilterObject OnCreateObject()
        {
            // Each call returns a fresh object, so every filter rule keeps its own operator and
            // value.
            return new FilterObject();
        }

        /// <summary>
        /// データ長のフィルタリングオブジェクト
        /// </summary>
        private sealed class FilterObject
            : PacketFilterObject
        {
            /// <summary>
            /// 登録情報の検査を行います。
            /// </summary>
            protected override bool OnStableCheck()
            {
                // A rule is complete only with an operator and a non-negative length.
                if (this.op_ == RelationOperator.None)
                {
                    return false;
                }

                // The initial -1 marks an unset value. A parsed negative such as "-3" is stored by
                // OnSetupValue but fails this check.
                if (this.value_ < 0)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// 対象範囲を設定します。
            /// </summary>
            /// <param name="names">名前</param>
            protected override bool OnSetupScope(IEnumerable<string> names)
            {
                // A null or empty scope is accepted and any named scope is refused, because the
                // length is measured over the whole packet.
                if (names == null)
                {
                    return true;
                }

                if (names.Count() == 0)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// 演算子を設定します。
            /// </summary>
            /// <param name="op">演算子</param>
            protected override bool OnSetupOperator(RelationOperator op)
            {
                // Any operator other than None is stored. Operators not listed in
                // OnFiltering fall to its default case.
                if (op == RelationOperator.None)
                {
                    return false;
                }

                this.op_ = op;
                return true;
            }

            /// <summary>
            /// 値を設定します。
            /// </summary>
            /// <param name="value">値</param>
            protected override bool OnSetupValue(string value)
            {
                // A rejected value leaves the previous one in place.
                int length;
                if (!int.TryParse(value, out length))
                {
                    return false;
                }

                this.value_ = length;
                return true;
            }

            /// <summary>
            /// フィルタリングを行います。
            /// </summary>
            /// <param name="packet">パケット情報</param>
            protected override bool OnFiltering(PacketObject packet)
            {
                // The length is the byte count of BinData. With Greater and a value of 4, a
                // 5-byte packet passes and a 4-byte packet does not.
                int packet_length = packet.BinData.Count();

                switch (this.op_)
                {
                    case RelationOperator.Equal:
                        return packet_length == this.value_;
                    case RelationOperator.Unequal:
                        return packet_length != this.value_;
                    case RelationOperator.Greater:
                        return packet_length > this.value_;
                    case RelationOperator.Less:
                        return packet_length < this.value_;
                    case RelationOperator.GreaterEqual:
                        return packet_length >= this.value_;
                    case RelationOperator.LessEqual:
                        return packet_length <= this.value_;
                    // Any other operator lets every packet through, unlike the Alias and Time
                    // filters, whose default case rejects the packet.
                    default:
                        return true;
                }
            }

            // データ
            private RelationOperator op_;
            /// <summary>
            /// -1 means no value has been set yet.
            /// </summary>
            private int value_ = -1;
        }

    }

    /// <summary>
    /// パケットフィルタリング - エイリアス
    /// </summary>
    internal sealed class PFMod_Alias
        : PacketFilterModule
    {
        /// <summary>
        /// PFMod_Aliasクラスの新しいインスタンスを初期化します。
        /// </summary>
        public PFMod_Alias()
            : base("Alias")
        {
        }

        /// <summary>
        /// 自モジュールのフィルタリングオブジェクトを生成します。
        /// </summary>
        protected override PacketFilterObject OnCreateObject()
        {
            // Each call returns a fresh object, so every alias rule keeps its own state.
            return new FilterObject();
        }

        /// <summary>
        /// 外部通信ゲートのフィルタリングオブジェクト
        /// </summary>
        private sealed class FilterObject
            : PacketFilterObject
        {
            /// <summary>
            /// 登録情報の検査を行います。
            /// </summary>
            protected override bool OnStableCheck()
            {
                // A rule is complete only with an operator and a non-empty alias.
                if (this.op_ == RelationOperator.None)
                {
                    return false;
                }

                if (this.value_ == null || this.value_.Length == 0)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// 対象範囲を設定します。
            /// </summary>
            /// <param name="names">名前</param>
            protected override bool OnSetupScope(IEnumerable<string> names)
            {
                // Only a null or empty scope is accepted.
                if (names == null)
                {
                    return true;
                }

                if (names.Count() == 0)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// 演算子を設定します。
            /// </summary>
            /// <param name="op">演算子</param>
            protected override bool OnSetupOperator(RelationOperator op)
            {
                // Aliases support only Equal and Unequal, and ordering operators are rejected.
                if (op != RelationOperator.Equal &&
                    op != RelationOperator.Unequal)
                {
                    return false;
                }

                this.op_ = op;
                return true;
            }

            /// <summary>
            /// 値を設定します。
            /// </summary>
            /// <param name="value">値</param>
            protected override bool OnSetupValue(string value)
            {
                // An empty string is rejected, and the previous alias stays in place.
                if (value.Length == 0)
                {
                    return false;
                }

                this.value_ = value;
                return true;
            }

            /// <summary>
            /// フィルタリングを行います。
            /// </summary>
            /// <param name="packet">パケット情報</param>
            protected override bool OnFiltering(PacketObject packet)
            {
                // A packet whose owner has no gate fails both Equal and Unequal.
                var gate = Singleton<ContGate>.Instance.FindGate(packet.Owner);
                if (gate == null)
                {
                    return false;
                }

                switch (this.op_)
                {
                    // String == is ordinal and case-sensitive, so "Gate1" and "gate1" do not
                    // match.
                    case RelationOperator.Equal   : return gate.Alias == this.value_;
                    case RelationOperator.Unequal: return gate.Alias != this.value_;
                    default: return false;
                }
            }

            // データ
            private RelationOperator op_;
            private string value_;
        }
    }

    /// <summary>
    /// パケットフィルタリング - 受信時間
    /// </summary>
    internal sealed class PFMod_Time
        : PacketFilterModule
    {
        /// <summary>
        /// PFMod_Timeクラスの新しいインスタンスを初期化します。
        /// </summary>
        public PFMod_Time()
            : base("Time")
        {
        }

        /// <summary>
        /// 自モジュールのフィルタリングオブジェクトを生成します。
        /// </summary>
        protected override PacketFilterObject OnCreateObject()
        {
            return new FilterObject();
        }

        /// <summary>
        /// 受信時間のフィルタリングオブジェクト
        /// </summary>
        private sealed class FilterObject
            : PacketFilterObject
        {
            /// <summary>
            /// 登録情報の検査を行います。
            /// </summary>
            protected override bool OnStableCheck()
            {
                // DateTime.MinValue marks an unset time, so a rule needs both an operator and a
                // parsed value.
                if (this.op_ == RelationOperator.None)
                {
                    return false;
                }

                if (this.value_ == DateTime.MinValue)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// 対象範囲を設定します。
            /// </summary>
            /// <param name="names">名前</param>
            protected override bool OnSetupScope(IEnumerable<string> names)
            {
                // Only a null or empty scope is accepted.
                if (names == null)
                {
                    return true;
                }

                if (names.Count() == 0)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// 演算子を設定します。
            /// </summary>
            /// <param name="op">演算子</param>
            protected override bool OnSetupOperator(RelationOperator op)
            {
                // All six comparison operators are allowed, and None along with any other value is
                // rejected.
                if (op != RelationOperator.Equal &&
                    op != RelationOperator.Unequal &&
                    op != RelationOperator.Greater &&
                    op != RelationOperator.GreaterEqual &&
                    op != RelationOperator.Less &&
                    op != RelationOperator.LessEqual)
                {
                    return false;
                }

                this.op_ = op;
                return true;
            }

            /// <summary>
            /// 値を設定します。
            /// </summary>
            /// <param name="value">値</param>
            protected override bool OnSetupValue(string value)
            {
                // An empty string is rejected before parsing, and the previous value is kept.
                if (value.Length == 0)
                {
                    return false;
                }

                var pf_time = DateTime.MinValue;
                // The text must match the pattern exactly, including three millisecond digits, so
                // "12:00:00.500" parses where "12:00:00.5" does not. A null provider means the
                // current culture, whose date and time separators stand in for '/' and ':'.
                // AssumeLocal marks the result as local time.
                if (!DateTime.TryParseExact(value, "yyyy/MM/dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.AssumeLocal, out pf_time))
                {
                    return false;
                }

                this.value_ = pf_time;
                return true;
            }

            /// <summary>
            /// フィルタリングを行います。
            /// </summary>
            /// <param name="packet">パケット情報</param>
            protected override bool OnFiltering(PacketObject packet)
            {
                // Both sides carry whole milliseconds, so for example a packet at 12:00:00.5006
                // compares Equal to a value of 12:00:00.500. DateTime comparison uses ticks only,
                // so the Kind difference does not matter.
                DateTime packet_time = this.Round_ms(packet.Time);

                switch (this.op_)
                {
                    case RelationOperator.Equal           : return packet_time == this.value_;
                    case RelationOperator.Unequal        : return packet_time != this.value_;
                    case RelationOperator.Greater     : return packet_time >  this.value_;
                    case RelationOperator.GreaterEqual: return packet_time >= this.value_;
                    case RelationOperator.Less        : return packet_time <  this.value_;
                    case RelationOperator.LessEqual   : return packet_time <= this.value_;
                    default: return false;
                }
            }

            /// <summary>
            /// ミリ秒未満を切り捨てます。
            /// </summary>
            private DateTime Round_ms(DateTime time)
            {
                // Rebuilding from the components drops the sub-millisecond ticks and leaves Kind
                // as Unspecified.
                return new DateTime(time.Year, time.Month, time.Day,
                                    time.Hour, time.Minute, time.Second, time.Millisecond);
            }

            // データ
            private RelationOperator op_;
            /// <summary>
            /// MinValue means no time has been set, and OnStableCheck fails until one is.
            /// </summary>
            private DateTime value_ = DateTime.MinValue;
        }
    }
}
