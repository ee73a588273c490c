/*
 * Gives access to a TemplateColumnItem through Data, together with a string Id.
 */
using DalnoTia.Modules.Quote.Model;

namespace DalnoTia.Modules.Quote.ViewModel.Templates
{
    /// <summary>
    /// 是否包含 <c>TemplateColumnItem</c>
    /// </summary>
    public interface IHasColumn
    {
        TemplateColumnItem Data { get; }
        string Id { get; }
    }
}
