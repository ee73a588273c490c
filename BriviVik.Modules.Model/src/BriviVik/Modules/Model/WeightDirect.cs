/*
 * Short and Long directions, where Short is 0 and Long is 1.
 */
namespace BriviVik.Modules.Model
{
    public enum WeightDirect
    {
        Short,
        Long
    }
}
