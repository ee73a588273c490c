/*
 * Manages position multipliers ("rate") per trading account for a set of strategy trade settings,
 * in a DevExpress MVVM document. Reset starts a BackgroundWorker that builds one base row per
 * setting and one trade row per account/setting pair. When the worker completes, the displayed
 * collection is filled from those lists according to the base and trade visibility toggles. The
 * three private lists are shared by append, delete, import and export: the trade list is always
 * rebuilt as the subset of the backup list that is in use, in backup order. Reset must have
 * completed before the commands run, because the lists are null until the worker assigns them. The
 * isSetting flag stops the select-all handlers and the per-row check handlers from re-triggering
 * each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View;
using BriviVik.Modules.Common.ViewModel.Common;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using System.Threading.Tasks;
using ZenleTec.Services.Trade;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model.TradeAccount;
using System.Text;
using System.IO;


namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Exported through MEF as non-shared, so each import gets its own instance with its own lists
    /// and worker.
    /// </summary>
    [Export(typeof(TradeUnitAccountManagerViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TradeUnitAccountManagerViewModel : TBViewModel, IDocumentContent
    {
        #region View Must Give Value Manual

        /// <summary>
        /// Assigned by the view and invoked after the displayed row set is rebuilt; each call site
        /// checks it for null first.
        /// </summary>
        public Action RefreshAccountsAction { get; set; }
        /// <summary>
        /// Invoked when only row values change (a rate edit) and the set of rows stays the same.
        /// </summary>
        public Action RefreshGridAction { get; set; }
        /// <summary>
        /// Invoked after AllSelect is changed from code, so the view can redraw its header check
        /// box.
        /// </summary>
        public Action RefreshSelectAllAction { get; set; }
        /// <summary>
        /// Returns the rows the view currently shows, for example after filtering; when it is null,
        /// the select-all logic uses every row in AccountRateSettingItems.
        /// </summary>
        public Func<List<CTradeUnitAccountRateSetting>> GetVisibleItemsFunc { get; set; }


        #endregion

        #region Custom Properties
        /// <summary>
        /// The worker whose results are current. A completion from any other worker is ignored, so
        /// a stale load cannot overwrite a newer one.
        /// </summary>
        private BackgroundWorker m_worker = null;
        /// <summary>
        /// Accounts keyed by their Desc text, filled on a separate task by RefreshDtAccountIDs. The
        /// whole dictionary is replaced by a reference swap rather than edited in place; import
        /// uses it to resolve account names.
        /// </summary>
        private Dictionary<string, InvestorAccountID> m_dtAccountIds = new Dictionary<string, InvestorAccountID>();

        // 用以保存基础账户头寸信息
        private List<CTradeUnitAccountRateSetting> m_lsBaseAccountRateSettings;
        // 用以保存交易账户头寸信息
        private List<CTradeUnitAccountRateSetting> m_lsTradeAccountRateSettings;
        // 用以保存策略头寸信息的备份
        private List<CTradeUnitAccountRateSetting> m_lsBackupTradeAccountRateSettings;

        private NativeImportSetting m_NativeImportSetting = null;
        /// <summary>
        /// True while CheckResetAccountItems rebuilds the collection, so that changes to
        /// CurrentAccount raise no EnableDelete notification.
        /// </summary>
        private bool m_bItemsChanging = false;
        /// <summary>
        /// The grid's multi-selection, filled by the view; Delete and ChangeRate act on these rows.
        /// </summary>
        public ObservableCollection<CTradeUnitAccountRateSetting> SelectedAccounts { get; private set; } = new ObservableCollection<CTradeUnitAccountRateSetting>();
        /// <summary>
        /// Cached bindings offered in the Append dialog. The list is built once, and later calls
        /// only reset each entry's values.
        /// </summary>
        private List<CTradeUnitAccountBinding> m_lsAppendAccounts = null;
        #endregion

        #region Construct Function

        /// <summary>
        /// The parameterless constructor is marked for MEF, so composition creates the instance
        /// without injected arguments.
        /// </summary>
        [ImportingConstructor]
        public TradeUnitAccountManagerViewModel()
        {
            BaseAccountSetting = new CTradeUnitBaseAccountSetting();
            AccountRateSettingItems = new ObservableCollection<CTradeUnitAccountRateSetting>();

            // Commands are created here once, so bindings made by the view stay valid across
            // repeated Reset calls.
            InitCommands();
            InitCheckCommands();
        }

        /// <summary>
        /// Requires a non-null lsSettings. Equity is stored divided by 10000 for display, for
        /// example 1,500,000 becomes 150, and Apply_Executed multiplies it back.
        /// </summary>
        public void Reset(List<CTradeUnitStrategyTradeSetting> lsSettings, NativeImportSetting importSetting)
        {
            // Cancels the previous load first and clears m_worker, so that worker's late
            // completion fails the m_worker check and is dropped.
            CancelWorker();
            m_NativeImportSetting = importSetting;

            AccountRateSettingItems.Clear();
            WarningInfoVisibile = false;
            AccountNumDesc = string.Format("账户交易头寸列表:");
            ProcessBarVisibil = true;
            // Commands stay disabled until the worker completes without error.
            EnableCommand = false;

            // Refreshes the Desc-keyed account dictionary in parallel with the worker; Reset does
            // not wait for it.
            Task refreshTask = new Task(new Action(() =>
            {
                RefreshDtAccountIDs();
            }));
            refreshTask.Start();

            // Only the first setting decides the layout. With a null TradeModel the base rows and
            // their toggle are shown; otherwise base rows are hidden.
            if (lsSettings.Count > 0)
            {
                CTradeUnitStrategyTradeSetting settingField = lsSettings[0];
                BaseAccountSetting.Equity = settingField.BaseAccountSetting.Equity / 10000;
                if (settingField.TradeModel == null)
                {
                    BaseInfoVisibil = true;
                }
                else
                {
                    BaseInfoVisibil = false;
                    // Assigns the backing field rather than the property, so no rebuild runs and
                    // no toggle file is written in the middle of a reset.
                    enableBaseAccount = false;
                }
            }
            else
            {
                BaseInfoVisibil = true;
            }
            // The saved toggles are restored only when base info is visible; a null
            // deserialization result falls back to the defaults of a new instance.
            if (IsBaseInfoVisibil)
            {
                CPositionManagerAccountVisible visible = Serializer.XmlDeserializerFromFile<CPositionManagerAccountVisible>(SystemConfig.PositionManagerAccountFile);
                if (visible == null)
                {
                    visible = new CPositionManagerAccountVisible();
                }
                // Backing fields are written directly for the same reason as above: the property
                // setters would rebuild the list and re-save the file.
                if (visible.BaseAccountVisible != enableBaseAccount)
                {
                    enableBaseAccount = visible.BaseAccountVisible;
                }
                if (visible.TradeAccountVisible != enableTradeAccount)
                {
                    enableTradeAccount = visible.TradeAccountVisible;
                }
            }
            // A fresh worker is created for each reset. Storing it in m_worker is what lets the
            // completion handler recognise it as current.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            m_worker = worker;
            // The list is passed as the worker argument, and DoWork reads it back from e.Argument.
            worker.RunWorkerAsync(lsSettings);
        }

        /// <summary>
        /// Writes both toggles to the configuration file. Any exception is swallowed, so a failed
        /// write never blocks the toggle change itself.
        /// </summary>
        private void SerializerVisibleToFile()
        {
            try
            {
                Serializer.XmlSerializerToFile(new CPositionManagerAccountVisible(enableBaseAccount, enableTradeAccount), SystemConfig.PositionManagerAccountFile);
            }
            catch { }
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending; DoWork polls that flag between steps and
        /// returns early.
        /// </summary>
        private void CancelWorker()
        {
            BackgroundWorker worker = m_worker;
            if (worker != null)
            {
                worker.CancelAsync();
            }
            m_worker = null;
        }

        /// <summary>
        /// Handles the current worker's result. The display is rebuilt before the count and the
        /// warning text, because both of those read AccountRateSettingItems; on error only a
        /// message is shown, and commands stay disabled.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // The worker differs from m_worker when Reset or OnClose has run since this worker was
            // started.
            if (worker != m_worker || worker.CancellationPending)
            {
                return;
            }
            m_worker = null;
            ProcessBarVisibil = false;
            if (e.Error != null)
            {
                ShowMsg("加载账户头寸失败：" + e.Error.Message);
                return;
            }
            // EnableCommand is set only on the success path.
            EnableCommand = true;
            CheckResetAccountItems();
            CheckResetAccountNumDesc();
            CheckResetWarningInfo();
            // Recomputes AllSelect from the restored Selected flags of the rows.
            Checked_Executed();
            if (RefreshAccountsAction != null)
            {
                RefreshAccountsAction();
            }
            return;
        }

        /// <summary>
        /// Runs in two phases. Phase one builds one base row per setting and collects the union of
        /// bound accounts. Phase two creates a row for each pair of account and setting where the
        /// account is logged in or bound to that setting. Bound rows go to the trade list, and
        /// every created row goes to the backup list. Example: A is logged in and bound only to
        /// setting 1; B is not logged in and is bound only to setting 2. The backup list gets A/1,
        /// A/2 and B/2, and the trade list gets A/1 and B/2.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            List<CTradeUnitStrategyTradeSetting> lsSettings = e.Argument as List<CTradeUnitStrategyTradeSetting>;
            // ToDictionary throws on a duplicate key. The worker captures that exception into
            // e.Error, and the completion handler shows it.
            Dictionary<string, InvestorAccountID> dtLoginAccounts = TradeService.Instance.GetAllLoginInvestorAccount().ToDictionary(it => it.Key);

            List<CTradeUnitAccountManagerUnitItem> lsTempItems = new List<CTradeUnitAccountManagerUnitItem>();
            string code;
            // 提取账户头寸头寸设置表集合
            Dictionary<string, InvestorAccountID> dtAllAccounts = new Dictionary<string, InvestorAccountID>();
            foreach (CTradeUnitStrategyTradeSetting settingField in lsSettings)
            {
                // Returning on cancellation leaves the three fields unchanged.
                if (worker.CancellationPending) { return; }
                CTradeUnitAccountManagerUnitItem lsTempItem = new CTradeUnitAccountManagerUnitItem();

                //基础头寸设置
                CTradeUnitAccountRateSetting baseSetting = lsTempItem.BaseAccountSetting;
                // 只有策略单元才有ID
                if (settingField.TradeUnit != null)
                {
                    baseSetting.nTradeUnitID = settingField.TradeUnit.ID;
                    baseSetting.CopyNameFrom(settingField.TradeUnit);

                    // True when any goods of the unit has algorithmic trading enabled. Phase two
                    // then marks accounts without the algorithmic privilege as EnableAlgo false.
                    baseSetting.HaveGoodsStartAlgo = settingField.TradeUnit.Goods.Exists(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo);

                    // Only the first goods supplies the code and name shown for the row.
                    TradeGoodsModel goods = settingField.TradeUnit.Goods.FirstOrDefault();
                    if (goods != null)
                    {
                        baseSetting.GoodsCode = goods.GoodsSetting.GoodsKey.GoodsEx;
                        baseSetting.GoodsName = goods.Abbr;
                    }

                    baseSetting.Strategy = string.Join(", ", settingField.TradeUnit.Formulars.Select(c => c.Code));
                }
                else
                {
                    // Settings without a trade unit get a fixed unit name. ExchangeID is filled
                    // only in this branch, as the integer value of the exchange enum.
                    baseSetting.CopyNameFrom(new NativeGroupKey() { unit_name = "K线" });

                    List<TradeGoodsModel> goodsList = settingField.TradeModel.ReadAllTradeGoods();
                    baseSetting.HaveGoodsStartAlgo = goodsList.Exists(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo);
                    TradeGoodsModel goods = goodsList.FirstOrDefault();
                    if (goods != null)
                    {
                        baseSetting.ExchangeID = ((int)goods.GoodsSetting.GoodsKey.Exchange).ToString();
                        baseSetting.GoodsCode = goods.GoodsSetting.GoodsKey.GoodsEx;
                        baseSetting.GoodsName = goods.Abbr;
                    }

                    baseSetting.Strategy = string.Join(", ", settingField.TradeModel.ReadAllFormular().Select(c => c.Code));
                }

                // The base row keeps the setting's own multiplier, separate from the per-account
                // binding rates.
                baseSetting.Rate = settingField.BaseAccountSetting.Rate;

                // Bindings are de-duplicated by account key. The first binding wins, both within
                // this setting and in the account union.
                foreach (CTradeUnitAccountBinding accountBinder in settingField.AccountBindingList)
                {
                    code = accountBinder.AccountID.Key;
                    if (!lsTempItem.DtAccounts.ContainsKey(code))
                    {
                        lsTempItem.DtAccounts.Add(code, accountBinder);
                    }
                    if (!dtAllAccounts.ContainsKey(code))
                    {
                        InvestorAccountID account;
                        // The logged-in instance of an account is preferred. Otherwise the
                        // binding's own AccountID is marked not logged in, which changes the
                        // binding object itself.
                        if (dtLoginAccounts.TryGetValue(code, out account))
                        {
                            dtAllAccounts.Add(code, account);
                        }
                        else
                        {
                            accountBinder.AccountID.bLogined = false;
                            dtAllAccounts.Add(code, accountBinder.AccountID);
                        }
                    }
                }
                lsTempItems.Add(lsTempItem);
            }

            // 创建基础账户头寸设置
            if (worker.CancellationPending) { return; }
            // One base row per setting, in input order; the append and import lookups match names
            // against this list.
            m_lsBaseAccountRateSettings = lsTempItems.Select(c => c.BaseAccountSetting).ToList();
            // 创建策略账户头寸设置
            List<CTradeUnitAccountRateSetting> lsTempSelectItems = new List<CTradeUnitAccountRateSetting>();
            List<CTradeUnitAccountRateSetting> lsTempBackupItems = new List<CTradeUnitAccountRateSetting>();

            // The outer loop runs over accounts, so backup rows are grouped by account and follow
            // setting order within each group. AppendAccounts and import rely on this grouping
            // when they insert new rows.
            foreach (KeyValuePair<string, InvestorAccountID> item in dtAllAccounts)
            {
                if (worker.CancellationPending) { return; }
                code = item.Key;
                InvestorAccountID account = item.Value;
                // EnableAuto is always true here.
                bool enableAuto = true;
                // The algorithmic privilege is queried once per account and reused for every
                // setting.
                bool enableAlgo = AuthenService.Instance.QryTradeAccountPrivilege(account.Code, (int)account.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE, false).Enable;

                foreach (CTradeUnitAccountManagerUnitItem manageItem in lsTempItems)
                {
                    if (worker.CancellationPending) { return; }
                    CTradeUnitAccountBinding accountBinder = manageItem.DtAccounts.ContainsKey(code) ? manageItem.DtAccounts[code] : null;
                    // Logged-in accounts without a binding still get backup rows, so a later
                    // append or import reuses those objects instead of creating new ones.
                    if (account.bLogined || accountBinder != null)
                    {
                        CTradeUnitAccountRateSetting baseSetting = manageItem.BaseAccountSetting;
                        CTradeUnitAccountRateSetting tempSetting = new CTradeUnitAccountRateSetting();
                        tempSetting.AccountID = account;
                        tempSetting.EnableAuto = enableAuto;
                        // Example: a unit whose goods has algo enabled, with an account lacking
                        // the privilege, gives false; a unit without algo goods gives true for any
                        // account.
                        tempSetting.EnableAlgo = !baseSetting.HaveGoodsStartAlgo || enableAlgo;
                        tempSetting.CopyUnitInfo(baseSetting);
                        if (accountBinder != null)
                        {
                            // The saved Selected flag is copied only to rows that can be checked.
                            if (tempSetting.EnableChecked)
                            {
                                tempSetting.Selected = accountBinder.Selected;
                            }
                            // The per-account multiplier comes from the binding, overriding the
                            // base rate copied in by CopyUnitInfo.
                            tempSetting.Rate = accountBinder.Rate;
                            lsTempSelectItems.Add(tempSetting);
                        }
                        lsTempBackupItems.Add(tempSetting);
                    }
                }
            }
            // Both lists are assigned only after a full run, so a cancelled run keeps the previous
            // data.
            if (worker.CancellationPending) { return; }
            m_lsTradeAccountRateSettings = lsTempSelectItems;

            m_lsBackupTradeAccountRateSettings = lsTempBackupItems;

        }

        #endregion

        #region Methods

        public void ShowMsg(string msg)
        {
            MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);
        }

        /// <summary>
        /// Forwards to the module service with false as the first argument.
        /// </summary>
        public void ShowNoPermissionPrompt(NativePrivilegeType privilegeType, string comdid, string account)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowNoPermissionPrompt(false, privilegeType, comdid, account);
        }
        #endregion

        #region Properties
        public CTradeUnitBaseAccountSetting BaseAccountSetting { get; set; }

        /// <summary>
        /// Equity in display units, that is the stored amount divided by 10000; see Reset and
        /// Apply_Executed.
        /// </summary>
        public double Equity
        {
            get
            {
                return BaseAccountSetting.Equity;
            }
            set
            {
                BaseAccountSetting.Equity = value;
                this.RaisePropertyChanged("Equity");
            }
        }
        public ObservableCollection<CTradeUnitAccountRateSetting> AccountRateSettingItems { get; set; }
        /// <summary>
        /// Assigning the current value returns early, without a notification.
        /// </summary>
        public CTradeUnitAccountRateSetting CurrentAccount
        {
            get { return this.GetProperty(() => CurrentAccount); }
            set
            {
                if (CurrentAccount == value)
                {
                    return;
                }
                this.SetProperty(() => CurrentAccount, value);
                // During a rebuild the EnableDelete notification is skipped; the caller assigns
                // CurrentAccount again after the flag is cleared.
                if (m_bItemsChanging)
                {
                    return;
                }
                this.RaisePropertyChanged("EnableDelete");
            }
        }

        /// <summary>
        /// Only non-base rows can be deleted; with no current row, delete is disabled.
        /// </summary>
        public bool EnableDelete
        {
            get
            {
                return (CurrentAccount != null && (!CurrentAccount.bBaseAccount));
            }
        }

        private bool enableBaseAccount = true;
        /// <summary>
        /// Every assignment, even of the same value, rebuilds the rows, count, warning and
        /// select-all state, then saves both toggles.
        /// </summary>
        public bool EnableBaseAccount
        {
            get
            {
                return enableBaseAccount;
            }
            set
            {
                enableBaseAccount = value;
                this.RaisePropertyChanged("EnableBaseAccount");
                CheckResetAccountItems();
                CheckResetAccountNumDesc();
                CheckResetWarningInfo();
                Checked_Executed();
                if (RefreshAccountsAction != null)
                {
                    RefreshAccountsAction();
                }
                SerializerVisibleToFile();
            }
        }
        private bool enableTradeAccount = true;
        public bool EnableTradeAccount
        {
            get
            {
                return enableTradeAccount;
            }
            set
            {
                enableTradeAccount = value;
                this.RaisePropertyChanged("EnableTradeAccount");
                CheckResetAccountItems();
                CheckResetAccountNumDesc();
                CheckResetWarningInfo();
                Checked_Executed();
                if (RefreshAccountsAction != null)
                {
                    RefreshAccountsAction();
                }
                SerializerVisibleToFile();
            }
        }

        /// <summary>
        /// Receives the equity multiplied back to full units and a snapshot of the displayed rows,
        /// base rows included when they are shown.
        /// </summary>
        public Action<double, List<CTradeUnitAccountRateSetting>> ApplyAction { get; set; }
        public DelegateCommand AppendCommand { get; set; }
        public DelegateCommand DeleteCommand { get; set; }

        public DelegateCommand ImportCommand { get; set; }
        public DelegateCommand ExportCommand { get; set; }

        public DelegateCommand ApplyCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand ChangeRateCommand { get; set; }

        private void InitCommands()
        {
            AppendCommand = new DelegateCommand(Append_Executed);
            DeleteCommand = new DelegateCommand(Delete_Executed);
            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
            ApplyCommand = new DelegateCommand(Apply_Executed);
            CloseCommand = new DelegateCommand(Close_Executed);
            ChangeRateCommand = new DelegateCommand(ChangeRate_Executed);
        }

        /// <summary>
        /// Clears previous choices in the cached binding list, shows the dialog, and merges only
        /// the bindings ticked in it. The full display refresh runs only when the dialog returns
        /// OK.
        /// </summary>
        private void Append_Executed()
        {
            ResetAppendAccounts();
            TradeUnitAccountAppendUC uc = new TradeUnitAccountAppendUC();
            TradeUnitAccountAppendViewModel model = uc.ViewModel;
            model.Init(m_lsAppendAccounts);
            IModuleService dx = ServiceLocator.Current.GetInstance<IModuleService>();
            if (dx.DialogUserControl(uc, new FormOptions("选择交易账户添加头寸", uc.Size)) == DialogResult.OK)
            {
                AppendAccounts(model.AccountRateSettingItems.Where(c => c.Selected).ToList());
                CheckResetAccountItems();
                CheckResetAccountNumDesc();
                CheckResetWarningInfo();
                Checked_Executed();
                if (RefreshAccountsAction != null)
                {
                    RefreshAccountsAction();
                }
            }
        }

        /// <summary>
        /// Iterates over a copy, so the selection collection may change while rows are removed.
        /// Removed rows stay in the backup list, so a later append or import reuses the same
        /// objects.
        /// </summary>
        private void Delete_Executed()
        {
            IList<CTradeUnitAccountRateSetting> lsItems = SelectedAccounts;
            if (lsItems == null) return;
            foreach (CTradeUnitAccountRateSetting baseModel in new List<CTradeUnitAccountRateSetting>(lsItems))
            {
                if (baseModel != null && (!baseModel.bBaseAccount))
                {
                    // The row is removed from both the trade list and the display, so the list and
                    // the display stay in step without a full rebuild.
                    m_lsTradeAccountRateSettings.Remove(baseModel);
                    AccountRateSettingItems.Remove(baseModel);
                }
            }
            CheckResetAccountNumDesc();
            CheckResetWarningInfo();
            Checked_Executed();
            if (RefreshAccountsAction != null)
            {
                RefreshAccountsAction();
            }
        }

        /// <summary>
        /// Remembers the chosen folder for the next dialog. The display is rebuilt even when import
        /// reports a problem, because earlier rows may already have been applied.
        /// </summary>
        private void Import_Executed()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = false;
            fileDialog.Title = "策略单元导入账户头寸";
            fileDialog.Filter = "csv file|*.csv";
            fileDialog.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(fileDialog.FileName);
                string msg = ImportTradeUnitAccountItems(fileDialog.FileName);
                CheckResetAccountItems();
                CheckResetAccountNumDesc();
                CheckResetWarningInfo();
                Checked_Executed();
                if (RefreshAccountsAction != null)
                {
                    RefreshAccountsAction();
                }
                if (!string.IsNullOrEmpty(msg))
                {
                    MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
        }

        /// <summary>
        /// An empty display is refused before the dialog opens. Exceptions from the export are
        /// turned into a failure message instead of propagating.
        /// </summary>
        private void Export_Executed()
        {
            if (AccountRateSettingItems.Count < 1)
            {
                MessageBoxService.ShowMessage("账户交易头寸列表为空！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.DefaultExt = "*.csv";
            fileDialog.FileName = "策略单元导出账户头寸";
            fileDialog.Filter = "CSV(*.csv)|*.csv";
            fileDialog.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath;
            fileDialog.Title = "策略单元导出账户头寸";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(fileDialog.FileName);
                try
                {
                    ExportTradeUnitAccountItems(fileDialog.FileName);
                }
                catch
                {
                    MessageBoxService.ShowMessage("导出过程中遇到问题，导出失败!", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                MessageBoxService.ShowMessage("导出成功！", "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        /// <summary>
        /// Example: 150 shown becomes 1,500,000 in the call. Nothing happens when the view has set
        /// no ApplyAction.
        /// </summary>
        private void Apply_Executed()
        {
            if (ApplyAction == null)
            {
                return;
            }
            ApplyAction(BaseAccountSetting.Equity * 10000, AccountRateSettingItems.ToList());
            ShowMsg("已经成功应用策略单元头寸数据，请尽快保存工作区！");
        }

        private void Close_Executed()
        {
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
        }

        /// <summary>
        /// The dialog is seeded with the first selected row's rate, and the result is applied to
        /// every selected row. Example: entering -2 stores 2, because the absolute value is taken.
        /// </summary>
        private void ChangeRate_Executed()
        {
            if (SelectedAccounts.Count <= 0)
            {
                return;
            }
            ChangeAccountRateUC uc = new ChangeAccountRateUC("系统倍数：");
            ChangeAccountRateViewModel model = uc.ViewModel;
            model.Init(SelectedAccounts[0].Rate);
            IModuleService dx = ServiceLocator.Current.GetInstance<IModuleService>();
            if (dx.DialogUserControl(uc, new FormOptions("系统倍数修改", uc.Size)) == DialogResult.OK)
            {
                double rate = Math.Abs(model.Rate);
                foreach (CTradeUnitAccountRateSetting item in SelectedAccounts)
                {
                    item.Rate = rate;
                }
                // Only the grid is refreshed, because the set of rows is unchanged.
                if (RefreshGridAction != null)
                {
                    RefreshGridAction();
                }
            }
        }

        /// <summary>
        /// Rebuilds the display as base rows (when enabled) followed by trade rows (when enabled).
        /// isSetting keeps check handlers raised by the additions from recalculating AllSelect
        /// halfway through the rebuild.
        /// </summary>
        private void CheckResetAccountItems()
        {
            m_bItemsChanging = true;
            isSetting = true;
            AccountRateSettingItems.Clear();
            if (enableBaseAccount)
            {
                foreach (CTradeUnitAccountRateSetting item in m_lsBaseAccountRateSettings)
                {
                    AccountRateSettingItems.Add(item);
                }
            }
            if (enableTradeAccount)
            {
                foreach (CTradeUnitAccountRateSetting item in m_lsTradeAccountRateSettings)
                {
                    AccountRateSettingItems.Add(item);
                }
            }
            isSetting = false;
            m_bItemsChanging = false;
            // When no row was current, the first row becomes current, or null if the display is
            // empty.
            if (CurrentAccount == null)
            {
                CurrentAccount = AccountRateSettingItems.FirstOrDefault();
            }
            else
            {
                CurrentAccount = CurrentAccount;
            }
        }

        private void CheckResetAccountNumDesc()
        {
            // The count includes base rows when they are shown.
            AccountNumDesc = string.Format("账户交易头寸列表:({0})", AccountRateSettingItems.Count);
        }

        /// <summary>
        /// Lists the permission kinds missing on any displayed row. Example: rows lacking both
        /// kinds produce both names joined by the separator, and the warning becomes visible.
        /// </summary>
        private void CheckResetWarningInfo()
        {
            List<string> wangingParts = new List<string>();
            if (AccountRateSettingItems.FindIndex(c => { return !c.EnableAuto; }) >= 0)
            {
                wangingParts.Add("程序化交易");
            }
            if (AccountRateSettingItems.FindIndex(c => { return !c.EnableAlgo; }) >= 0)
            {
                wangingParts.Add("算法交易");
            }
            if (wangingParts.Count > 0)
            {
                WarningInfo = string.Format("注: 灰色账户无{0}权限!", string.Join("或", wangingParts));
                WarningInfoVisibile = true;
                return;
            }
            WarningInfoVisibile = false;
        }
        #endregion

        #region Fund Selfn Properites

        public string AccountNumDesc
        {
            get { return this.GetProperty(() => AccountNumDesc); }
            set { this.SetProperty(() => AccountNumDesc, value); }
        }

        public string WarningInfo
        {
            get { return this.GetProperty(() => WarningInfo); }
            set { this.SetProperty(() => WarningInfo, value); }
        }

        public bool WarningInfoVisibile
        {
            get { return this.GetProperty(() => WarningInfoVisibile); }
            set { this.SetProperty(() => WarningInfoVisibile, value); }
        }

        public bool ProcessBarVisibil
        {
            get { return this.GetProperty(() => ProcessBarVisibil); }
            set
            {
                this.SetProperty(() => ProcessBarVisibil, value);
                // Also notifies IsProcessBarVisibil, so bindings to either name update.
                this.RaisePropertyChanged("IsProcessBarVisibil");
            }
        }

        /// <summary>
        /// A read-only mirror of BaseInfoVisibil, read by Reset to decide whether the saved toggles
        /// are restored.
        /// </summary>
        public bool IsBaseInfoVisibil
        {
            get
            {
                return this.BaseInfoVisibil;
            }
        }

        public bool BaseInfoVisibil
        {
            get { return this.GetProperty(() => BaseInfoVisibil); }
            set { this.SetProperty(() => BaseInfoVisibil, value); }
        }

        /// <summary>
        /// False while loading, and it stays false after a failed load.
        /// </summary>
        public bool EnableCommand
        {
            get { return this.GetProperty(() => EnableCommand); }
            set { this.SetProperty(() => EnableCommand, value); }
        }
        #endregion

        #region New Dev

        public DelegateCommand UnCheckedCommand { get; set; }
        public DelegateCommand CheckedCommand { get; set; }

        /// <summary>
        /// A user change pushes the new state to the visible rows. Changes made from
        /// SetAllSelectState are blocked by isSetting inside SetItemsSelectState.
        /// </summary>
        public bool AllSelect
        {
            get { return this.GetProperty(() => AllSelect); }
            set
            {
                SetProperty(() => AllSelect, value);
                SetItemsSelectState(value);
            }
        }

        public void InitCheckCommands()
        {
            CheckedCommand = new DelegateCommand(Checked_Executed);
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
        }

        /// <summary>
        /// Re-entrancy flag. While it is true, the check handlers and the push to rows return at
        /// once. It is set by SetAllSelectState, SetItemsSelectState and CheckResetAccountItems.
        /// </summary>
        bool isSetting = false;
        /// <summary>
        /// AllSelect becomes true only when every visible, checkable, non-base row is selected.
        /// Example: three such rows with one unselected gives false. With no such rows, AllSelect
        /// is left unchanged.
        /// </summary>
        private void Checked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            List<CTradeUnitAccountRateSetting> items = (GetVisibleItemsFunc == null ? AccountRateSettingItems.ToList() : GetVisibleItemsFunc()).Where(c => (!c.bBaseAccount && c.EnableChecked)).ToList();
            if (items.Count < 1)
            {
                return;
            }
            bool allSelect = true;
            if (items.FindIndex(c => { return !c.Selected; }) >= 0)
            {
                allSelect = false;
            }
            SetAllSelectState(allSelect);
        }

        /// <summary>
        /// Any uncheck clears AllSelect without scanning the rows.
        /// </summary>
        private void UnChecked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            SetAllSelectState(false);
        }
        /// <summary>
        /// isSetting stays true while AllSelect is assigned, so its setter does not push the state
        /// back onto the rows.
        /// </summary>
        private void SetAllSelectState(bool isSelect)
        {
            isSetting = true;
            AllSelect = isSelect;
            if (RefreshSelectAllAction != null)
            {
                RefreshSelectAllAction();
            }
            isSetting = false;
        }

        /// <summary>
        /// Only visible, checkable, non-base rows are changed. When at least one such row exists,
        /// Checked_Executed then recalculates AllSelect from the rows.
        /// </summary>
        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
            {
                return;
            }
            List<CTradeUnitAccountRateSetting> items = GetVisibleItemsFunc == null ? AccountRateSettingItems.ToList() : GetVisibleItemsFunc();
            isSetting = true;
            bool bSelected = false;
            foreach (CTradeUnitAccountRateSetting item in items)
            {
                if (!item.bBaseAccount)
                {
                    if (item.EnableChecked)
                    {
                        bSelected = true;
                        if (item.Selected != isSelect)
                        {
                            item.Selected = isSelect;
                        }
                    }
                }
            }
            isSetting = false;
            if (bSelected)
            {
                Checked_Executed();
            }
        }
        #endregion

        #region Extend defined methods
        /// <summary>
        /// On first use, builds bindings from the Desc dictionary if it is filled, or else from the
        /// trade service, sorted by Desc. Later calls only reset the values of the cached entries.
        /// This method runs from the refresh task and from Append.
        /// </summary>
        private void ResetAppendAccounts()
        {
            if (m_lsAppendAccounts == null || m_lsAppendAccounts.Count < 1)
            {
                List<CTradeUnitAccountBinding> lstNewAccounts = new List<CTradeUnitAccountBinding>();
                IEnumerable<InvestorAccountID> accounts = m_dtAccountIds.Count > 0 ? m_dtAccountIds.Values.ToList() : TradeService.Instance.GetAllInvestorAccount(true);
                foreach (InvestorAccountID item in accounts)
                {
                    lstNewAccounts.Add(new CTradeUnitAccountBinding(item));
                }
                lstNewAccounts.Sort((CTradeUnitAccountBinding a, CTradeUnitAccountBinding b) => a.AccountID.Desc.CompareTo(b.AccountID.Desc));
                m_lsAppendAccounts = lstNewAccounts;
            }
            else
            {
                foreach (CTradeUnitAccountBinding item in m_lsAppendAccounts)
                {
                    item.ResetValue();
                }
            }
        }

        /// <summary>
        /// For each chosen account and each base unit there are three cases. A pair already in the
        /// trade list is recorded as a duplicate. Otherwise an existing backup row is reused with
        /// the new rate and selected. Otherwise a new row is created. The trade list is then
        /// rebuilt from the backup order. Returns the duplicate names joined by commas.
        /// </summary>
        private string AppendAccounts(List<CTradeUnitAccountBinding> selectAccounts)
        {
            if (selectAccounts == null || selectAccounts.Count < 1)
            {
                return string.Empty;
            }
            List<string> selectedNames = new List<string>();
            List<CTradeUnitAccountRateSetting> lsSelectTemp = new List<CTradeUnitAccountRateSetting>();
            foreach (CTradeUnitAccountBinding item in selectAccounts)
            {
                string account = item.AccountID.Key;
                bool enableAuto = true;
                // The privilege is queried once per account and reused for every unit.
                bool enableAlgo = AuthenService.Instance.QryTradeAccountPrivilege(item.AccountID.Code, (int)item.AccountID.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE, false).Enable;

                foreach (CTradeUnitAccountRateSetting baseUnitSetting in m_lsBaseAccountRateSettings)
                {
                    if (m_lsTradeAccountRateSettings.Find(c =>
                    {
                        return string.Compare(c.AccountID.Key, account) == 0 && baseUnitSetting.EqualsName(c);
                    }) != null)
                    {
                        selectedNames.Add(string.Format("{0}-{1}", item.AccountID.Code, baseUnitSetting.ShowName));
                        continue;
                    }
                    CTradeUnitAccountRateSetting findModel = m_lsBackupTradeAccountRateSettings.Find(c => string.Compare(c.AccountID.Key, account) == 0 && baseUnitSetting.EqualsName(c));
                    if (findModel != null)
                    {
                        findModel.Rate = item.Rate;
                        if (findModel.EnableChecked)
                        {
                            findModel.Selected = true;
                        }
                        lsSelectTemp.Add(findModel);
                        continue;
                    }
                    // A new row is inserted after the account's last backup row, so the backup
                    // list stays grouped by account. It also shares that row's AccountID instance.
                    int backupIndex = m_lsBackupTradeAccountRateSettings.FindLastIndex(c => { return string.Compare(c.AccountID.Key, account) == 0; });
                    CTradeUnitAccountRateSetting tempSetting = new CTradeUnitAccountRateSetting();
                    tempSetting.EnableAuto = enableAuto;
                    tempSetting.EnableAlgo = !baseUnitSetting.HaveGoodsStartAlgo || enableAlgo;
                    if (backupIndex < 0)
                    {
                        tempSetting.AccountID = item.AccountID;
                        m_lsBackupTradeAccountRateSettings.Add(tempSetting);
                    }
                    else
                    {
                        CTradeUnitAccountRateSetting lastModel = m_lsBackupTradeAccountRateSettings[backupIndex];
                        tempSetting.AccountID = lastModel.AccountID;
                        m_lsBackupTradeAccountRateSettings.Insert(backupIndex + 1, tempSetting);
                    }
                    tempSetting.CopyUnitInfo(baseUnitSetting);
                    tempSetting.Rate = item.Rate;
                    if (tempSetting.EnableChecked)
                    {
                        tempSetting.Selected = true;
                    }
                    lsSelectTemp.Add(tempSetting);
                }
            }
            // Rows kept are those just chosen or already in the trade list, taken in backup order,
            // so the display stays grouped by account.
            if (lsSelectTemp.Count > 0)
            {
                List<CTradeUnitAccountRateSetting> lsTemp = new List<CTradeUnitAccountRateSetting>();
                foreach (CTradeUnitAccountRateSetting backupModel in m_lsBackupTradeAccountRateSettings)
                {
                    if (lsSelectTemp.Contains(backupModel) || m_lsTradeAccountRateSettings.Contains(backupModel))
                    {
                        lsTemp.Add(backupModel);
                    }
                }
                m_lsTradeAccountRateSettings = lsTemp;
            }
            // At most 30 names are joined. Example: 35 duplicates give the first 30 followed by
            // "...".
            if (selectedNames.Count <= 30)
            {
                return string.Join(", ", selectedNames);
            }
            return string.Join(", ", selectedNames.GetRange(0, 30)) + "...";
        }

        /// <summary>
        /// Builds the dictionary keyed by Desc, where the first account with a given Desc wins. The
        /// dictionary is swapped in with a single assignment and then the append cache is
        /// refreshed.
        /// </summary>
        private void RefreshDtAccountIDs()
        {
            Dictionary<string, InvestorAccountID> dtAccountIds = new Dictionary<string, InvestorAccountID>();
            IEnumerable<InvestorAccountID> enumAccounts = TradeService.Instance.GetAllInvestorAccount(true);
            foreach (InvestorAccountID item in enumAccounts)
            {
                string desc = item.Desc;
                if (!dtAccountIds.ContainsKey(desc))
                {
                    dtAccountIds.Add(desc, item);
                }
            }
            m_dtAccountIds = dtAccountIds;
            ResetAppendAccounts();
        }

        /// <summary>
        /// Returns an empty string on success, or a message for a wrong extension, a bad header or
        /// an exception. Rows that are malformed or cannot be matched are skipped without a
        /// message.
        /// </summary>
        private string ImportTradeUnitAccountItems(string strFilePath)
        {
            string msg = string.Empty;
            if (strFilePath.EndsWith(".csv"))
            {
                try
                {
                    List<CTradeUnitAccountRateSetting> lsSelectTemp = new List<CTradeUnitAccountRateSetting>();

                    FileStream fl = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                    StreamReader strReader = new StreamReader(fl, Encoding.Default);
                    string header = strReader.ReadLine();
                    // The header must begin with exactly the four column names that the export
                    // writes.
                    if (header.StartsWith("账户,组名,策略单元,倍数"))
                    {
                        //格式为 账户,组名,策略单元名称,倍数
                        double rate = 1.0f;
                        InvestorAccountID readAccount = null;
                        while (!strReader.EndOfStream)
                        {
                            string[] columns = strReader.ReadLine().Split(',');
                            // Example: a line whose fourth field is not a number, or whose account
                            // or unit field is empty, is skipped. An empty group field is allowed.
                            if (columns.Length < 4 || string.IsNullOrEmpty(columns[0]) || string.IsNullOrEmpty(columns[2]) || !double.TryParse(columns[3], out rate))
                            {
                                continue;
                            }
                            string accountDesc = columns[0];
                            UnitNameBaseModel tmpUnitModel = new UnitNameBaseModel(columns[1], columns[2]);
                            // Lines with either base-account label only update the rate of the
                            // matching base row.
                            if (string.Compare("基准账户", accountDesc) == 0 || string.Compare("虚拟账户", accountDesc) == 0)
                            {
                                CTradeUnitAccountRateSetting readBaseModel = m_lsBaseAccountRateSettings.Find(c => tmpUnitModel.EqualsName(c));
                                if (readBaseModel != null)
                                {
                                    readBaseModel.Rate = rate;
                                }
                                continue;
                            }
                            // Backup rows are matched by account description and unit name, so
                            // rows removed by delete come back with the imported rate.
                            CTradeUnitAccountRateSetting findModel = m_lsBackupTradeAccountRateSettings.Find(c => string.Compare(c.strAccountDesc, accountDesc) == 0 && tmpUnitModel.EqualsName(c));
                            if (findModel != null)
                            {
                                findModel.Rate = rate;
                                lsSelectTemp.Add(findModel);
                                continue;
                            }
                            // A line naming a unit that is not loaded is skipped.
                            CTradeUnitAccountRateSetting baseModel = m_lsBaseAccountRateSettings.Find(c => tmpUnitModel.EqualsName(c));
                            if (baseModel == null)
                            {
                                continue;
                            }
                            // When the account has no backup row yet, it must be known in the Desc
                            // dictionary; otherwise the line is skipped.
                            int backupIndex = m_lsBackupTradeAccountRateSettings.FindLastIndex(c => { return string.Compare(c.strAccountDesc, accountDesc) == 0; });
                            if (backupIndex < 0)
                            {
                                if (!m_dtAccountIds.ContainsKey(accountDesc))
                                {
                                    continue;
                                }
                                readAccount = m_dtAccountIds[accountDesc];
                            }
                            CTradeUnitAccountRateSetting tempModel = new CTradeUnitAccountRateSetting();
                            if (backupIndex < 0)
                            {
                                tempModel.AccountID = readAccount;
                                tempModel.EnableAuto = true;
                                m_lsBackupTradeAccountRateSettings.Add(tempModel);
                            }
                            else
                            {
                                CTradeUnitAccountRateSetting lastModel = m_lsBackupTradeAccountRateSettings[backupIndex];
                                tempModel.AccountID = lastModel.AccountID;
                                // A new row takes EnableAuto from the account's neighbouring row,
                                // keeping the account's settings consistent.
                                tempModel.EnableAuto = lastModel.EnableAuto;
                                m_lsBackupTradeAccountRateSettings.Insert(backupIndex + 1, tempModel);
                            }
                            tempModel.EnableAlgo = !baseModel.HaveGoodsStartAlgo || AuthenService.Instance.QryTradeAccountPrivilege(tempModel.AccountID.Code, (int)tempModel.AccountID.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE, false).Enable;
                            tempModel.CopyUnitInfo(baseModel);
                            tempModel.Rate = rate;
                            lsSelectTemp.Add(tempModel);
                        }
                        // Rebuilds the trade list from the backup order in the same way as
                        // AppendAccounts.
                        if (lsSelectTemp.Count > 0)
                        {
                            List<CTradeUnitAccountRateSetting> lsTemp = new List<CTradeUnitAccountRateSetting>();
                            foreach (CTradeUnitAccountRateSetting baseModel in m_lsBackupTradeAccountRateSettings)
                            {
                                if (lsSelectTemp.Contains(baseModel) || m_lsTradeAccountRateSettings.Contains(baseModel))
                                {
                                    lsTemp.Add(baseModel);
                                }
                            }
                            m_lsTradeAccountRateSettings = lsTemp;
                        }
                    }
                    else
                    {
                        msg = ".csv文件内容不符合规范，导入失败!";
                    }
                    strReader.Close();
                    fl.Close();
                }
                catch
                {
                    msg = "导入过程中遇到问题，导入失败!";
                    return msg;

                }
            }
            else
            {
                msg = "暂不支持.csv格式以外的文件，导入失败!";
            }

            return msg;
        }

        private void ExportTradeUnitAccountItems(string strFilePath)
        {
            FileCommon.FileIsExits(strFilePath);
            try
            {
                StringBuilder stringBuffer = new StringBuilder();

                // FileMode.Truncate requires the file to exist already and empties it when opened.
                FileStream fl = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fl.SetLength(0);

                StreamWriter strWriter = new StreamWriter(fl, Encoding.Default);

                stringBuffer.Remove(0, stringBuffer.Length);
                //columns
                stringBuffer.Append("账户");
                stringBuffer.Append(",");
                stringBuffer.Append("组名");
                stringBuffer.Append(",");
                stringBuffer.Append("策略单元");
                stringBuffer.Append(",");
                stringBuffer.Append("倍数");
                strWriter.Write(stringBuffer);
                strWriter.Write("\n");

                // Writes the displayed rows, base rows included when shown. Rate is formatted with
                // the current culture, the same culture double.TryParse uses on import.
                foreach (CTradeUnitAccountRateSetting baseSetting in AccountRateSettingItems)
                {
                    stringBuffer.Remove(0, stringBuffer.Length);
                    stringBuffer.Append(baseSetting.strAccountDesc);
                    stringBuffer.Append(",");
                    stringBuffer.Append(baseSetting.GroupName);
                    stringBuffer.Append(",");
                    stringBuffer.Append(baseSetting.UnitName);
                    stringBuffer.Append(",");
                    stringBuffer.Append(baseSetting.Rate);
                    strWriter.Write(stringBuffer);
                    strWriter.Write("\n");
                }
                strWriter.Close();
                fl.Close();

            }
            catch
            {
                // Rethrows so that Export_Executed shows the failure message.
                throw;
            }
        }
        #endregion

        #region DevExpress方法



        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// Cancels any load so its completion is ignored, and drops the view callbacks and the
        /// three lists. Only Reset and its worker fill the lists again.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
            CancelWorker();

            ApplyAction = null;
            GetVisibleItemsFunc = null;

            m_lsBaseAccountRateSettings = null;
            m_lsTradeAccountRateSettings = null;
            m_lsBackupTradeAccountRateSettings = null;

        }

        public void OnDestroy()
        {

        }

        /// <summary>
        /// The document title tells the user the multiplier column can be edited directly.
        /// </summary>
        public object Title
        {
            get { return "头寸管理器(点击系统倍数列可直接修改值)"; }
        }


        #endregion

    }
}
