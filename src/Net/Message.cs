using System;
using System.IO;
using ProtoBuf;
using tf;

namespace Net
{
    /// <summary>
    /// One reply from the server: its head (command and server time) and its protobuf body.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// The head of a reply: the command number and the server's time, in Unix seconds.
        /// </summary>
        public class MessageHead
        {
            public CSCmdType cmd;
            public uint timestamp;
        }

        public MessageHead Head { get; private set; }

        byte[] body;

        public Message(CSCmdType cmd, uint timestamp, byte[] body)
        {
            Head = new MessageHead();
            Head.cmd = cmd;
            Head.timestamp = timestamp;
            this.body = body;
        }

        /// <summary>
        /// Decodes the body as T. An empty body is a message with every field at its default; a
        /// missing or undecodable body gives null.
        /// </summary>
        public T Body<T>() where T : class
        {
            if (body == null)
            {
                return null;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(body))
                {
                    return Serializer.Deserialize<T>(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
