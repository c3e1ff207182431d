using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// A newcomer package: its wait, the next package's wait (0 = last) and its goods.
    /// </summary>
    [ProtoContract]
    public class CSQueryNovicePackageRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public int delay;

        [ProtoMember(3)]
        public int next_delay;

        [ProtoMember(4)]
        public List<GoodsInfo> goods_list = new List<GoodsInfo>();
    }
}
