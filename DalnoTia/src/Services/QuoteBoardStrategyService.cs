using System.Collections.Generic;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Interfaces;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Tactic.Views;

namespace DalnoTia.Services
{
    /// <summary>
    /// 行情看板对策略编辑器(TAC窗口)中已打开文档的操作; 在App.Init中导出.
    /// </summary>
    public class QuoteBoardStrategyService : IQuoteBoardStrategyService
    {
        /// <summary>
        /// 移除所给函数/公式已打开的TAC窗口, 被关闭文档的Key加入alDeletedDocKey
        /// </summary>
        public void RemoveDocumentsOnTacticMDI(List<StrategyCodeKey> listFunc, List<StrategyCodeKey> listFormular, ref List<string> alDeletedDocKey)
        {
            var tacticViewModel = ServiceLocator.Current.GetInstance<TacticViewModel>();
            var listDocKey = new List<string>();
            CollectOpenedDocuments(tacticViewModel, listFunc, ETacticsCategory.Func, listDocKey);
            CollectOpenedDocuments(tacticViewModel, listFormular, ETacticsCategory.Formular, listDocKey);
            alDeletedDocKey.AddRange(listDocKey);
            CloseDocumentOnTacticMDI(listDocKey);
        }

        /// <summary>
        /// 关闭TAC窗口
        /// </summary>
        public void CloseDocumentOnTacticMDI(List<string> listDocKey)
        {
            ServiceLocator.Current.GetInstance<TacticViewModel>().RemoveDocument(listDocKey);
        }

        private static void CollectOpenedDocuments(TacticViewModel tacticViewModel, List<StrategyCodeKey> keys, ETacticsCategory category, List<string> listDocKey)
        {
            if (keys == null)
                return;
            foreach (var key in keys)
            {
                var document = tacticViewModel.GetOpenedDocumentViewModel(key.Code, category, key.Author);
                if (document != null)
                {
                    document.CloseByDelete = true;
                    listDocKey.Add(document.Key);
                    tacticViewModel.CloseOpenedTacticDocument(document);
                }
            }
        }
    }
}
