using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks the server for its current time.
    /// </summary>
    [ProtoContract]
    public class GetServerTimeReq
    {
    }
}
