/*
 * Generic contract for types that copy their state from another T.
 */
namespace ZenleTec.Services.Model.AccountRecord
{
    public interface IAccountFunction<T>
    {
        void Copy(T Item);
    }
}
