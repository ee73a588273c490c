/*
 * Contract for objects that release or reset their state through Cleanup.
 */
namespace BriviVik.Common.Interface {
    public interface ICleanup {
        void Cleanup();
    }
}
