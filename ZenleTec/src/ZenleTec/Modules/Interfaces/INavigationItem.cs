/*
 * Describes one navigation entry: its order, settings, function model, layout and document type,
 * plus a Click event carrying the item.
 */
using System;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Interfaces
{
    public interface INavigationItem
    {
        int Seq { get; set; }
        CNavItemSetting Info { get; }

        CFuncModel FuncModel { get; set; }
        CWorkSpaceLayout Layout { get; set; }

        EDocumentType DocuemtnType { get; set; }

        event EventHandler<INavigationItem> Click;
    }
}
