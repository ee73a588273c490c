/*
 * Declares two separate contracts for quote boards: export takes one option object, while import
 * takes an option object and hands back messages through an out list.
 */
using System.Collections.Generic;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Interfaces
{
    public interface IQuoteBoardExportService
    {
        void Export(QuoteBoardExportOption quoteBoardExportSetting);
    }
    public interface IQuoteBoardImportService
    {
        void Import(QuoteBoardImportOption quoteBoardImportOption, out List<string> msgList);
        void ImportQuoteItem(CustomQuoteItem custBoard, bool overrideOnGoods);
    }

}
