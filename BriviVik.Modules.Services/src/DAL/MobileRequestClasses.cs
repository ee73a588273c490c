/*
 * Request types that carry a topic and a JSON payload. The shared base holds both, a one-way
 * request adds a numeric request id, and a request body adds a reply message that the handler base
 * fills in.
 */
using Newtonsoft.Json;
using BriviVik.Modules.Services.Futures;
using torsafen;

namespace BriviVik.Modules.Services.DAL
{
    /// <summary>
    /// 单向命令
    /// </summary>
    public class MobileOnewayRequest : MobileRequestBase
    {
        public long RequestId { get; }

        public MobileOnewayRequest(string topic, string json, long reqId) : base(topic, json)
        {
            RequestId = reqId;
        }
    }

    public abstract class MobileRequestBase
    {
        public string Topic { get; }
        public string Json { get; }

        public MobileRequestBase(string topic, string json)
        {
            Topic = topic;
            Json = json;
        }
    }
    public class MobileRequestBody : MobileRequestBase
    {
        public MobileRequestBody(string topic, string json, AppMessageClr reply) : base(topic, json)
        {
            Reply = reply;
        }

        /// <summary>
        /// This is the reply object handed in by the caller. MobileRequestHandleServiceBase writes
        /// its content and errorMsg, so it must be non-null when a result or an error is set.
        /// </summary>
        public AppMessageClr Reply { get; }
    }

    public sealed class ReqWrapper<T>
    {
        /// <summary>
        /// A plain wrapper that exposes one settable Data property and has no behavior of its own.
        /// </summary>
        public T Data { get; set; }
    }
}
