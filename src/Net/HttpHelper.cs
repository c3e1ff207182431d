using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ProtoBuf;
using tf;

namespace Net
{
    /// <summary>
    /// The game's client of the server. A request is an HTTP POST to the URL of
    /// Resources/Settings/server (JSON {"url": ...}) with the command number in the X-Cmd header
    /// and the protobuf bytes of the request as body. The reply carries its command (the request's
    /// + 1) in X-Cmd, the server's Unix time in X-Timestamp and the protobuf bytes of the response
    /// as body. Replies are queued by the HTTP task and handed out on the main thread by Update,
    /// to the request's callback when it has one, otherwise to the listeners of the reply's
    /// command. A failed call (no connection, a status other than 200, the timeout) hands out a
    /// null message for the request's reply command.
    /// </summary>
    public class HttpHelper
    {
        public delegate void HandlerDelegate(Message msg);

        public const string CmdHeader = "X-Cmd";
        public const string TimestampHeader = "X-Timestamp";
        public const float DefaultTimeout = 10f;

        static HttpHelper hh;
        public static HttpHelper HH
        {
            get
            {
                if (hh == null)
                {
                    hh = new HttpHelper();
                }
                return hh;
            }
        }

        class Reply
        {
            public CSCmdType cmd;
            public Message message;
            public HandlerDelegate callback;
        }

        static readonly HttpClient client = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

        Dictionary<CSCmdType, HandlerDelegate> listeners = new Dictionary<CSCmdType, HandlerDelegate>();
        ConcurrentQueue<Reply> replies = new ConcurrentQueue<Reply>();
        string url;

        /// <summary>
        /// The server URL; read from the settings file on first use.
        /// </summary>
        public string Url
        {
            get
            {
                if (url == null)
                {
                    string text = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Settings/server").text;
                    using (JsonDocument doc = JsonDocument.Parse(text))
                    {
                        url = doc.RootElement.GetProperty("url").GetString();
                    }
                }
                return url;
            }
            set { url = value; }
        }

        public void AddListener(CSCmdType cmd, HandlerDelegate handler)
        {
            HandlerDelegate current;
            listeners.TryGetValue(cmd, out current);
            listeners[cmd] = current + handler;
        }

        public void RemoveListener(CSCmdType cmd, HandlerDelegate handler)
        {
            HandlerDelegate current;
            if (listeners.TryGetValue(cmd, out current))
            {
                current -= handler;
                if (current == null)
                {
                    listeners.Remove(cmd);
                }
                else
                {
                    listeners[cmd] = current;
                }
            }
        }

        public void SendMsg(CSCmdType cmd, object body, bool wait = false)
        {
            Send(cmd, body, null, DefaultTimeout);
        }

        public void SendMsg(CSCmdType cmd, object body, HandlerDelegate callback, bool wait = false, float timeout = DefaultTimeout)
        {
            Send(cmd, body, callback, timeout);
        }

        void Send(CSCmdType cmd, object body, HandlerDelegate callback, float timeout)
        {
            byte[] bytes;
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(stream, body);
                bytes = stream.ToArray();
            }
            string target = Url;
            Task.Run(() => Post(target, cmd, bytes, callback, timeout));
        }

        async Task Post(string target, CSCmdType cmd, byte[] bytes, HandlerDelegate callback, float timeout)
        {
            Reply reply = new Reply();
            reply.cmd = cmd + 1;
            reply.callback = callback;
            try
            {
                using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout)))
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, target))
                {
                    request.Headers.Add(CmdHeader, ((int)cmd).ToString());
                    request.Content = new ByteArrayContent(bytes);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-protobuf");
                    using (HttpResponseMessage response = await client.SendAsync(request, cts.Token))
                    {
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            byte[] data = await response.Content.ReadAsByteArrayAsync(cts.Token);
                            IEnumerable<string> values;
                            int resCmd;
                            if (response.Headers.TryGetValues(CmdHeader, out values) && int.TryParse(values.First(), out resCmd))
                            {
                                reply.cmd = (CSCmdType)resCmd;
                            }
                            uint timestamp = 0;
                            if (response.Headers.TryGetValues(TimestampHeader, out values))
                            {
                                uint.TryParse(values.First(), out timestamp);
                            }
                            reply.message = new Message(reply.cmd, timestamp, data);
                        }
                    }
                }
            }
            catch (Exception)
            {
                reply.message = null;
            }
            replies.Enqueue(reply);
        }

        /// <summary>
        /// Hands out the replies that have arrived; called once a frame on the main thread.
        /// </summary>
        public void Update()
        {
            Reply reply;
            while (replies.TryDequeue(out reply))
            {
                if (reply.callback != null)
                {
                    reply.callback(reply.message);
                }
                else
                {
                    HandlerDelegate handlers;
                    if (listeners.TryGetValue(reply.cmd, out handlers))
                    {
                        handlers(reply.message);
                    }
                }
            }
        }
    }
}
