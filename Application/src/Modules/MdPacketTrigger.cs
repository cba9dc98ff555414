/*
 * Watches a stream of packets and latches a hit once a packet meets every condition that is set:
 * alias, data type, direction, and a byte pattern. Monitor is fed packets in order. The pattern
 * match can run across consecutive packets that pass the other conditions. Once HitState is true,
 * further packets are ignored until Reset. Changing any condition through its setter also resets
 * the match progress and the hit.
 */
namespace Application.Modules
{
    using SDK.General;
    using SDK.Packets;

    /// <summary>
    /// パケットトリガーモジュールです。
    /// </summary>
    public sealed class MdPacketTrigger
    {
        /// <summary>
        /// トリガー対象のエイリアスを取得または設定します。
        /// </summary>
        public string TriggerAlias
        {
            get { return  this.trigger_alias_;  }
            // Clearing state on every change stops a partial match made under the old settings
            // from completing under the new ones.
            set { this.trigger_alias_ = value;
                  this.Reset(); }
        }

        /// <summary>
        /// トリガー対象のデータ種類を取得または設定します。
        /// </summary>
        public DataType TriggerDataType
        {
            get { return  this.trigger_type_;  }
            set { this.trigger_type_ = value;
                  this.Reset(); }
        }

        /// <summary>
        /// トリガー対象の方向を取得または設定します。
        /// </summary>
        public Direction TriggerDirection
        {
            get { return  this.trigger_dir_;  }
            set { this.trigger_dir_ = value;
                  this.Reset(); }
        }

        /// <summary>
        /// トリガー対象のデータを取得または設定します。
        /// </summary>
        public byte[] TriggetDataPattern
        {
            // The array is kept by reference, so later edits to its contents change the pattern
            // without a reset.
            get { return  this.trigger_data_chkptn_;  }
            set { this.trigger_data_chkptn_ = value;
                  this.Reset(); }
        }

        /// <summary>
        /// ヒットしたかどうかを確認します。
        /// </summary>
        public bool HitState
        {
            get { return this.hit_state_; }
        }

        /// <summary>
        /// トリガーの状態をリセットします。
        /// </summary>
        public void Reset()
        {
            // Restarts the pattern match at its first byte and clears the latched hit.
            this.trigger_data_chkpos_ = 0;
            this.hit_state_           = false;
        }

        /// <summary>
        /// パケットを解析します。
        /// </summary>
        public void Monitor(PacketObject packet, string alias)
        {
            // A hit is latched: nothing is examined until Reset or a setter clears it.
            if (this.hit_state_)
            {
                return;
            }

            if (packet == null)
            {
                return;
            }

            // A null alias, DataType.Unknown, Direction.Unknown or a null pattern each mean
            // that condition is not checked.
            if (this.trigger_alias_ != null)
            {
                if (alias == null)
                {
                    return;
                }

                if (this.trigger_alias_ != alias)
                {
                    return;
                }
            }

            if (this.trigger_type_ != DataType.Unknown)
            {
                if (this.trigger_type_ != packet.DataType)
                {
                    return;
                }
            }

            if (this.trigger_dir_ != Direction.Unknown)
            {
                if (this.trigger_dir_ != packet.Direction)
                {
                    return;
                }
            }

            // Match progress carries over between packets. For pattern 0A 0B, a packet ending in
            // 0A followed by one starting with 0B gives a hit. A null or empty pattern skips this
            // block, so a packet that passes the other conditions hits at once. Packets rejected
            // above neither advance nor reset the progress.
            if (this.trigger_data_chkptn_ != null && this.trigger_data_chkpos_ < this.trigger_data_chkptn_.Length)
            {
                foreach (var b in packet.BinData)
                {
                    this.DataPatternCheck(b);
                }

                // The pattern is not finished yet, so the monitor waits for more packets.
                if (this.trigger_data_chkpos_ < this.trigger_data_chkptn_.Length)
                {
                    return;
                }
            }

            // Any bytes after the match in the same packet have no effect, because
            // DataPatternCheck ignores input once the full length is reached.
            this.hit_state_ = true;
        }

        /// <summary>
        /// データパターンをチェックを行います。
        /// </summary>
        private void DataPatternCheck(byte data)
        {
            // Once the whole pattern has matched, the remaining bytes are ignored.
            if (this.trigger_data_chkpos_ >= this.trigger_data_chkptn_.Length)
            {
                return;
            }

            // On a mismatch the match goes on from the longest start of the pattern that the
            // bytes seen end with. Example: pattern 01 01 02 over bytes 01 01 01 02 gives
            // positions 1, 2, 2, 3, which is a hit.
            if (this.trigger_data_chkptn_[this.trigger_data_chkpos_] == data)
            {
                this.trigger_data_chkpos_ += 1;
            }
            else
            {
                var ptn = this.trigger_data_chkptn_;
                int pos = this.trigger_data_chkpos_;
                int len = pos;
                // Tries fallback lengths from pos down to 1. If none fits, len ends at 0 and
                // matching restarts. For example, pattern 01 02 over bytes 01 03 drops back to 0.
                for (; len > 0; len--)
                {
                    // ptn[0..len) must equal ptn[pos-len+1..pos) followed by this byte.
                    int i = 0;
                    while (i < len - 1 && ptn[i] == ptn[pos - len + 1 + i])
                    {
                        i++;
                    }
                    if (i == len - 1 && ptn[len - 1] == data)
                    {
                        break;
                    }
                }
                this.trigger_data_chkpos_ = len;
            }
        }

        // data
        private string          trigger_alias_;    // トリガー対象のエイリアス
        private DataType        trigger_type_;     // トリガー対象のデータ種類
        private Direction       trigger_dir_;      // トリガー対象の方向
        private byte[]          trigger_data_chkptn_; // トリガー対象のデータパターン
        private int             trigger_data_chkpos_; // データチェック位置
        /// <summary>
        /// Volatile, so a read of HitState sees the latest value that Monitor or Reset wrote.
        /// </summary>
        private volatile bool   hit_state_;        // ヒットステータス
    }
}
