/*
 * Run state with implicit values: Start 0, Stop 1, Cancel 2.
 */
namespace BriviVik.Modules.Entities
{
    public enum EStartStatus
    {
        Start,
        Stop,
        Cancel
    }
}
