/*
 * Three custom quote field slots, numbered from zero.
 */
namespace BriviVik.Modules.Entities
{
    using CyvaNix;

    public enum QuoteCustomField
    {
        CustomField1 = 0,
        CustomField2,
        CustomField3
    }
}
