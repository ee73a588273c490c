using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.StrategyCreator;
using CalvaVia.Common;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.TradeUnit.Views;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using CalvaVia.View.Common;
using CyvaNix.Common;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Services.Model.Authen;
using ZenleTec.Services.Tactic;

namespace CalvaVia.Services
{
    /// <summary>
    /// 客户端(TBMarket/DalnoTia)的模块服务: 公共的成员由CydaVik.Services.CModuleService提供,
    /// 下单类窗口经CalvaVia.Common.Common打开
    /// </summary>
    public class CModuleService : CydaVik.Services.CModuleService, IModuleService
    {
        public void ShowSuperOrderForm(Form owner, NativeCodeID? codeId = null)
        {
            CalvaVia.Common.Common.ShowSuperOrderForm(owner, codeId);
        }

        public void ShowCompositionCalcForm(object ownerElement, List<NativeCodeID> codeIdList = null)
        {
            CalvaVia.Common.Common.ShowCompositionCalcForm(ClientHelper.GetOwnerForm(ownerElement), codeIdList);
        }

        public void ShowCoverPosition(object ownerElement, NativeCodeID codeId, PositionSizeEntity pse = null)
        {
            CalvaVia.Common.Common.ShowCoverPositionWindow(ownerElement, codeId, pse);
        }

        public void ShowQuickOrder(Control owner, NativeCodeID codeID, double price, bool isBuy)
        {
            CalvaVia.Common.Common.ShowQuickOrder(owner, codeID, price, isBuy);
        }

        public void ShowPlaceOrder(object ownerElement, NativeCodeID? codeId = null, bool setCover = false)
        {
            CalvaVia.Common.Common.ShowPlaceOrderWindow(ClientHelper.GetOwnerForm(ownerElement), codeId.HasValue ? new List<NativeCodeID>() { codeId.Value } : null, setCover);
        }

        public void ShowPlaceOrder(object ownerElement, List<NativeCodeID> lsCodes = null, bool setCover = false)
        {
            CalvaVia.Common.Common.ShowPlaceOrderWindow(ClientHelper.GetOwnerForm(ownerElement), lsCodes, setCover);
        }

        public void ShowPlaceOrder(Form owner, NativeCodeID? codeId, double openPrice, bool isBuy)
        {
            CalvaVia.Common.Common.ShowPlaceOrderWindow(owner, codeId, openPrice, isBuy);
        }

        public void ShowPlaceOrder(Form owner, List<PositionSizeEntity> ps, EPositionOperater po, double? value = null)
        {
            CalvaVia.Common.Common.ShowPlaceOrderWindow(owner, ps, po, value);
        }

        public void ShowMarginOrder(object ownerElement, NativeCodeID? codeId = null)
        {
            CalvaVia.Common.Common.ShowMarginOrderWindow(ClientHelper.GetOwnerForm(ownerElement), codeId);
        }

        public void ShowBatchOrder(object ownerElement, List<NativeCodeID> codeIdList)
        {
            CalvaVia.Common.Common.ShowBatchOrder(codeIdList, ownerElement);
        }

        public void ShowNormalPlaceOrderWindow(object ownerElement, NativeCodeID codeId)
        {
            CalvaVia.Common.Common.ShowNormalPlaceOrderWindow(ownerElement, codeId);
        }

        public void ShowAdjustPositionPlaceOrderByCodeIDWindow(object ownerElement, NativeCodeID codeId)
        {
            CalvaVia.Common.Common.ShowAdjustPositionPlaceOrderByCodeIDWindow(ownerElement, codeId);
        }

        public void ShowAdjustPlaceOrderByAccWindow(object ownerElement, List<NativeTradeAccountID> tradeAccList)
        {
            CalvaVia.Common.Common.ShowAdjustPlaceOrderByAccWindow(ownerElement, tradeAccList);
        }

        public List<NativeCodeID> AddToBatchOrder(List<BoCP> codeIdList, object owner, bool IsSyncDirect, bool isDefWeight)
        {
            return CalvaVia.Common.Common.AddToBatchOrder(codeIdList, owner, IsSyncDirect, isDefWeight);
        }

        /// <summary>
        /// 头寸计算
        /// </summary>
        public void ShowCalculator(object ownerElement, NativeCodeID codeID)
        {
            CalvaVia.Common.Common.ShowPositionCalculation(ownerElement, codeID);
        }

        public void ShowModePlaceOrderWindow(object ownerElement, List<NativeCodeID> codeIds, List<NativeTradeAccountID> tradeAccIDs)
        {
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(ownerElement, null, null, codeIds, tradeAccIDs, null);
        }

        public void ShowModePlaceOrderWindow(object ownerElement, List<NativeCodeID> codeIds, List<NativeTradeAccountID> tradeAccIDs, CPatternItem patternItem, bool isOrderJumpAccount = true)
        {
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(ownerElement, null, null, codeIds, tradeAccIDs, patternItem, isShowSuccessGoto: isOrderJumpAccount);
        }

        public void SaveWorkspace(Form formPage, bool notPop)
        {
            AppHelper.CMainForm.SaveWorkspace(formPage, notPop);
        }

        #region 模块窗口

        /// <summary>
        /// 以模块项打开窗口(模块类由ModuleItem.ModuleClass反射创建)
        /// </summary>
        private Form ShowModuleForm(ModuleItem moduleItem, Form owner = null, bool isShowDialog = false)
        {
            return FormHelper.ShowForm(moduleItem, owner ?? AppHelper.MainForm, isShowDialog);
        }

        /// <summary>
        /// 以模块项建出模块, 显示前由init把参数交给模块
        /// </summary>
        private Form ShowModuleForm<T>(ModuleItem moduleItem, Action<T> init, Form owner = null) where T : class
        {
            BaseUserControl uc = FormHelper.CreateBaseUserControl(moduleItem);
            T module = uc?.ModuleContent as T;
            if (module == null) { return null; }
            init(module);
            return FormHelper.ShowForm(moduleItem, uc, owner ?? AppHelper.MainForm);
        }

        /// <summary>
        /// 打开系统页(已打开则激活)
        /// </summary>
        private void OpenSysPage(ModuleItem pageModuleItem)
        {
            AppHelper.CMainForm.OpenPage(pageModuleItem, false, false);
        }

        public override void ShowDocument(UserControl userControl, string documentType, object viewModel, ModuleItem moduleItem)
        {
            IDocumentContent document = viewModel as IDocumentContent;
            ModuleItem item = moduleItem.Clone() as ModuleItem;
            if (document != null && document.Title != null)
            {
                item.ModuleTitle = document.Title.ToString() + ReadDocumentIndex(documentType);
            }
            FormHelper.ShowForm(item, userControl as BaseUserControl, AppHelper.MainForm, false, true);
        }

        public Form ShowForm(ModuleItem moduleItem, IUserControl uc, Form owner, bool isShowDialog = false, bool isSetMDI = false, bool showMinimizeBox = true, bool showMaximizeBox = true, bool confirmClose = false)
        {
            return FormHelper.ShowForm(moduleItem, uc as BaseUserControl, owner, isShowDialog, isSetMDI, showMinimizeBox, showMaximizeBox, confirmClose);
        }

        public Form CreateUserControlForm(UserControl userControl, FormOptions formOptions)
        {
            return FormHelper.CreateUserControlForm(userControl, formOptions);
        }

        public Form CreateUserControlForm(UserControl userControl, Form owner, bool isDialog = false)
        {
            return FormHelper.CreateUserControlForm(userControl, owner, isDialog);
        }

        /// <summary>
        /// 没有推广内容可提示时允许继续
        /// </summary>
        public bool CheckShowPromotion(List<Tuple<string, string>> typeKeyList)
        {
            return true;
        }

        public UserControl GetUserControl(ModuleUserControlID userControlID)
        {
            switch (userControlID)
            {
                case ModuleUserControlID.CodeTypePositionListUc:
                    return FormHelper.CreateBaseUserControl(ModuleItemConstant.CodeTypePositionList);
                case ModuleUserControlID.OrderTradeList:
                    return FormHelper.CreateBaseUserControl(ModuleItemConstant.OrderTradeList);
                default:
                    return null;
            }
        }

        public bool MaximizeOrRestoreModule(IUserControl uc)
        {
            Form form = (uc as Control)?.FindForm();
            if (form == null || form == AppHelper.MainForm) { return false; }
            form.WindowState = form.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
            return true;
        }

        public void CloseModule(IUserControl uc)
        {
            UserControl control = uc as UserControl;
            if (control == null) { return; }
            Form form = control.FindForm();
            if (form is BaseForm)
            {
                form.Close();
            }
            else
            {
                AppHelper.CMainForm.RemoveDocumentByControl(control);
            }
        }

        public void ShowF10Details(NativeCodeID codeId, bool isFloat = false)
        {
            if (isFloat)
            {
                ShowModuleForm(ModuleItemConstant.F10DetailsView);
            }
            else
            {
                OpenSysPage(ModuleItemConstant.F10DetailsPage);
            }
            ServiceLocator.Current.GetInstance<ZenleTec.Modules.Sys.Views.F10DetailsViewModel>().ShowF10Details(codeId);
        }

        /// <summary>
        /// 打开公式管理
        /// </summary>
        public void ShowTacticEditor(string code, string author, bool isFloat = false)
        {
            if (isFloat)
            {
                ShowModuleForm(ModuleItemConstant.TacticView);
            }
            else
            {
                OpenSysPage(ModuleItemConstant.TacticViewPage);
            }
            if (!string.IsNullOrEmpty(code))
            {
                ServiceLocator.Current.GetInstance<ZenleTec.Modules.Tactic.Views.TacticViewModel>().ShowTacticDocument(code, author);
            }
        }

        public void ShowPatternMonitor()
        {
            OpenSysPage(ModuleItemConstant.PatternPagesViewPage);
        }

        public void ShowUserPatternMonitor()
        {
            OpenSysPage(ModuleItemConstant.PatternMonitoresViewPage);
        }

        public void ShowPatternHighFreqMonitor()
        {
            OpenSysPage(ModuleItemConstant.PatternHighFreqConstitutePage);
        }

        public void ShowUserPatternHighFreqMonitor()
        {
            OpenSysPage(ModuleItemConstant.PatternHighFreqConstitutePage);
        }

        public void ShowStrategyCreatorPage()
        {
            OpenSysPage(ModuleItemConstant.StrategyCreatorPage);
        }

        public void ShowCommoditySetting(Form owner, NativeCodeID codeId)
        {
            ShowSysSettings(ModuleItemConstant.GlobalContractSettings);
        }

        public void ShowQueryPosition(object ownerElement, List<NativeCodeID> codeIdList)
        {
            ShowModuleForm<DalnoTia.Modules.Account.View.Group.AccountPosition>(ModuleItemConstant.AccountPosition, m => m.SetPositionList(codeIdList), ClientHelper.GetOwnerForm(ownerElement));
        }

        /// <summary>
        /// 持仓列表对话框, 确定时psList为选中的持仓
        /// </summary>
        public DialogResult ShowDialogQueryPosition(object ownerElement, EShowTradeAccountMode showTradeAccountMode, ref List<PositionSizeEntity> psList)
        {
            DalnoTia.Modules.Account.View.DataList.PositionList list = new DalnoTia.Modules.Account.View.DataList.PositionList(showTradeAccountMode, false) { Dock = DockStyle.Fill };
            if (!DialogWithOk(list, "持仓", new System.Drawing.Size(900, 420)))
            {
                return DialogResult.Cancel;
            }
            psList = list.GetSelectedRows();
            return DialogResult.OK;
        }

        public void ShowAccountPosition(List<NativeCodeID> codeIdList)
        {
            ShowModuleForm<DalnoTia.Modules.Account.View.Group.AccountPosition>(ModuleItemConstant.AccountPosition, m => m.SetPositionList(codeIdList));
        }

        public void ShowComprehensiveQuery(NativeTradeAccountID choseTradeAcc)
        {
            ShowModuleForm<DalnoTia.Modules.Account.View.Group.ComprehensiveQuery>(ModuleItemConstant.ComprehensiveQuery, m => m.SetChoseTradeAccount(choseTradeAcc));
        }

        public void ShowAddToBatchOrder(object ownerElement, List<NativeCodeID> codeIdList)
        {
            ShowBatchOrder(ownerElement, codeIdList);
        }

        public void ShowModePlaceOrderWindow(object ownerElement, List<PositionSizeEntity> positions, CPatternItem patternItem, string strResetSide)
        {
            List<NativeCodeID> codeIds = positions?.Select(p => p.CodeID).Distinct().ToList();
            List<NativeTradeAccountID> accIds = positions?.Select(p => p.GetTradeAccountID()).Distinct().ToList();
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(ownerElement, null, null, codeIds, accIds, patternItem);
        }

        public void ShowModePlaceOrderWindow(object ownerElement, List<PmVolumnData> pmVolumns, CPatternItem patternItem, string strResetSide)
        {
            List<NativeCodeID> codeIds = pmVolumns?.Select(p => p.Goods).Distinct().ToList();
            List<NativeTradeAccountID> accIds = pmVolumns?.Select(p => p.AccountId).Distinct().ToList();
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(ownerElement, null, null, codeIds, accIds, patternItem);
        }

        public void ShowCloneModePlaceOrder(PatternUnitModel patternUnit, CPatternItem patternItem)
        {
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(AppHelper.MainForm, null, null, null, null, patternItem);
        }

        public void ShowChangePriceModePlaceOrder(object ownerElement, OrderTradeEntity orderEntity, double price, bool bShowParam, CPatternItem patternItem)
        {
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(ownerElement, null, null, new List<NativeCodeID>() { orderEntity.CodeID }, new List<NativeTradeAccountID>() { orderEntity.TradeAccount }, patternItem);
        }

        public void ShowAppendPriceModePlaceOrder(object ownerElement, OrderTradeEntity orderEntity, CPatternItem patternItem)
        {
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(ownerElement, null, null, new List<NativeCodeID>() { orderEntity.CodeID }, new List<NativeTradeAccountID>() { orderEntity.TradeAccount }, patternItem);
        }

        public Form ShowCustomIndexCode(Form owner, string indexKey)
        {
            UserControl uc = GetUserControl(ModuleUserControlID.CustomIndexCodeUC);
            return uc == null ? null : FormHelper.ShowUserControl(uc, new FormOptions(uc.Text, uc.Size, false, owner));
        }

        public DialogResult ShowContractTree(object control, ref List<NativeCodeID> checkedCodeIDList)
        {
            ContractTree tree = new ContractTree();
            tree.CheckedCodeIDList = checkedCodeIDList;
            DialogResult result = FormHelper.DialogUserControl(tree, new FormOptions("选择合约", tree.Size, true, ClientHelper.GetOwnerForm(control)));
            if (result == DialogResult.OK)
            {
                checkedCodeIDList = tree.CheckedCodeIDList;
            }
            return result;
        }

        public Form ShowConfirmPlaceOrder(object viewModel, PlaceOrderPane placeOrderPane, out IConfirmPlaceOrder confirmOrderUc)
        {
            ConfirmPlaceOrder uc = new ConfirmPlaceOrder(viewModel, placeOrderPane);
            confirmOrderUc = uc;
            return FormHelper.CreateUserControlForm(uc, new FormOptions("下单确认", uc.Size, true, AppHelper.MainForm));
        }

        public void ShowKChartUserControl(TradeUnitModel tradeuit, ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType quoteType = ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType.ByGoodsSetting, bool withUnit = false)
        {
            foreach (TradeGoodsModel goods in tradeuit.Goods)
            {
                ShowTradeChart(goods.Code.GetCodeID().id, true);
            }
        }

        public int OneTimeOpenKChartLimit { get { return 10; } }

        public void ShowMultiKLine(ModuleItem moduleItem, IControlFactory factory, int total, int startIndex, int pageMax)
        {
            for (int i = startIndex; i < total && i < startIndex + pageMax; i++)
            {
                BaseUserControl uc = factory.Create(i) as BaseUserControl;
                if (uc != null)
                {
                    FormHelper.ShowForm(moduleItem, uc, AppHelper.MainForm, false, true);
                }
            }
        }

        #endregion

        #region 工作区

        public Dictionary<string, List<object>> GetDTTradeUnitServices()
        {
            // 各工作区中策略单元页的交易服务（策略监控、策略汇总由此遍历交易单元）
            return GetDTSpaceModuleList<TradeUnitView>().ToDictionary(kv => kv.Key, kv => kv.Value.Select(c => (object)c.ViewModel.ProgramTradeService).ToList());
        }

        public bool IsCurrentPageModuleCanModify()
        {
            BelriVia.Core.Interface.IPage page = AppHelper.CMainForm.CurrentPageForm as BelriVia.Core.Interface.IPage;
            return page != null && !page.IsSystemWorkspaces;
        }

        public List<T> GetModuleList<T>(string workspaceName)
        {
            Form page = AppHelper.CMainForm.GetPageForm(workspaceName);
            return GetPageModuleList<T>(page);
        }

        public List<T> GetPageModuleList<T>(object page)
        {
            List<T> ls = new List<T>();
            Control control = page as Control;
            if (control != null)
            {
                foreach (Control child in control.Controls)
                {
                    if (child is T) { ls.Add((T)(object)child); }
                    ls.AddRange(GetPageModuleList<T>(child));
                }
            }
            return ls;
        }

        public void OpenPage(string workspaceName)
        {
            Form page = AppHelper.CMainForm.GetPageForm(workspaceName);
            if (page != null)
            {
                page.Activate();
                return;
            }
            ModuleItem item = ModuleItemConstant.OpenCustomPage.Clone() as ModuleItem;
            item.ModuleTitle = workspaceName;
            AppHelper.CMainForm.OpenPage(item, false, false);
        }

        public void SetWorkspaceFlag(Form formPage, bool isCloseNotPopSave)
        {
            BelriVia.Core.View.Page.FormPage page = formPage as BelriVia.Core.View.Page.FormPage;
            if (page != null)
            {
                page.IsCloseNotPopSave = isCloseNotPopSave;
            }
        }

        public void ActivateQuotesType(QuotesType quotesType)
        {
            ActivateQuotesType(quotesType, default(NativeCodeID));
        }

        /// <summary>
        /// 键盘精灵可搜索的功能: 主菜单的各页面
        /// </summary>
        public List<ISearchItem> GetFunctionSearchItems()
        {
            return ModuleItemConstant.MainPages.Select(c => new FunctionSearchItem(c) { Name = c.ModuleTitle, Group = "功能" }).ToList<ISearchItem>();
        }

        public void InvokeFunction(object functionObject)
        {
            ModuleItem item = functionObject as ModuleItem;
            if (item == null)
            {
                return;
            }
            if (item.ModuleClass.StartsWith("BelriVia.Core.View.Page."))
            {
                OpenSysPage(item);
            }
            else
            {
                ShowModuleForm(item);
            }
        }

        public void LoginAllSavedTradeUsers(bool isOnlyLoginCheckedUsers = false)
        {
            // 交易登录的视图模型载入账户后在后台登录
            new BriviVik.Modules.Smart.ViewModels.TradeLoginViewModel(isOnlyLoginCheckedUsers ? ETradeLoginActionType.IsLoginCheckedUsers : ETradeLoginActionType.IsLoginSavedUsers);
        }

        public void LogoutAllTradeUsers()
        {
            List<TradeUser> lsTradeUser = DataManager.Instance.TradeDataCallback.DataCenter.TradeAccountData.GetTradeAccountIDs()
                .Select(c => new TradeUser() { accountIndex = c.userId, logInUser = c.tradeId, marketType = c.marketType }).ToList();
            if (lsTradeUser.Count > 0)
            {
                DataManager.Instance.TradeDataCallback.LogoutTradeUsers(lsTradeUser);
            }
        }

        public void ShowTradeLogin()
        {
            ShowModuleForm(ModuleItemConstant.TradeLogin, null, true);
        }

        public bool? ShowGeneralLogin(Form ower, bool isTop = false, bool notShowLogout = false)
        {
            BaseForm form = FormHelper.ShowForm(ModuleItemConstant.TradeLogin, ower, true);
            return form == null ? (bool?)null : form.DialogResult == DialogResult.OK;
        }

        public bool? ShowFormulaPlatformLogin(Form ower, bool isTop = false, bool noShowLogout = false)
        {
            return ShowGeneralLogin(ower, isTop, noShowLogout);
        }

        public void ShowRegistSimulator()
        {
            ShowModuleForm(ModuleItemConstant.TradeSimulator);
        }

        public void ShowContactUsWindow(string contactType, string title, MailSentContent mail)
        {
            MessageBox.Show(AppHelper.MainForm, mail?.Content ?? contactType, title);
        }

        #endregion

        #region K线模板

        /// <summary>
        /// K线模板及其与商品分类、板块的关系, 存于设置目录的KChartTemplates.json
        /// </summary>
        private class KChartTemplateFile
        {
            public List<KChartTemplateIdAndName> Names { get; set; } = new List<KChartTemplateIdAndName>();
            public Dictionary<Guid, KChartTemplateItemData> Datas { get; set; } = new Dictionary<Guid, KChartTemplateItemData>();
            public Dictionary<string, KChartRelationItem> Relations { get; set; } = new Dictionary<string, KChartRelationItem>();
            public Dictionary<string, Guid> Boards { get; set; } = new Dictionary<string, Guid>();
        }

        private KChartTemplateFile m_KChartTemplates;

        private string KChartTemplatePath { get { return Path.Combine(SystemConfig.SettingDirPath, "KChartTemplates.json"); } }

        private KChartTemplateFile KChartTemplates
        {
            get
            {
                if (m_KChartTemplates == null)
                {
                    m_KChartTemplates = File.Exists(KChartTemplatePath) ? JsonHelper.DeserializeObject<KChartTemplateFile>(File.ReadAllText(KChartTemplatePath)) : null;
                    if (m_KChartTemplates == null) { m_KChartTemplates = new KChartTemplateFile(); }
                }
                return m_KChartTemplates;
            }
        }

        private void SaveKChartTemplates()
        {
            File.WriteAllText(KChartTemplatePath, JsonHelper.SerializeObject(KChartTemplates));
        }

        /// <summary>
        /// 返回模板Id和错误信息(成功时为空)
        /// </summary>
        public KeyValuePair<Guid, string> SaveKChartTemplate(string name, KChartTemplateItemData data, bool cover = false)
        {
            KChartTemplateIdAndName item = KChartTemplates.Names.FirstOrDefault(c => c.Name == name);
            if (item != null && (!cover || item.IsSystem))
            {
                return new KeyValuePair<Guid, string>(Guid.Empty, string.Format("模板[{0}]已存在", name));
            }
            if (item == null)
            {
                item = new KChartTemplateIdAndName(Guid.NewGuid(), name, false);
                KChartTemplates.Names.Add(item);
            }
            KChartTemplates.Datas[item.Id] = data;
            SaveKChartTemplates();
            return new KeyValuePair<Guid, string>(item.Id, string.Empty);
        }

        public List<KChartTemplateIdAndName> GetKChartTemplateIdAndNames()
        {
            return KChartTemplates.Names.ToList();
        }

        /// <summary>
        /// 用户的关系优先于系统的; getParent时依次退到交易所、大类
        /// </summary>
        public override KChartRelationItem GetKChartTemplateRelation(NativeCategory category, NativeExchange exchange, string classify, bool getParent = true)
        {
            KChartRelationItem item;
            if (KChartTemplates.Relations.TryGetValue(KChartRelationItem.GetKey(category, exchange, classify, TemplateOwner.USER), out item)
                || KChartTemplates.Relations.TryGetValue(KChartRelationItem.GetKey(category, exchange, classify, TemplateOwner.SYSTEM), out item))
            {
                return item;
            }
            if (!getParent) { return null; }
            if (!string.IsNullOrEmpty(classify)) { return GetKChartTemplateRelation(category, exchange, string.Empty, true); }
            if (exchange != NativeExchange.UnknownExchange) { return GetKChartTemplateRelation(category, NativeExchange.UnknownExchange, string.Empty, false); }
            return null;
        }

        public void UpdateKChartTemplateRelation(KChartRelationItem item)
        {
            KChartTemplates.Relations[item.GetKey()] = item;
            SaveKChartTemplates();
        }

        public Guid GetMapKChartTemplateID(QuotesType board, bool getParent = true)
        {
            for (QuotesType type = board; type != null; type = getParent ? type.ParentID : null)
            {
                Guid id;
                if (KChartTemplates.Boards.TryGetValue(type.GetKeyValueStr(), out id)) { return id; }
            }
            return Guid.Empty;
        }

        public void UpdateKChartTemplateRelation(QuotesType board, Guid kchartTmplId)
        {
            KChartTemplates.Boards[board.GetKeyValueStr()] = kchartTmplId;
            SaveKChartTemplates();
        }

        public KChartTemplateItemData GetKChartTemplateData(Guid id)
        {
            KChartTemplateItemData data;
            return KChartTemplates.Datas.TryGetValue(id, out data) ? data : null;
        }

        public string GetKChartTemplateName(Guid id)
        {
            return KChartTemplates.Names.FirstOrDefault(c => c.Id == id)?.Name ?? string.Empty;
        }

        /// <summary>
        /// 模板管理: 列出用户模板, 可删除; 有删除时返回true
        /// </summary>
        public bool ShowKChartTemplateManager(Guid currentTemplateId)
        {
            ListBox list = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name" };
            list.Items.AddRange(KChartTemplates.Names.Where(c => !c.IsSystem).ToArray());
            Button btnDelete = new Button { Text = "删除", Dock = DockStyle.Bottom };
            bool changed = false;
            btnDelete.Click += (s, e) =>
            {
                KChartTemplateIdAndName item = list.SelectedItem as KChartTemplateIdAndName;
                if (item == null || item.Id == currentTemplateId) { return; }
                KChartTemplates.Names.Remove(item);
                KChartTemplates.Datas.Remove(item.Id);
                list.Items.Remove(item);
                SaveKChartTemplates();
                changed = true;
            };
            UserControl uc = new UserControl { Size = new System.Drawing.Size(360, 420) };
            uc.Controls.Add(list);
            uc.Controls.Add(btnDelete);
            FormHelper.DialogUserControl(uc, new FormOptions("模板管理", uc.Size, true, AppHelper.MainForm));
            return changed;
        }

        #endregion

        #region 策略/模式对话框

        /// <summary>
        /// 以模块项弹出对话框, 确定时返回true
        /// </summary>
        private bool DialogModule(ModuleItem moduleItem, Form owner = null)
        {
            BaseForm form = FormHelper.ShowForm(moduleItem, owner ?? AppHelper.MainForm, true);
            return form != null && form.DialogResult == DialogResult.OK;
        }

        /// <summary>
        /// 弹出一个文本输入框, 确定时返回输入的文本, 取消时返回null
        /// </summary>
        private string InputText(string title, string text, bool password = false)
        {
            TextBox textBox = new TextBox { Dock = DockStyle.Top, Text = text, Multiline = !password, UseSystemPasswordChar = password, Height = password ? 24 : 200 };
            return DialogWithOk(textBox, title, new System.Drawing.Size(420, password ? 90 : 260)) ? textBox.Text : null;
        }

        /// <summary>
        /// 以带确定按钮的对话框显示控件, 确定时返回true
        /// </summary>
        private bool DialogWithOk(Control content, string title, System.Drawing.Size size)
        {
            Button btnOk = new Button { Text = "确定", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            btnOk.Click += (s, e) => { Form f = btnOk.FindForm(); f.DialogResult = DialogResult.OK; f.Close(); };
            UserControl uc = new UserControl { Size = size };
            uc.Controls.Add(content);
            uc.Controls.Add(btnOk);
            return FormHelper.DialogUserControl(uc, new FormOptions(title, uc.Size, true, AppHelper.MainForm)) == DialogResult.OK;
        }

        public bool ShowScreenModifyLogicalUC(string title, string content, out string result, Action<string, CancelEventArgs> okAction)
        {
            result = InputText(title, content);
            if (result == null) { return false; }
            CancelEventArgs args = new CancelEventArgs();
            okAction?.Invoke(result, args);
            return !args.Cancel;
        }

        public bool ShowTacticExportPwd(string title, Func<string, string> checkFunc)
        {
            string pwd = InputText(title, string.Empty, true);
            if (pwd == null) { return false; }
            string error = checkFunc == null ? null : checkFunc(pwd);
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(AppHelper.MainForm, error, title);
                return false;
            }
            return true;
        }

        public void SyncBatchCompile(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulars, Action<string> callTipAction)
        {
            ZenleTec.Services.Model.NativeSpi.CompilerTacticsSpi spi = new ZenleTec.Services.Model.NativeSpi.CompilerTacticsSpi();
            spi.CompileTipChangeDelegate = tip => callTipAction?.Invoke(tip);
            SyncBatchCompile(lsFuncs, lsFormulars, spi, string.Empty);
        }

        public void SyncBatchCompile(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulars, ZenleTec.Services.Model.NativeSpi.CompilerTacticsSpi spi, string author = "")
        {
            if (lsFuncs != null && lsFuncs.Count > 0)
            {
                TacticService.Instance.CompileFunctionInBatch(author, lsFuncs.Select(c => c.ConvertToNativeStrategyKey()).ToList(), spi, new List<CNativeStrategyKey>());
            }
            if (lsFormulars != null && lsFormulars.Count > 0)
            {
                TacticService.Instance.CompileFormulaInBatch(author, lsFormulars.Select(c => c.ConvertToNativeStrategyKey()).ToList(), spi);
            }
        }

        private List<CFuncModel> m_UpdatingDocuments = new List<CFuncModel>();

        /// <summary>
        /// 收集待更新的公式文档, EndUpdateDocumentList时一并刷新组件
        /// </summary>
        public void BeginUpdateDocumentList(List<CFuncModel> listTactics)
        {
            m_UpdatingDocuments.AddRange(listTactics);
        }

        public void EndUpdateDocumentList()
        {
            if (m_UpdatingDocuments.Count > 0)
            {
                m_UpdatingDocuments.Clear();
                AppHelper.CMainForm.RefreshModules();
            }
        }

        public bool RemoveUserFormular(string code, string author)
        {
            return string.IsNullOrEmpty(TacticService.Instance.DeleteFormula(new CNativeStrategyKey() { strName = code, author = author, type = NativeStrategyType.EStrategyType_UserFormula }));
        }

        public void InitGeneralEventView(Component gvParams)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = gvParams as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view != null)
            {
                view.OptionsView.ShowGroupPanel = false;
            }
        }

        public CPatternHighFreqParamSetting ShowHighFreqParamSetting(Form owner, CPatternHighFreqParamSetting setting)
        {
            PatternHighFreqParamUC uc = new PatternHighFreqParamUC();
            uc.ViewModel.Init(setting);
            return FormHelper.DialogUserControl(uc, new FormOptions("参数设置", uc.Size, true, owner)) == DialogResult.OK ? setting : null;
        }

        public string ReqHighFreqOrder(List<torsafen.FutureBiz.PlaceOrder> orders, CPatternHighFreqParamSetting setting)
        {
            // 返回错误信息, 成功时为空
            CallResult result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(orders);
            if (result.errCode != 0)
            {
                return result.errMsg;
            }
            DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(orders);
            return string.Empty;
        }

        public void ShowPortfolioReportSelect(CombiRptLoadDataArgs loadDataArg)
        {
            ShowNewPortfolioReport(loadDataArg, false);
        }

        /// <summary>
        /// 打开实时资金曲线并加入这些数据源
        /// </summary>
        public void ShowCapitalCurveSelectDlg(List<CapitalCurveDataSourceItem> dataSourceList)
        {
            Form form = ShowModuleForm(ModuleItemConstant.RTimeChart);
            ((form?.Tag as BaseUserControl)?.ModuleContent as RealTimeCapitalUserControl)?.ViewModel.AddDataSource(dataSourceList);
        }

        /// <summary>
        /// 投资分析载入这些账户的成交(报告按账户的成交列出商品, 不另按代码和请求标志筛选)
        /// </summary>
        public void ShowNewPortfolioReportImportData(List<NativeTradeAccountID> lsAccounts, List<NativeCodeID> lsCodeIDs, NativeTradingDataReqFlag reqFlag)
        {
            ShowNewPortfolioReport(new CombiRptLoadDataArgs() { ReportSource = EReportSource.AccountPosition, ExInfos = lsAccounts, WorkSpace = ModuleItemConstant.AccountPages.ModuleTitle }, false);
        }

        /// <summary>
        /// 打开新的投资分析, 等调用方在后台导出到缓存目录(info.IsOk)后导入该目录
        /// </summary>
        public async void ShowNewPortfolioReportImportDir(PortfolioReportNewReportInfo info)
        {
            BriviVik.Modules.Rpt.Views.PortfolioReportUC uc = OpenNewPortfolioReport();
            if (uc == null) { return; }
            while (!info.IsOk && !uc.IsDisposed)
            {
                await System.Threading.Tasks.Task.Delay(100);
            }
            if (info.IsOk)
            {
                uc.ControlModel.ImportFromTmpDir(info.DirPath);
            }
        }

        /// <summary>
        /// 停靠打开一个新的投资分析, 返回其界面(没有视图模型时为null)
        /// </summary>
        private BriviVik.Modules.Rpt.Views.PortfolioReportUC OpenNewPortfolioReport()
        {
            AppHelper.CMainForm.AddAndDockActiveModulePane(ModuleItemConstant.PortfolioReportView.Clone() as ModuleItem);
            BriviVik.Modules.Rpt.Views.PortfolioReportUC uc = SysGlobals.CurrentModule as BriviVik.Modules.Rpt.Views.PortfolioReportUC;
            return uc?.ControlModel == null ? null : uc;
        }

        /// <summary>
        /// 打开投资分析, 装入数据; bCreate时随即生成报告
        /// </summary>
        public async void ShowNewPortfolioReport(CombiRptLoadDataArgs loadDataArg, bool bCreate = false)
        {
            BriviVik.Modules.Rpt.Views.PortfolioReportUC uc = OpenNewPortfolioReport();
            if (uc == null) { return; }
            await uc.ControlModel.AddDataSource(loadDataArg);
            if (bCreate)
            {
                uc.ControlModel.CreateReportCommand.Execute(null);
            }
        }

        public void ShowPatternOrderCreator(bool bBatch, List<CTacticSetting> tactics, List<CTradeUnitAccountBinding> accounts, Func<CreateTmpPatternOrderParams, string> orderFunc)
        {
            ZenleTec.Modules.Rpt.Views.PatternOrderCreatorViewModel vm = new ZenleTec.Modules.Rpt.Views.PatternOrderCreatorViewModel();
            vm.Init(bBatch, tactics, accounts, orderFunc);
            vm.CheckInitWithOpenBage();
            // 勾选下单账户, 生成模式后交给orderFunc下单, 出错时提示并留在对话框
            CheckedListBox lstAccounts = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (CTradeUnitAccountBinding item in vm.TradeAccList)
            {
                lstAccounts.Items.Add(item, item.Selected);
            }
            lstAccounts.ItemCheck += (s, e) => ((CTradeUnitAccountBinding)lstAccounts.Items[e.Index]).Selected = e.NewValue == System.Windows.Forms.CheckState.Checked;
            CheckBox chkTradeRule = new CheckBox { Text = "交易规则", Dock = DockStyle.Bottom };
            CheckBox chkIgnoreHistory = new CheckBox { Text = "忽略历史挂单", Dock = DockStyle.Bottom };
            Button btnOrder = new Button { Text = "生成并下单", Dock = DockStyle.Bottom };
            UserControl uc = new UserControl { Size = new System.Drawing.Size(420, 360) };
            btnOrder.Click += (s, e) =>
            {
                string error = vm.CreatStrategyPattern();
                if (string.IsNullOrEmpty(error))
                {
                    error = vm.OrderFunc(new CreateTmpPatternOrderParams()
                    {
                        patternItem = vm.ResultPatternItem,
                        createItem = vm.ResultPatternCreatorItem,
                        form = uc.FindForm(),
                        bTradeRule = chkTradeRule.Checked,
                        bIgnoreHistory = chkIgnoreHistory.Checked,
                        SelectAccounts = vm.TradeAccList.Where(c => c.Selected).ToList()
                    });
                }
                if (!string.IsNullOrEmpty(error))
                {
                    MessageBox.Show(uc.FindForm(), error, "模式下单");
                    return;
                }
                uc.FindForm().Close();
            };
            uc.Controls.Add(lstAccounts);
            uc.Controls.Add(chkTradeRule);
            uc.Controls.Add(chkIgnoreHistory);
            uc.Controls.Add(btnOrder);
            FormHelper.DialogUserControl(uc, new FormOptions("模式下单", uc.Size, true, AppHelper.MainForm));
        }

        /// <summary>
        /// 以对话框打开策略生成器(changeItem为要修改的策略), 生成过时返回所生成策略的公式, 否则返回null
        /// </summary>
        public CFuncModel ShowStrategyCreator(List<CTacticSetting> tactics, CStrategyCreatorItem changeItem)
        {
            ZenleTec.Modules.Rpt.Views.StrategyCreatorUC uc = new ZenleTec.Modules.Rpt.Views.StrategyCreatorUC();
            if (changeItem != null)
            {
                uc.Item = changeItem;
            }
            DateTime modifyTime = uc.Item.OrderTradeRulerSet.ModifyTime;
            FormHelper.DialogUserControl(uc, new FormOptions(ModuleItemConstant.StrategyCreatorView.ModuleTitle, uc.Size, true, AppHelper.MainForm));
            if (uc.Item.OrderTradeRulerSet.ModifyTime == modifyTime)
            {
                return null;
            }
            return ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>().GetStrategy(uc.Item.OrderTradeRulerSet.StrategyName, true);
        }

        /// <summary>
        /// 打开模式生成器并载入该模式; autoReCreate时随即覆盖生成, 成功后回调CreatedAction
        /// </summary>
        public void ShowPatternCreator(string name, string author, bool autoReCreate = false, Action<CPatternItem> CreatedAction = null)
        {
            OpenSysPage(ModuleItemConstant.PatternCreatorPage);
            ZenleTec.Modules.Rpt.Views.PatternCreatorUC uc = GetCurrentPageModuleList<ZenleTec.Modules.Rpt.Views.PatternCreatorUC>(null).FirstOrDefault();
            CPatternItem item = uc?.ViewModel.PatternItems.FirstOrDefault(c => c.StrategyName == name && c.Author == author);
            if (item == null || !string.IsNullOrEmpty(uc.ViewModel.LoadPatternItem(item)) || !autoReCreate)
            {
                return;
            }
            if (string.IsNullOrEmpty(uc.ViewModel.CreatStrategy(true)))
            {
                CreatedAction?.Invoke(item);
            }
        }

        public List<CTacticSetting> ShowTacticWarningSettingUC(Form parentForm, string title, List<CTacticSetting> Setting)
        {
            return ShowTacticParamSettingUC(parentForm, title, Setting, false);
        }

        public bool ShowParamSettingUC(CTacticSetting Setting, bool ShowIsMustCol)
        {
            return ShowTacticParamSettingUC(AppHelper.MainForm, Setting.Master.Name, new List<CTacticSetting>() { Setting }, false) != null;
        }

        public List<GoodsSettingModel> ShowDataSourceSetting(object oUC, List<TradeGoodsModel> lsGoodsModels, string unitName)
        {
            // oUC为调用方已备好的数据源设置界面; 确定时返回其商品列表, 取消时返回null
            SetUnitDataSourceUC uc = oUC as SetUnitDataSourceUC;
            if (uc == null)
            {
                uc = new SetUnitDataSourceUC();
                uc.ViewModel.Init(lsGoodsModels?.Select(g => g.GoodsSetting).ToList(), unitName);
            }
            // 关闭时界面的Cleanup会清掉ViewModel, 先留住
            SetUnitDataSourceViewModel vm = uc.ViewModel;
            FormHelper.DialogUserControl(uc, new FormOptions("设置数据源", uc.Size, true, AppHelper.MainForm));
            return vm.IsResultOK ? vm.GoodsItems.ToList() : null;
        }

        public void ShowOptimizeCopySetting(COptimizeRptArgs task)
        {
            // 只读显示该优化任务的设置
            ZenleTec.Modules.Rpt.Views.OptimizeSettingUC uc = new ZenleTec.Modules.Rpt.Views.OptimizeSettingUC(false);
            uc.ViewModel.Init(task, false);
            FormHelper.DialogUserControl(uc, new FormOptions(uc.ViewModel.FixedTitle, uc.Size, true, AppHelper.MainForm));
        }

        public void ShowBatchSetting(string title, GoodsSettingModel setting, CProgramTradeSetting unitsetting, Action<EnableBatchSettingModel, GoodsSettingModel, CProgramTradeSetting> applyAction)
        {
            BatchSettingUC uc = new BatchSettingUC();
            uc.ViewModel.Init(setting, unitsetting);
            if (FormHelper.DialogUserControl(uc, new FormOptions(title, uc.Size, true, AppHelper.MainForm)) == DialogResult.OK)
            {
                applyAction?.Invoke(uc.ViewModel.EnableBatchSettingModel, setting, unitsetting);
            }
        }

        public void ShowAccountManager(string title, List<CTradeUnitStrategyTradeSetting> settings, NativeImportSetting importSetting, Action<double, List<CTradeUnitAccountRateSetting>> applyAction)
        {
            // 头寸管理: PlainViewModelPanel 编辑视图模型(命令各成按钮), 应用时由视图模型回调applyAction
            TradeUnitAccountManagerViewModel vm = ServiceLocator.Current.GetInstance<TradeUnitAccountManagerViewModel>();
            vm.Reset(settings, importSetting);
            vm.ApplyAction = applyAction;
            var grid = new BriviVik.Modules.Common.View.Common.PlainViewModelPanel { Dock = DockStyle.Fill };
            grid.HiddenCommands.Add("CloseCommand");
            grid.SelectedObject = vm;
            vm.RefreshAccountsAction = vm.RefreshGridAction = () => grid.Refresh();
            UserControl uc = new UserControl { Size = new System.Drawing.Size(640, 520) };
            uc.Controls.Add(grid);
            // 视图模型的 CloseCommand 无 DocumentOwner 可关, 对话框由关闭按钮关
            var btnClose = new Button { Text = "关闭", Dock = DockStyle.Bottom };
            btnClose.Click += (s, e) => uc.FindForm()?.Close();
            uc.Controls.Add(btnClose);
            FormHelper.DialogUserControl(uc, new FormOptions(string.IsNullOrEmpty(title) ? ModuleItemConstant.AccountManage.ModuleTitle : title, uc.Size, true, AppHelper.MainForm));
        }

        public void CheckPermissionDoPickStock(Action action, PrivilegeQryResult privilege = null)
        {
            PrivilegeQryResult result = QryPermissionAndPrompt(ModuleItemConstant.SelectStockView.PrivilegeType, false, privilege);
            if (result != null && result.Enable)
            {
                action?.Invoke();
            }
        }

        public bool ShowWarningOnStartAutoTradeView(string title = "自动交易", Form fm = null)
        {
            WarningOnStartAutoTradeViewModel vm = new WarningOnStartAutoTradeViewModel();
            return MessageBox.Show(fm ?? AppHelper.MainForm, vm.WarningText, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK;
        }

        public void ShowTradeRiskManagerView(Form fm = null)
        {
            ShowSysSettings(ModuleItemConstant.RiskManageSettings);
        }

        public CPatternItem ShowPatternItemsSelectUC(CPatternItem currentItem, bool isHighFreq = false, NativeRuleVisualType visualType = NativeRuleVisualType.ERuleVisual_Trade)
        {
            // 列出可用的模式, 确定时返回选中的, 取消时返回null
            List<CPatternItem> items = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.StrategyCreator.IPatternCreatorService>()
                .GetPatternItems(false, true, visualType, isHighFreq ? NativeRuleStyleType.ERuleStyle_Freq : CPatternItem.TradeStyles(), false);
            ListBox list = new ListBox { Dock = DockStyle.Fill, DisplayMember = "StrategyName" };
            list.Items.AddRange(items.ToArray());
            list.SelectedItem = items.FirstOrDefault(c => c.Equals(currentItem));
            return DialogWithOk(list, "选择模式", new System.Drawing.Size(360, 420)) ? list.SelectedItem as CPatternItem : null;
        }

        public bool ShowPatternSettingUC(CPatternItem patternItem, CPatternSet set, bool bReadOnly = false)
        {
            return ShowPatternParamSettingUC(patternItem, new List<CTacticSetting>(), out bool sideChanged, true);
        }

        public bool ShowPatternParamSettingUC(CPatternItem patternItem, List<CTacticSetting> lsSettings, out bool sideChanged, bool ShowAllParam, bool showVolumeParam = false, Form fm = null, bool hideSideParam = false)
        {
            PatternParamSettingUC uc = new PatternParamSettingUC();
            uc.Init(patternItem, lsSettings, ShowAllParam, false, false, false, showVolumeParam, null, hideSideParam);
            bool ok = FormHelper.DialogUserControl(uc, new FormOptions("参数设置", uc.Size, true, fm ?? AppHelper.MainForm)) == DialogResult.OK;
            sideChanged = ok && uc.IsDynamicModify;
            return ok;
        }

        private AutoTradeOrderConfirmViewModel m_AutoTradeOrderConfirm;

        public void AppendAutoTradeOrderConfirm(TradeUnitOrderConfirmModel model)
        {
            if (m_AutoTradeOrderConfirm == null) { m_AutoTradeOrderConfirm = new AutoTradeOrderConfirmViewModel(); }
            m_AutoTradeOrderConfirm.AppendOrderConfirm(model);
        }

        public void ShowAutoTradeOrderConfirmView()
        {
            if (m_AutoTradeOrderConfirm == null) { m_AutoTradeOrderConfirm = new AutoTradeOrderConfirmViewModel(); }
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = m_AutoTradeOrderConfirm.OrderConfirmList, AutoGenerateColumns = true };
            Button btnSend = new Button { Text = "发送", Dock = DockStyle.Bottom };
            btnSend.Click += (s, e) => m_AutoTradeOrderConfirm.SendPlaceOrderCmd.Execute(null);
            UserControl uc = new UserControl { Size = new System.Drawing.Size(800, 400) };
            uc.Controls.Add(grid);
            uc.Controls.Add(btnSend);
            m_AutoTradeOrderConfirm.ActiveForm = FormHelper.ShowUserControl(uc, new FormOptions("自动交易下单确认", uc.Size, false, AppHelper.MainForm));
        }

        /// <summary>
        /// 选股结果详情: 以表格列出回测结果数据集
        /// </summary>
        public void ShowPickStockResultDetail(StockSelectResultDetailModel detailModel)
        {
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = detailModel.Datas };
            UserControl uc = new UserControl { Size = new System.Drawing.Size(900, 500) };
            uc.Controls.Add(grid);
            FormHelper.ShowUserControl(uc, new FormOptions("选股结果详情", uc.Size, false, AppHelper.MainForm));
        }

        public ScreenGoodsAppendSubModel ShowGoodsAppendSubView()
        {
            ScreenGoodsAppendSubView view = new ScreenGoodsAppendSubView();
            return FormHelper.DialogUserControl(view, new FormOptions("添加商品", view.Size, true, AppHelper.MainForm)) == DialogResult.OK ? view.ViewModel.AppendSubModel : null;
        }

        public List<GoodsSettingModel> GetAppendSubGoodsSettingModel(List<ZenleTec.Services.Model.GoodsProperty.DataRange> lsTerms, List<GoodsSettingModel> lsDefaultSettings)
        {
            // 每个默认商品按所选的各周期各得一份
            List<GoodsSettingModel> ls = new List<GoodsSettingModel>();
            foreach (GoodsSettingModel setting in lsDefaultSettings)
            {
                foreach (ZenleTec.Services.Model.GoodsProperty.DataRange term in lsTerms ?? new List<ZenleTec.Services.Model.GoodsProperty.DataRange>())
                {
                    GoodsSettingModel item = new GoodsSettingModel(setting);
                    item.DataRangeSetting.DataRange.CopyFrom(term, ZenleTec.Services.Model.GoodsProperty.EDataRangeCopyFlag.Term);
                    ls.Add(item);
                }
            }
            return ls;
        }

        public List<TradeUnitIDNamePair> ShowApplyToTradeUnitsView(string title, ref EAddType resultType, List<TradeUnitIDNamePair> lsPairs, bool bTactic, EAddType addType = EAddType.Add, bool bAddVisible = true)
        {
            ApplyToTradeUnitsUC uc = new ApplyToTradeUnitsUC();
            uc.ViewModel.Reset(lsPairs, bTactic, addType, bAddVisible);
            if (FormHelper.DialogUserControl(uc, new FormOptions(title, uc.Size, true, AppHelper.MainForm)) != DialogResult.OK)
            {
                return null;
            }
            resultType = uc.ViewModel.AddType;
            return uc.ViewModel.TradeUnits.Where(c => c.bSelected).ToList();
        }

        /// <summary>
        /// 打开基础数据查询结果并发出查询
        /// </summary>
        public void ShowBasicDataQueryResult()
        {
            ZenleTec.Modules.Rpt.DC.BasicDataQueryResultViewModel vm = new ZenleTec.Modules.Rpt.DC.BasicDataQueryResultViewModel();
            ZenleTec.Modules.Rpt.Views.DataCenter.BasicDataQueryResultUC uc = new ZenleTec.Modules.Rpt.Views.DataCenter.BasicDataQueryResultUC();
            uc.SetCotrolModel(vm);
            FormHelper.ShowForm(ModuleItemConstant.BasicDataQueryResultView, uc, AppHelper.MainForm);
            string error = vm.Query();
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(AppHelper.MainForm, error, ModuleItemConstant.BasicDataQueryResultView.ModuleTitle);
            }
        }

        public void ShowBasicDataClean()
        {
            OpenSysPage(ModuleItemConstant.BasicDataCenterPage);
        }

        public ECoverPromptResult ShowCoverPromptUC(string title, string msg, Form owner, bool bAllVisible = true)
        {
            CoverPromptUC uc = new CoverPromptUC();
            CoverPromptViewModel vm = (CoverPromptViewModel)uc.ViewModel;
            vm.Init(title, msg, bAllVisible);
            FormHelper.DialogUserControl(uc, new FormOptions(title, uc.Size, true, owner));
            return vm.Result;
        }

        public bool ShowQuotesTypesDialog(Form owner, QuotesTypeResultMode quotesTypeResultMode, string locatekey, out string result)
        {
            // 单选板块: 按结果方式返回板块ID或板块指数代码
            QuotesBlocksUC uc = new QuotesBlocksUC(true, false);
            result = locatekey;
            if (FormHelper.DialogUserControl(uc, new FormOptions(uc.Text, uc.Size, true, owner)) != DialogResult.OK || uc.SelectedQuotesType == null)
            {
                return false;
            }
            result = quotesTypeResultMode == QuotesTypeResultMode.QuotesTypeResultMode_BoardID ? uc.SelectedQuotesType.NativeSecDataID : uc.SelectedQuotesType.IndexCode;
            return true;
        }

        public bool ShowBasicDataSelectDialog(Form owner, string locatekey, out string result)
        {
            BasicDataSelectTreeUC uc = new BasicDataSelectTreeUC();
            uc.Init(locatekey ?? string.Empty);
            result = locatekey;
            return FormHelper.DialogUserControl(uc, new FormOptions("选择基础数据", uc.Size, true, owner)) == DialogResult.OK;
        }

        #endregion
    }
}
