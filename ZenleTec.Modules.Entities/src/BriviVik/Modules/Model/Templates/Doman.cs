/*
 * Enums naming what a K-chart template relates to and whether a template is user- or system-owned.
 */
namespace BriviVik.Modules.Model.Templates
{
    public enum EKChartRelationFlag
    {
        None = 0,
        BigCategory = 1,
        Exchange = 2,
        Classify = 3,
        Plate = 4,
        /// <summary>
        /// Breeding takes 5 and QuotesType 6 by implicit increment.
        /// </summary>
        Breeding,
        QuotesType
    }

    public enum TemplateOwner
    {
        USER = 0,
        SYSTEM = 1
    }
}
