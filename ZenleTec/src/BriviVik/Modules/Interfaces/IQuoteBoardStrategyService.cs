/*
 * Declares removal and closing of documents in the tactic MDI host, with removal reporting the
 * deleted document keys back to the caller through a ref list.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.Interfaces
{
    public interface IQuoteBoardStrategyService
    {
        //移除TAC窗口list
        void RemoveDocumentsOnTacticMDI(List<StrategyCodeKey> listFunc, List<StrategyCodeKey> listFormular,ref List<string> alDeletedDocKey);
        //关闭TAC窗口
        void CloseDocumentOnTacticMDI(List<string> listDocKey);
    }
}
