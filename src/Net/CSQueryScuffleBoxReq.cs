using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for the melee daily boxes.
    /// </summary>
    [ProtoContract]
    public class CSQueryScuffleBoxReq
    {
    }
}
