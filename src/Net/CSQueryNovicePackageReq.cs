using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for one newcomer package.
    /// </summary>
    [ProtoContract]
    public class CSQueryNovicePackageReq
    {
        [ProtoMember(1)]
        public int id;
    }
}
