/*
 * Protobuf-net message with one matched opponent's name, stats, model and gun. Members 1 to 8 are
 * the wire tags, so changing them breaks the exchange with the server.
 */
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// One opponent of a match.
    /// </summary>
    [ProtoContract]
    public class AiData
    {
        [ProtoMember(1)]
        public string name = "";

        [ProtoMember(2)]
        public int level;

        [ProtoMember(3)]
        public int score;

        [ProtoMember(4)]
        public int model_id;

        [ProtoMember(5)]
        public int gun_id;

        [ProtoMember(6)]
        public int hp;

        [ProtoMember(7)]
        public int damage;

        [ProtoMember(8)]
        public int ai_id;
    }
}
