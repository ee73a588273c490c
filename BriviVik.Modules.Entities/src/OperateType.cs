/*
 * Operation kinds whose Description holds the lowercase text of each name.
 */
namespace BriviVik.Modules.Entities
{
    using System.ComponentModel;

    public enum OperateType
    {
        [Description("open")]
        Open,
        [Description("close")]
        Close,
        [Description("active")]
        Active
    }   
}
