/*
 * A shared, MEF-exported column provider for variable-quote views. GetColumns rebuilds the list of
 * field names from GetVarSysField. It then builds one tree root per user template and fills the
 * root with summary, extended-data and index nodes from DropColumnHelper. The roots are added to
 * the selection view's TreeMenu rather than returned. GetThisColumns turns the field names
 * collected by the latest GetColumns call into header fields. It needs GetColumns to run first,
 * and every caller of the shared instance sees the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using ZenleTec.Services.TradeUnit;
using System.ComponentModel.Composition;
using System.ComponentModel;
using DalnoTia.Modules.Quote.IView;
using ZenleTec.Modules.Entities.TradeUnit.Quote;
using ZenleTec.Modules.Entities.TradeUnit.Quote.UnitBase;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Services.Quotes;
using BriviVik.Common;
using BriviVik.Modules.Services;
using BriviVik.Common.Events;
using System.Data;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities.QuoteViews;
using System.Windows.Forms;
using BriviVik.Modules.Entities.TradeUnit.Quote;
using BriviVik.Modules.Entities.TradeUnit;
using ZenleTec.Services.Tactic;
using DalnoTia.Modules.Quote.Model.Var.Templates;
using DalnoTia.Modules.Quote.ViewModel.Templates;
using DalnoTia.Modules.Quote.Model;

namespace DalnoTia.Modules.Quote.ViewModel.Var
{
    [Export(typeof(IColumnProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class QuoteVarColumnProvider : ColumnProviderBase
    {
        public static readonly string VolTipRecUniqueId = "ZenleTec.ProfessionalTradeUnit.TBVolTipRec";

        /// <summary>
        /// 显示的列名所需要的内核列名
        /// </summary>
        List<string> lstViewField = new List<string>();


        static readonly string sPrefix = string.Empty;

        /// <summary>
        /// Same text as the ColumnFieldType IndexData and ExData prefixes.
        /// </summary>
        public static readonly string FiledNameIndexPrefix = @"IndexData.";
        public static readonly string FiledNameExDataPrefix = @"ExData.";
        public static readonly string FiledNameUserFormulaPrefix = "UF";

        public override IEnumerable<ColumnCategoryItem> GetColumns(TradeUnitInfo tradeUnitInfo)
        {
            SelectItemModule _DropSelectItemService = ServiceLocator.Current.GetInstance<SelectItemModule>();
            IView.ISelectNodeItemView view = ServiceLocator.Current.GetInstance<IView.ISelectNodeItemView>(DropColumnSelectionService.ContractName);

            string strLanguage = "cn";

            // Cleared first so that repeated calls rebuild the list instead of adding to it.
            lstViewField.Clear();

            foreach (Stru_ColumnInfo i in GetVarSysField())
            {
                lstViewField.Add(i.sShowColumnName);
            }

            var theTemplateOfCurrentUser = VarTemplateManager.GetUserColumns();
            //将模板处理成树节点，并放到树菜单上
            for (int i = 0; i < theTemplateOfCurrentUser.Count; i++)
            {
                SelectNode rootNode = new SelectNode() { Title = theTemplateOfCurrentUser[i].Name };
                rootNode.Children = new List<SelectNode>();

                string sType = theTemplateOfCurrentUser[i].QuickQuoteType;//快捷键的类别（盘口、分笔、扩展分笔、多周期）
                var headField = theTemplateOfCurrentUser[i].MHeaderField;

                
                #region 处理非盘口数据

                SelectNode node = null;

                // Compared case-insensitively. Multi-cycle templates get BasicData, ExData and
                // Index children. Other templates also get an Axis summary first, but only when
                // "BasicData.AvgPrice" is not among the system fields. ExData and Index nodes are
                // added only when they are not null.
                if (string.Compare(sType, BriviVik.Common.Resources.MultiCycQ, true) == 0)
                {
                    node = DropColumnHelper.SelectSummary("BasicData.", CommonModule.Instance.VarDefAuthor, headField, tradeUnitInfo);
                    rootNode.Children.Add(node);

                    
                    SelectNode node2Ex = DropColumnHelper.SelectExData(FiledNameExDataPrefix, CommonModule.Instance.VarDefAuthor, headField, tradeUnitInfo);
                    if (node2Ex != null)
                    {
                        rootNode.Children.Add(node2Ex);
                    }
                    
                    SelectNode node2 = DropColumnHelper.SelectIndex(FiledNameIndexPrefix, CommonModule.Instance.VarDefAuthor, headField, tradeUnitInfo);
                    if (node2 != null)
                    {
                        rootNode.Children.Add(node2);
                    }                    
                  
                }
                else 
                {
                    if (lstViewField.Contains("BasicData.AvgPrice")==false)
                    {
                        node = DropColumnHelper.SelectSummary("Axis.", CommonModule.Instance.VarDefAuthor, headField, tradeUnitInfo);
                        rootNode.Children.Add(node);
                    }
                    node = DropColumnHelper.SelectSummary("BasicData.", CommonModule.Instance.VarDefAuthor, headField, tradeUnitInfo);
                    rootNode.Children.Add(node);
                    
                    node = null;
                    node = DropColumnHelper.SelectExData(FiledNameExDataPrefix, CommonModule.Instance.VarDefAuthor, headField, tradeUnitInfo);
                    if (node != null)
                    {
                        rootNode.Children.Add(node);
                    }

                    SelectNode node2 = DropColumnHelper.SelectIndex(FiledNameIndexPrefix, CommonModule.Instance.VarDefAuthor, headField, tradeUnitInfo);
                    if (node2 != null)
                    {
                        rootNode.Children.Add(node2);
                    }                    
                }

                #endregion

                if (rootNode.Children.Count > 0)
                {
                    view.TreeMenu.Add(rootNode);
                }
            }
            // The tree is delivered through view.TreeMenu, so callers receive null.
            return null;
        }

        /// <summary>
        /// Example: the fields ["B", "A", "B"] become two header fields, A and B, in the order
        /// VarFieldComparer sets. ColumnItemListViewModel then turns them into column items for
        /// this provider.
        /// </summary>
        public override IEnumerable<IHeaderField> GetThisColumns()
        {
            List<VarColumnHeaderField> list = new List<VarColumnHeaderField>();
            var comparer = new QuoteColumnProvider.VarFieldComparer();
            lstViewField.Distinct().OrderBy(file => file, comparer).ToList().ForEach(file => 
            {
                list.Add(new VarColumnHeaderField(file));
            });
            var listModel = new ColumnItemListViewModel(list, false, null);
            return listModel.GetColumnItems(this);
        }
    }
}
