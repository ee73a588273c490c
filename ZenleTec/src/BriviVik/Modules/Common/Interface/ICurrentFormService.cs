/*
 * Declares one operation, Close, for whatever form implements this contract.
 */
namespace BriviVik.Modules.Common.Interface
{
    public interface ICurrentFormService
    {
        void Close();
    }
}
