/*
 * Two request body bases share a Topic string. The generic one adds a typed Data payload, and the
 * non-generic one starts Topic empty and leaves Data to its subclasses.
 */
namespace BriviVik.Modules.Entities
{
    public class MobileRequestBodyBase<T>
    {
        public string Topic
        {
            get;
            set;
        }

        public T Data
        {
            get;
            set;
        }
    }

    public class MobileRequestBodyBase
    {
        public MobileRequestBodyBase()
        {
            this.Topic = string.Empty;
        }

        public string Topic
        {
            get;
            set;
        }
    }
}
