/*
 * Three-valued option for selecting settlement dates in queries.
 */
namespace BriviVik.Modules.Smart.Model
{
        public enum QSettleDateType
        {
            EndToNow,
            MissingDate,
            Custom
        };
}
