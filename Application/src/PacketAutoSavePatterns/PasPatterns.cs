/*
 * Defines the auto-save strategies, each selected by a PacketAutoSaveMode value. The abstract base
 * class declares start, stop and the mode. Its Equals lets a pattern compare equal to its own mode
 * value, and Find returns the first pattern in a list with a given mode. The two timer patterns
 * call ContAutoLog's Save every 10 or 60 minutes while they are started, and their Parse ignores
 * packets.
 */
namespace Application.PacketAutoSavePatterns
{
    using System;
    using System.Collections.Generic;
    using Application.Controllers;
    using SDK.General;
    using SDK.Packets;
    using System.Windows.Forms;
    using System.Linq;

    /// <summary>
    /// AutoSave Pattern (抽象クラス)
    /// </summary>
    internal abstract class PacketAutoSavePattern
    {
        /// <summary>
        /// 保存状態を取得します。
        /// </summary>
        public abstract bool IsActive
        {
            get;
        }

        /// <summary>
        /// パケット自動保存モードを取得します。
        /// </summary>
        /// <remarks>パターンモジュールの登場は、これが違う場合はここに追加されます。</remarks>
        public abstract PacketAutoSaveMode GetMode();

        /// <summary>
        /// 自動保存の開始処理を行います。
        /// </summary>
        public abstract void AutoSaveStart();

        /// <summary>
        /// 自動保存の停止処理を行います。
        /// </summary>
        public abstract void AutoSaveStop();

        /// <summary>
        /// 指定したオブジェクトと、現在のオブジェクトが等しいかを判定します。
        /// </summary>
        /// <param name="obj">比較対象オブジェクト</param>
        /// <returns>
        /// オブジェクトbがオブジェクトaと等しい場合はtrue、それ以外は
        /// false</returns>
        public override bool Equals(object obj)
        {
            if (obj is PacketAutoSaveMode)
            {
                // pattern.Equals(mode) is true when GetMode returns that mode, while GetHashCode
                // stays the default object hash.
                return ((PacketAutoSaveMode)obj == this.GetMode());
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// このオブジェクトのハッシュ値を返します。
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// パケット情報を解析します。
        /// </summary>
        /// <param name="packet">パケット情報</param>
        public virtual void Parse(PacketObject packet)
        {
        }

        /// <summary>
        /// モードが一致するものを取得します。
        /// </summary>
        /// <param name="patterns">パターン一覧</param>
        /// <param name="mode">モード</param>
        public static PacketAutoSavePattern Find(IEnumerable<PacketAutoSavePattern> patterns, PacketAutoSaveMode mode)
        {
            // A null list gives null, but First throws InvalidOperationException when no pattern
            // has the mode, and that includes an empty list.
            if (patterns == null)
            {
                return null;
            }

            return patterns.First(pattern => pattern.GetMode() == mode);
        }
    }

    /// <summary>
    /// 定期保存パターン : 10分
    /// </summary>
    internal sealed class PASPtnTimeSpan_10min
        : PacketAutoSavePattern
    {
        /// <summary>
        /// 保存状態を取得します。
        /// </summary>
        public override bool IsActive
        {
            // True from AutoSaveStart until AutoSaveStop, because this simply reflects the timer's
            // Enabled flag.
            get { return this.save_timer.Enabled; }
        }

        /// <summary>
        /// PASPtnTimeSpan_10minクラスの新しいインスタンスを初期化します。
        /// </summary>
        public PASPtnTimeSpan_10min()
        {
            // タイマーを間隔を設定します。(10分)
            this.save_timer.Interval = 10 * 60 * 1000;
            // The interval is 10 × 60 × 1000 = 600,000 ms. The Tick handler is attached once here,
            // so starting the timer repeatedly never adds duplicate saves.
            this.save_timer.Tick    += this.OnTick;
        }

        /// <summary>
        /// 文字列形式を取得します。
        /// </summary>
        /// <remarks>コンボボックスに表示する文字列です。</remarks>
        public override string ToString()
        {
            // The localized text is read on every call, so the combo box shows the current
            // language.
            return Singleton<ContLocale>.Instance.Language.PASMode_TimeSpan_10min;
        }

        /// <summary>
        /// パケット自動保存モードを取得します。
        /// </summary>
        /// <remarks>パターンモジュールの登場は、これが違う場合はここに追加されます。</remarks>
        public override PacketAutoSaveMode GetMode()
        {
            return PacketAutoSaveMode.TimeSpan_10min;
        }

        /// <summary>
        /// 自動保存の開始処理を行います。
        /// </summary>
        public override void AutoSaveStart()
        {
            // The first save comes one full interval after start, not immediately.
            this.save_timer.Start();
        }

        /// <summary>
        /// 自動保存の停止処理を行います。
        /// </summary>
        public override void AutoSaveStop()
        {
            // Stops further ticks without saving what has gathered since the last tick.
            this.save_timer.Stop();
        }

        /// <summary>
        /// パケット情報を解析します。
        /// </summary>
        /// <param name="packet">パケット情報</param>
        public override void Parse(PacketObject packet)
        {
        }

        /// <summary>
        /// Tick処理を行います。
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // A Windows Forms timer raises Tick on the UI thread, so the save runs there.
            Singleton<ContAutoLog>.Instance.Save();
        }

        /// <summary>
        /// 擬似割り込みタイマー
        /// </summary>
        private Timer save_timer = new Timer();
    }

    /// <summary>
    /// 定期保存パターン : 60分
    /// </summary>
    internal sealed class PASPtnTimeSpan_60min
        : PacketAutoSavePattern
    {
        /// <summary>
        /// 保存状態を取得します。
        /// </summary>
        public override bool IsActive
        {
            get { return this.save_timer.Enabled; }
        }

        /// <summary>
        /// PASPtnTimeSpan_60minクラスの新しいインスタンスを初期化します。
        /// </summary>
        public PASPtnTimeSpan_60min()
        {
            // タイマーを間隔を設定します。(60分)
            this.save_timer.Interval = 60 * 60 * 1000;
            // The interval is 60 × 60 × 1000 = 3,600,000 ms, and the handler is attached once, as
            // in the 10-minute pattern.
            this.save_timer.Tick    += this.OnTick;
        }

        /// <summary>
        /// 文字列形式を取得します。
        /// </summary>
        /// <remarks>コンボボックスに表示する文字列です。</remarks>
        public override string ToString()
        {
            // Localized combo box text, read on every call.
            return Singleton<ContLocale>.Instance.Language.PASMode_TimeSpan_60min;
        }

        /// <summary>
        /// パケット自動保存モードを取得します。
        /// </summary>
        /// <remarks>パターンモジュールの登場は、これが違う場合はここに追加されます。</remarks>
        public override PacketAutoSaveMode GetMode()
        {
            // This mode value is what Find and Equals match against.
            return PacketAutoSaveMode.TimeSpan_60min;
        }

        /// <summary>
        /// 自動保存の開始処理を行います。
        /// </summary>
        public override void AutoSaveStart()
        {
            // The first save comes one hour after start.
            this.save_timer.Start();
        }

        /// <summary>
        /// 自動保存の停止処理を行います。
        /// </summary>
        public override void AutoSaveStop()
        {
            // Stops further ticks without a final save.
            this.save_timer.Stop();
        }

        /// <summary>
        /// パケット情報を解析します。
        /// </summary>
        /// <param name="packet">パケット情報</param>
        public override void Parse(PacketObject packet)
        {
        }

        /// <summary>
        /// Tick処理を行います。
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // Runs on the UI thread, like the 10-minute pattern.
            Singleton<ContAutoLog>.Instance.Save();
        }

        /// <summary>
        /// 疑似割込みタイマー
        /// </summary>
        private Timer save_timer = new Timer();
    }
}
