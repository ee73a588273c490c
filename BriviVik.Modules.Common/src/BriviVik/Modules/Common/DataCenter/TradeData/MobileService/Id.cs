/*
 * Base types for the id-keyed request and reply messages. Requests get their Id set through
 * deserialization. Replies fix the Id at construction and may carry a typed Data payload, or an
 * object payload through ReplyByIdO.
 */
namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService
{
    public abstract class ReqById
    {
        protected ReqById() { }

        public long Id { get; set; }
    }

    public abstract class ReplyById
    {
        public ReplyById(long id)
        {
            Id = id;
        }

        public long Id { get; }
    }

    public class ReplyById<T> : ReplyById
    {
        public ReplyById(long id) : base(id)
        {
        }

        public ReplyById(long id, T data) : base(id)
        {
            Data = data;
        }

        public T Data { get; set; }
    }

    public sealed class ReplyByIdO : ReplyById<object>
    {
        public ReplyByIdO(long id) : base(id)
        {
        }

        public ReplyByIdO(long id, object data) : base(id, data)
        {
        }
    }
}
