/*
 * Holds a pair of source and destination alias strings. Both start as empty strings rather than
 * null.
 */
namespace Application.Interface
{
    using Application.Modules;
    using SDK.General;

    internal sealed class DtLinkInfo
    {
        public string AliasSrc
        {
            get { return this.alias_src_; }
            set { this.alias_src_ = value; }
        }

        public string AliasDst
        {
            get { return this.alias_dst_; }
            set { this.alias_dst_ = value; }
        }

        private string alias_src_ = ""; // ソース
        private string alias_dst_ = ""; // 宛先
    }
}
