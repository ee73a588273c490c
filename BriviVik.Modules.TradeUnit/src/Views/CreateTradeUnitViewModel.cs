/*
 * Backs a dialog that collects goods, either one by one or as plates, and tactic settings for
 * creating trade units in batch. Goods come from a contract tree, custom quotes, an insert search,
 * a CSV import or callers of AddGoods. Plates come from a plate picker or an XML import. One
 * shared DataRangeSettingViewModel holds the period and chart settings, and GetGoods, GetPlates
 * and GetGoodsSettingModel stamp those settings onto the models they return. EnablePlateCreate
 * decides whether delete, clear, import, export and selection commands act on PlateItems or on
 * GoodsItems. Reset must run before each showing because it rebuilds all lists and settings and
 * turns the m_inited guard back on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel.Composition;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using System.Threading.Tasks;
using ZenleTec.Modules.Entities.Rpt;
using DataRangeSettingViewModel = BriviVik.Modules.KChart.Views.DataRangeSettingViewModel;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Exported to MEF with NonShared creation, so each import gets its own instance with its own
    /// lists and its own settings view models.
    /// </summary>
    [Export(typeof(CreateTradeUnitViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CreateTradeUnitViewModel : DocumentModuleViewModel
    {
        #region 私有数据

        /// <summary>
        /// Set only at the end of Reset, so CurrentChanged and the three On*Changed handlers do
        /// nothing while Reset reinitialises the shared settings.
        /// </summary>
        private bool m_inited = false; 

        /// <summary>
        /// Supplies the default GoodsSettingModel for a GoodsKey. Reset, AddGoodsToList and
        /// GetPlates all build their items from it.
        /// </summary>
        private IGoodsSettingService m_service = null;

        #endregion

        #region 构造函数
        /// <summary>
        /// The two child view models are kept as properties, and every goods or plate item later
        /// copies its chart and range settings from DataRangeSettingViewModel.
        /// </summary>
        [ImportingConstructor]
        public CreateTradeUnitViewModel(DataRangeSettingViewModel dataRangeSettingViewModel
           , TacticsOnCreateUnitViewModel tacticsOnCreateUnitViewModel
            , IGoodsSettingService service
            )
        {
            m_service = service;

            this.DataRangeSettingViewModel = dataRangeSettingViewModel;
            this.TacticsOnCreateUnitViewModel = tacticsOnCreateUnitViewModel;
            

            // These collections are created once here and are only cleared afterwards, never
            // replaced, so bindings to GoodsItems and PlateItems stay valid.
            this.GoodsItems = new System.Collections.ObjectModel.ObservableCollection<GoodsSettingModel>();
            this.Tactics = new List<TacticTreeItemModel>();

            SelectedGoods = new List<GoodsSettingModel>();

            
            //板块方式
            PlateItems = new System.Collections.ObjectModel.ObservableCollection<PlateModel>();
            SelectedPlate = new List<PlateModel>();


            InitCommands();
            InitCheckCommands();


            // Plate adding is enabled and a single layer per plate is the default until Reset
            // runs.
            EnablePlateGoods = true;
            NewPlateFlag = ELayerCreateFlag.Single;
        }

        
        #endregion


        #region Public Action
        public Action<System.ComponentModel.CancelEventArgs> OkAction
        {
            get;
            set;
        }

        /// <summary>
        /// Invoked first by ResetCurrentOnAppended after every add, delete or import, before the
        /// current item is chosen.
        /// </summary>
        public Action RefreshGoodsAction
        {
            get;
            set;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 判断批量生成策略是否有文件名相同
        /// </summary>
        /// <param name="lsAllFileNames"></param>
        /// <returns></returns>
        public bool IsBatchNewUnitHaveSameName(List<string> lsAllFileNames)
        {
            // GetGoods also overwrites each item's chart and range settings with the dialog's
            // current ones, so the names below reflect the latest period choice. With no goods at
            // all, no name can clash.
            List<GoodsSettingModel> lsTmpGoodsSettings = this.GetGoods();
            if (lsTmpGoodsSettings.Count < 1)
                return false;

            //用于合并代码         
            if (NewUnitFlag == EBatchNewUnitFlag.BatchLayer)
                lsTmpGoodsSettings = new List<GoodsSettingModel>() { lsTmpGoodsSettings[0] };

            // Each goods contributes "{Goods}_{TermDescEx}". For example, goods "A" with term text
            // "T" gives "A_T". In BatchLayer mode only the first goods is checked.
            IEnumerable<string> lsTmpStrSettingNames = from c in lsTmpGoodsSettings
                                                       select string.Format("{0}_{1}",
                                                       c.DataRangeSetting.DataRange.GoodsKey.Goods, 
                                                       c.DataRangeSetting.DataRange.TermDescEx);

            List<string> lsTmpStrPrepixs = new List<string>();

            // When formulas are off, the single prefix is the free text in StrPreFix, which Reset
            // sets to "myunit".
            if (!EnableAddFormula)
            {
                //自由编辑文本
                lsTmpStrPrepixs.Add(StrPreFix);
            }
            else
            {
                List<CTacticSetting> lsTacticSettings = GetTactics();

                // With tactics whose codes are "X" and "Y", the combined mode yields the single
                // prefix "X_Y". The split mode yields the two prefixes "X" and "Y".
                if (!EnableSplitUnit)
                {
                    //将策略条件列表合并成一个字符串作为文件名                
                    lsTmpStrPrepixs.Add(string.Join("_", from c in lsTacticSettings
                                                         select c.Master.Code));
                }
                else
                {
                    //为每个策略条件单独生成策略单元                
                    lsTmpStrPrepixs.AddRange(from c in lsTacticSettings
                                             select c.Master.Code);
                }
            }

            // Every prefix is paired with every goods name, and the file name UnitNameBaseModel
            // builds from the pair is looked up in lsAllFileNames. The method returns true at the
            // first match.
            foreach (string preFix in lsTmpStrPrepixs)
            {
                foreach (string strNameSetting in lsTmpStrSettingNames)
                {
                    UnitNameBaseModel tmpModelTemp = new UnitNameBaseModel(preFix, strNameSetting);
                    if (lsAllFileNames.Contains(tmpModelTemp.FileName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Reset(bool showDetals = true, bool bRangeClose = false)
        {

            // Restores every option to its default: batch per unit, a single plate layer, formulas
            // off, combined tactics and the "myunit" prefix.
            NewUnitFlag = EBatchNewUnitFlag.BatchUnit;
            NewPlateFlag = ELayerCreateFlag.Single;

            // Cleared first so that settings changes raised by the Init call below are not copied
            // into a current goods.
            m_inited = false;

            EnableAddFormula = false;
            StrPreFix = "myunit";//按策略组合时，前缀初始化
            EnableSplitUnit = false;


            Tactics = new List<TacticTreeItemModel>();
            StrFormulas = string.Empty;
            

            this.GroupNameVisible = this.TacticsVisible = showDetals;

            this.GoodsItems.Clear();

            this.SelectedGoods.Clear();
            PlateItems.Clear();
            this.SelectedPlate.Clear();

            //周期
            GoodsSettingModel goodsSettingModel = m_service.GetGoodsSettingModelFromDefault(new GoodsKey(), bRangeClose);

            // The period and chart panel is reloaded from the defaults for an empty GoodsKey. The
            // bRangeClose flag is passed to the service when building that default.
            this.DataRangeSettingViewModel.Init(goodsSettingModel.DataRangeSetting, goodsSettingModel.KChartGoodsDataSetting);

            //策略配置界面初始化
            this.TacticsOnCreateUnitViewModel.Reset(new List<CTacticSetting>());

            // From here on the change handlers may copy panel edits into CurrentGoods.
            m_inited = true;
        }

        /// <summary>
        /// 获取商品设置
        /// </summary>
        /// <returns></returns>
        public List<GoodsSettingModel> GetGoods()
        {

            //获取最新的DataRangeSetting
            DataRangeSettingViewModel.DataRangeSetting.SampleSettingToDataRange(true);
            // The panel's sample settings are pushed into its DataRange first, so the copy below
            // picks up edits the user has not yet committed.
            DataRangeSettingViewModel.DataRangeSetting.DataRange.CheckResetNValue();

            // Returns the same model objects held in GoodsItems, not copies, so the settings
            // written below also change the listed items.
            List<GoodsSettingModel> goods = GoodsItems.ToList();
            foreach (GoodsSettingModel item in goods)
            {
                // Every goods gets its own KChartGoodsDataSetting built from the panel's one. Only
                // the Range and Term parts of its DataRange are overwritten, so its own GoodsKey
                // stays.
                item.KChartGoodsDataSetting = new KChartGoodsDataSetting(DataRangeSettingViewModel.KChartGoodsDataSetting);
                item.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Term);
            }

            return goods;
        }

        public List<CTacticSetting> GetTactics()
        {

            // The tactics come from the child tactics view model, not from the hidden Tactics list
            // on this class.
            return TacticsOnCreateUnitViewModel.Tactics.Select(c => c.TacticSetting).ToList();

        }

        public List<PlateModel> GetPlates()
        {
            CyvaNix.Log.Logger.Info("CreateTradeUnitViewModel.GetPlates Start...");
            //获取最新的DataRangeSetting
            DataRangeSettingViewModel.DataRangeSetting.SampleSettingToDataRange(true);
            DataRangeSettingViewModel.DataRangeSetting.DataRange.CheckResetNValue();


            //获取数据
            List<PlateModel> tmpListPlate = PlateItems.ToList();
            // Plates are processed in parallel. Each plate's GoodsSettingList is rebuilt from the
            // ticks of its QuotesType, so any earlier list is discarded.
            Parallel.ForEach(tmpListPlate, plate =>
            {
                plate.GoodsSettingList = new List<GoodsSettingModel>();

                //板块对应的myQuotes.zb文件中的Ticks
                List<TickDeepLevelEntity> listTickEntity = QuotesTypeDatas.GetTicksByQuotesType(plate.Orignal, null);
                // Fills the list with one null per tick so that each index exists before the
                // parallel loop below writes to it by position.
                listTickEntity.ForEach(tickEntity =>
                {
                    plate.GoodsSettingList.Add(null);
                });

                //作用,减少代码,多线程使用
                Parallel.For(0, listTickEntity.Count, index =>
                {
                    // Each slot gets the service default for that tick's code. That default is
                    // then given the panel's chart settings and the Range and Term parts of its
                    // data range, the same way GetGoods does for single goods.
                    GoodsKey goodsKey = new GoodsKey(listTickEntity[index].CodeID);

                    //默认值
                    GoodsSettingModel tmpItem = m_service.GetGoodsSettingModelFromDefault(goodsKey);

                    tmpItem.KChartGoodsDataSetting = new KChartGoodsDataSetting(DataRangeSettingViewModel.KChartGoodsDataSetting);
                    tmpItem.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Term);

                    // Writing by index keeps the goods in the same order as the ticks returned for
                    // the plate.
                    plate.GoodsSettingList[index] = tmpItem;
                });
            });
            CyvaNix.Log.Logger.Info("CreateTradeUnitViewModel.GetPlates End");

            return tmpListPlate;
        }
        #endregion

        #region Public Property

        /// <summary>
        /// Builds a fresh model that carries only the dialog's current chart settings and range and
        /// term, with no goods attached.
        /// </summary>
        public GoodsSettingModel GetGoodsSettingModel()
        {
            GoodsSettingModel tmpGoodsSettingModel = new GoodsSettingModel();

            tmpGoodsSettingModel.KChartGoodsDataSetting = new KChartGoodsDataSetting(DataRangeSettingViewModel.KChartGoodsDataSetting);
            tmpGoodsSettingModel.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Term);

            return tmpGoodsSettingModel;
        }


        public DataRangeSettingViewModel DataRangeSettingViewModel
        {
            get;
            set;
        }

        public TacticsOnCreateUnitViewModel TacticsOnCreateUnitViewModel
        {
            get;
            set;
        }

        #region 商品 Property
        /// <summary>
        /// 商品设置
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GoodsSettingModel> GoodsItems
        {
            get;
            private set;
        }
        /// <summary>
        /// 设置商品
        /// </summary>
        public GoodsSettingModel CurrentGoods
        {
            get { return GetProperty(() => CurrentGoods); }
            set
            {
                SetProperty(() => CurrentGoods, value);
            }
        }

        /// <summary>
        /// 选中的商品
        /// </summary>
        public List<GoodsSettingModel> SelectedGoods { get; set; }
        #endregion


        #region 板块方式Property
        /// <summary>
        /// 板块列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PlateModel> PlateItems
        {
            get;
            private set;
        }
        /// <summary>
        /// 设置板块
        /// </summary>
        public PlateModel CurrentPlate
        {
            get { return GetProperty(() => CurrentPlate); }
            set
            {
                SetProperty(() => CurrentPlate, value);
            }
        }

        /// <summary>
        /// 选中的板块
        /// </summary>
        public List<PlateModel> SelectedPlate { get; set; }

        #endregion

        public string StrPreFix
        {
            get { return GetProperty(() => StrPreFix); }
            set
            {
                SetProperty(() => StrPreFix, value);
            }
        }

        public bool EnablePreFix 
        { 
            get
            {
                return !this.EnableAddFormula;
            }

        }

        /// <summary>
        /// True once the prefix differs from the "myunit" default that Reset sets.
        /// </summary>
        public bool CustEditedPreFix
        {
            get
            {
                return StrPreFix != "myunit";
            }

        }

        // 新单元的公式在 TacticsOnCreateUnitViewModel.Tactics (见 GetTactics), 这个表不给用户
        [System.ComponentModel.Browsable(false)]
        public List<TacticTreeItemModel> Tactics
        {
            get;
            private set;
        }


        


       
        /// <summary>
        /// EnablePreFix is derived from this value and has no setter, so its change has to be
        /// announced here by hand.
        /// </summary>
        public bool EnableAddFormula
        {
            get { return GetProperty(() => EnableAddFormula); }
            set
            {
                SetProperty(() => EnableAddFormula, value);
                // Notifies bindings of EnablePreFix, which is the negation of this flag.
                RaisePropertyChanged("EnablePreFix");

            }
        }

        public string StrFormulas
        {
            get { return GetProperty(() => StrFormulas); }
            set
            {              
                SetProperty(() => StrFormulas, value);

            }
        }

        
        /// <summary>
        /// 策略分开策略单元（true.策略分开 false.按策略组合） 
        /// </summary>
        public bool EnableSplitUnit
        {
            get { return GetProperty(() => EnableSplitUnit); }
            set
            {
                SetProperty(() => EnableSplitUnit, value);
            }
        }

        public bool EnablePlateCreate { 
            get { return GetProperty(() => EnablePlateCreate); } 
            set { SetProperty(() => EnablePlateCreate, value); }           
        }

        /// <summary>
        /// 启用板块添加方式
        /// </summary>
        public bool EnablePlateGoods
        {
            get { return GetProperty(() => EnablePlateGoods); }
            set
            {
                SetProperty(() => EnablePlateGoods, value);
            }
        }

        public bool GroupNameVisible
        {
            get { return GetProperty(() => GroupNameVisible); }
            set
            {
                SetProperty(() => GroupNameVisible, value);
            }
        }

        public bool TacticsVisible
        {
            get { return GetProperty(() => TacticsVisible); }
            set
            {
                SetProperty(() => TacticsVisible, value);
            }
        }

        public EBatchNewUnitFlag NewUnitFlag
        {
            get
            {
                return GetProperty(() => NewUnitFlag);
            }
            set
            {
                SetProperty(() => NewUnitFlag, value);
            }
        }

        /// <summary>
        /// A bool view of NewUnitFlag for binding: true means BatchLayer and false means BatchUnit.
        /// </summary>
        public bool NewUnitOne { get { return this.NewUnitFlag == EBatchNewUnitFlag.BatchLayer; }
            set { NewUnitFlag = value ? EBatchNewUnitFlag.BatchLayer : EBatchNewUnitFlag.BatchUnit; }
        }


        public ELayerCreateFlag NewPlateFlag
        {
            get
            {
                return GetProperty(() => NewPlateFlag);
            }
            set
            {
                SetProperty(() => NewPlateFlag, value);
            }
        }

        /// <summary>
        /// A bool view of NewPlateFlag: true means Single and false means Multi.
        /// </summary>
        public bool NewPlateOne
        {
            get { return this.NewPlateFlag == ELayerCreateFlag.Single; }
            set { NewPlateFlag = value ? ELayerCreateFlag.Single : ELayerCreateFlag.Multi; }
        }

        #endregion

        #region Public Command
        public DelegateCommand AddFormulaCommand { get; set; }
        public DelegateCommand AddCommand { get; set; }
        /// <summary>
        /// 按树形添加
        /// </summary>
        public DelegateCommand<object> AddByTreeCommand { get; set; }
        /// <summary>
        /// 按自定义行情添加
        /// </summary>
        public DelegateCommand<object> AddByCustomQuoteCommand { get; set; }
        /// <summary>
        /// 按板块添加
        /// </summary>
        public DelegateCommand<object> AddByPlateCommand { get; set; }

        public DelegateCommand DeleteCommand { get; set; }
        public DelegateCommand ClearCommand { get; set; }

        public DelegateCommand ImportCommand { get; set; }
        public DelegateCommand ExportCommand { get; set; }

        public DelegateCommand<object> SelectedChangedCommand { get; set; }

        /// <summary>
        /// Called from the constructor, so every command exists before the view binds to it.
        /// </summary>
        private void InitCommands()
        {
            AddFormulaCommand = new DelegateCommand(AddFormula_Executed);
            AddCommand = new DelegateCommand(Add_Executed);
            AddByCustomQuoteCommand = new DelegateCommand<object>(AddByCustomQuote_Executed);
            AddByTreeCommand = new DelegateCommand<object>(AddByTree_Executed);
            AddByPlateCommand = new DelegateCommand<object>(AddByPlate_Executed);
            DeleteCommand = new DelegateCommand(Delete_Executed);
            ClearCommand = new DelegateCommand(Clear_Executed);

            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);
        }

        private void AddFormula_Executed()
        {
            // Adding a formula goes straight to the tactics child view model. This view model
            // keeps no tactic list of its own.
            TacticsOnCreateUnitViewModel.AppendTactticCommand.Execute(null);
        }

        private void Add_Executed()
        {
            AddGoods();
        }

        /// <summary>
        /// After the list changes, the caller's refresh runs first. Then, if nothing is current,
        /// the first item of the active list becomes current and the only selection. An existing
        /// current item is left untouched.
        /// </summary>
        private void ResetCurrentOnAppended()
        {

            if (RefreshGoodsAction != null)
            {
                RefreshGoodsAction();
            }

            // Plate mode works on PlateItems, CurrentPlate and SelectedPlate. Goods mode works on
            // the goods counterparts.
            if (EnablePlateCreate)
            {
                if (CurrentPlate != null)
                    return;

                CurrentPlate = PlateItems.FirstOrDefault();
                if (CurrentPlate == null)
                    return;

                SelectedPlate = new List<PlateModel> { CurrentPlate};
            }
            else
            {
                // An empty list leaves the current item null and leaves the selection as it was.
                if (CurrentGoods != null)
                    return;

                CurrentGoods = GoodsItems.FirstOrDefault();

                if (CurrentGoods == null)
                    return;

                SelectedGoods = new List<GoodsSettingModel>() { CurrentGoods };
            }
        }

        private void AddByCustomQuote_Executed(object obj)
        {
            CustomQuotes wgtQuotes = new CustomQuotes(false);

            FormOptions frmOptions = new FormOptions("自定义行情设置");
            frmOptions.ShowMinimizeBox = false;
            frmOptions.ShowMaximizeBox = false;
            frmOptions.ShowInTaskbar = false;
            frmOptions.NoResize = true;
            frmOptions.ShowDialog = true;           
            // The dialog size is scaled for the display's DPI.
            frmOptions.FormSize = new System.Drawing.Size((int)(885 * CyvaNix.Common.Win32Helper.ScaleX), (int)(435 * CyvaNix.Common.Win32Helper.ScaleX));
            frmOptions.StartPosition = FormStartPosition.CenterScreen;
            frmOptions.Owner = ClientHelper.GetOwnerForm(obj);

            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(wgtQuotes, frmOptions);

            // Items are added whenever the control reports at least one selected code after the
            // dialog closes.
            if (wgtQuotes.SelectedCodeIDs != null && wgtQuotes.SelectedCodeIDs.Count > 0)
            {
                string strCodeDescError = string.Empty;
                string strCodeName = string.Empty;

                foreach (torsafen.NativeCodeID item in wgtQuotes.SelectedCodeIDs)
                {
                    GoodsKey goods = new GoodsKey(item);

                    //检查合约，来自正常交易时间段，主说返回null
                    strCodeName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goods, ref strCodeDescError);
                    // GetCodeNameByCodeID reports problems through the ref string. A code is added
                    // only while that string stays empty.
                    if (string.IsNullOrEmpty(strCodeDescError))
                    {
                        AddGoodsToList(goods, strCodeName);
                    }
                }
                //初始化
                Checked_Executed();

                ResetCurrentOnAppended();
            }
        }

        private void AddByTree_Executed(object obj)
        {
            ContractTree tree = new ContractTree(false);

            FormOptions frmOptions = new FormOptions("商品选择");
            frmOptions.ShowMaximizeBox = false;
            frmOptions.ShowMinimizeBox = false;
            frmOptions.ShowInTaskbar = false;
            frmOptions.NoResize = true;
            frmOptions.ShowDialog = true;
            frmOptions.PressEscKeyToClose = false;
            frmOptions.FormSize = new System.Drawing.Size((int)(480 * CyvaNix.Common.Win32Helper.ScaleX), (int)(500 * CyvaNix.Common.Win32Helper.ScaleY));
            frmOptions.StartPosition = FormStartPosition.CenterScreen;
            frmOptions.Owner = ClientHelper.GetOwnerForm(obj);

            // Unlike the custom quote dialog, checked contracts are taken only when this dialog
            // closes with OK.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(tree, frmOptions) == DialogResult.OK)
            {
                if (tree.CheckedCodeIDList != null && tree.CheckedCodeIDList.Count > 0)
                {
                    string strCodeDescError = string.Empty;
                    string strCodeName = string.Empty;
                    foreach (torsafen.NativeCodeID item in tree.CheckedCodeIDList)
                    {
                        GoodsKey goods = new GoodsKey(item);

                        //检查合约，来自正常交易时间段，主说返回null
                        strCodeName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goods, ref strCodeDescError);
                        if (string.IsNullOrEmpty(strCodeDescError))
                        {
                            AddGoodsToList(goods, strCodeName);
                        }
                    }
                    //初始化配置
                    Checked_Executed();

                    ResetCurrentOnAppended();
                }
            }
        }

        /// <summary>
        /// 按板块添加
        /// </summary>
        /// <param name="obj"></param>
        private void AddByPlate_Executed(object obj)
        {
            // The plate picker sizes the host form through view.Size.
            QuotesTypesView view = new QuotesTypesView(true, true, null, null, null, false, true, false);

            FormOptions tmpFmOptions = new FormOptions("板块") { ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, FormSize = view.Size};

            // Each QuotesType checked in the picker becomes its own PlateModel and is appended to
            // the plate list.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, tmpFmOptions) == DialogResult.OK)
            {
                //一个板块可以选择多个子板块，不用重复添加
                foreach (QuotesType quote in view.CheckedQuotesTypes)
                {
                    PlateItems.Add(new PlateModel(quote));
                }
                ResetCurrentOnAppended();
            }
        }

        /// <summary>
        /// Every added goods starts from the service defaults for its key, not from the dialog's
        /// current settings. GetGoods applies those settings later.
        /// </summary>
        private void AddGoodsToList(GoodsKey goods , string strName)
        {           
            // The display name is stored on the item because the default model is built from the
            // key alone.
            GoodsSettingModel tmpItem = m_service.GetGoodsSettingModelFromDefault(goods);           
            //添加合约名称，用于右侧系统板块正确取到以设置的材料判断排序
            tmpItem.GoodsName = strName;
            GoodsItems.Add(tmpItem);
        }

        private void Delete_Executed()
        {
            if (EnablePlateCreate)
            {
                if (SelectedPlate.Count < 1)
                    return;

                // Iterates a copy, so the loop does not depend on SelectedPlate staying unchanged
                // while items leave PlateItems.
                foreach (PlateModel item in new List<PlateModel>(SelectedPlate))
                {
                    PlateItems.Remove(item);
                }

                ResetCurrentOnAppended();
            }
            else
            {
                if (SelectedGoods.Count < 1)
                    return;

                // Iterates a copy, for the same reason as the plate branch, and then recomputes
                // AllSelect from the remaining items.
                foreach (GoodsSettingModel item in new List<GoodsSettingModel>(SelectedGoods))
                {
                    GoodsItems.Remove(item);
                }

                //选择状态
                Checked_Executed();
                ResetCurrentOnAppended();
            }
        }

        /// <summary>
        /// Clears only the active list. The goods branch also recomputes AllSelect, which is left
        /// unchanged when no items remain.
        /// </summary>
        private void Clear_Executed()
        {
            if (EnablePlateCreate)
            {
                PlateItems.Clear();
            }
            else
            {
                GoodsItems.Clear();
                 //选择状态
                Checked_Executed();
            }
        }
        /// <summary>
        /// 导入合约和板块
        /// </summary>
        private void Import_Executed()
        {
            // The dialog opens in the last workspace folder, and that folder is updated after a
            // file is chosen.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;            
            openFileDialog.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath;

            if (EnablePlateCreate)
            {
                openFileDialog.Title = "策略单元导入板块";
                openFileDialog.Filter = "xml file|*.xml";
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                //记忆最近操作路径
                CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(openFileDialog.FileName);

                // ImportPlateItems reports failures as a message string instead of throwing.
                // Plates read before a failure stay in the list.
                string strFault = ImportPlateItems(openFileDialog.FileName);
                //ResetCurrentOnAppended()为了根据传进来的板块，系统添加选择的合约
                ResetCurrentOnAppended();
                // The current item is chosen before any error message is shown, so plates that did
                // load still get selected.
                if (!string.IsNullOrEmpty(strFault))
                {
                    MessageBoxService.ShowMessage(strFault, "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
            else
            {
                openFileDialog.Title = "策略单元导入合约";
                openFileDialog.Filter = "csv file|*.csv";
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                //记忆最近操作路径
                CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(openFileDialog.FileName);
                
                // ImportGoodsItems also returns an error text instead of throwing. Goods added
                // before a failure are kept.
                string strFault = ImportGoodsItems(openFileDialog.FileName);

                //初始化配置
                Checked_Executed();

                ResetCurrentOnAppended();

                if (!string.IsNullOrEmpty(strFault))
                {
                    MessageBoxService.ShowMessage(strFault, "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
        }
        /// <summary>
        /// 导出合约和板块     
        /// </summary>
        private void Export_Executed()
        {
            // Both export branches refuse an empty list. Exceptions from the writers surface here
            // as a failure message.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath;
            if (EnablePlateCreate)
            {
                // With nothing to export, the save dialog is never shown.
                if (PlateItems.Count < 1)
                {
                    MessageBoxService.ShowMessage("板块列表为空！", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                saveFileDialog.DefaultExt = "*.xml";
                saveFileDialog.FileName = "策略单元导出板块";
                saveFileDialog.Filter = "XML(*.xml)|*.xml";
                saveFileDialog.Title = "策略单元导出板块";
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                //记忆最近操作路径
                CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);

                // ExportPlateItems rethrows, so any I/O or serialisation error lands in this
                // catch.
                try
                {
                    ExportPlateItems(saveFileDialog.FileName);
                }
                catch
                {
                    MessageBoxService.ShowMessage("导出过程中遇到问题，导出失败!", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                MessageBoxService.ShowMessage("导出成功！", "提示", MessageButton.OK, MessageIcon.Information);
            }
            else
            {
                if (GoodsItems.Count < 1)
                {
                    MessageBoxService.ShowMessage("合约列表为空！", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                saveFileDialog.DefaultExt = "*.csv";
                saveFileDialog.FileName = "策略单元导出合约";
                saveFileDialog.Filter = "CSV(*.csv)|*.csv";
                saveFileDialog.Title = "策略单元导出合约";
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                //记忆最近操作路径
                CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);

                try
                {
                    ExportGoodsItems(saveFileDialog.FileName);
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
        /// The parameter is expected to be the grid's selected rows as IList&lt;object&gt;.
        /// Anything else leaves the selection unchanged, and rows of other types are skipped.
        /// </summary>
        private void SelectedChanged_Executed(object obj)
        {
            if (EnablePlateCreate)
            {
                IList<object> items = obj as IList<object>;
                if (items == null)
                    return;

                SelectedPlate.Clear();

                foreach (object item in items)
                {
                    PlateModel plate = item as PlateModel;
                    if (plate != null)
                        SelectedPlate.Add(plate);
                }
            }
            else
            {
                IList<object> items = obj as IList<object>;
                if (items == null)
                    return;

                SelectedGoods.Clear();

                foreach (object item in items)
                {
                    GoodsSettingModel goods = item as GoodsSettingModel;
                    if (goods != null)
                        SelectedGoods.Add(goods);
                }
            }
        }



        #region 商品
        /// <summary>
        /// Set while CurrentChanged writes into the panel, so the On*Changed handlers do not copy
        /// those same values back into CurrentGoods.
        /// </summary>
        private bool m_currentChanging = false;
        /// <summary>
        /// Loads the current goods' chart and data range into the shared panel and refreshes its
        /// UI. It does nothing before Reset finishes or when no goods is current.
        /// </summary>
        private void CurrentChanged()
        {
            if (CurrentGoods == null || !m_inited)
                return;

            // Raised before the copies, because each copy can fire the change handlers that test
            // this flag.
            m_currentChanging = true;
            DataRangeSettingViewModel.KChartGoodsDataSetting.CopyFrom(CurrentGoods.KChartGoodsDataSetting, true);
            DataRangeSettingViewModel.DataRangeSetting.DataRange.CopyFrom(CurrentGoods.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range);

            // Rebuilds the panel's sample settings from the DataRange that was just copied in, so
            // the UI shows the goods' own values.
            DataRangeSettingViewModel.DataRangeSetting.SampleSettingFromDataRange();

            DataRangeSettingViewModel.GoodsDataRangeSettingViewModel.RefreshUI();

            m_currentChanging = false;
        }


        /// <summary>
        /// When the panel's term changes, only the Term part is copied into the current goods,
        /// which then announces its term change.
        /// </summary>
        private void OnTermChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (CurrentGoods == null || !m_inited || m_currentChanging)
                return;

            CurrentGoods.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
            CurrentGoods.RaisTermChanged();
        }

        /// <summary>
        /// Commits the panel's sample settings into its DataRange first, then copies only the Range
        /// part to the current goods.
        /// </summary>
        private void OnRangeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (CurrentGoods == null || !m_inited || m_currentChanging)
                return;
            
            // Without this step the copy below would read a DataRange that lags behind the panel's
            // edits.
            DataRangeSettingViewModel.DataRangeSetting.SampleSettingToDataRange(true);

            CurrentGoods.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
        }

        /// <summary>
        /// Copies the panel's chart settings into the current goods, under the same guards as the
        /// other handlers.
        /// </summary>
        private void OnKChartDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (CurrentGoods == null || !m_inited || m_currentChanging )
                return;


            CurrentGoods.KChartGoodsDataSetting.CopyFrom(DataRangeSettingViewModel.KChartGoodsDataSetting, true);
        }

        /// <summary>
        /// 导入商品
        /// </summary>
        /// <param name="strFilePath"></param>
        private string ImportGoodsItems(string strFilePath)
        {
            // An empty return value means success. Any other value is a message for the user. A
            // path that does not end in ".csv" is rejected before the file is opened.
            string strFault = string.Empty;
            //导出前格式检查，数据简单加上了","做为一行数据的分割符
            if (strFilePath.EndsWith(".csv"))
            {
                try
                {
                    FileStream fileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                    StreamReader streamReader = new StreamReader(fileStream, Encoding.Default);
                    // For an empty file ReadLine returns null and StartsWith throws. The catch
                    // below turns that into the generic import failure message.
                    string csvHead = streamReader.ReadLine();
                    var tacticService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                    // The header must match the one ExportGoodsItems writes. Lines after it are
                    // parsed as code, name, exchange and category.
                    if (csvHead.StartsWith("商品,名称,交易所,分类"))
                    {
                        string strGoods = string.Empty;
                        string strCodeName = string.Empty;
                        torsafen.NativeCategory nativeCategory = torsafen.NativeCategory.CategoryFutures;
                        torsafen.NativeExchange nativeExchange = torsafen.NativeExchange.UnknownExchange;
                        string strCodeDescError = string.Empty; 
                        while (!streamReader.EndOfStream)
                        {
                            string[] strReadLine = streamReader.ReadLine().Split(',');
                            // Lines with fewer than four fields or an empty code are skipped. The
                            // name column is read but never used, because the name is looked up
                            // again below.
                            if (strReadLine.Length >= 4)
                            {
                                strGoods = strReadLine[0];
                                if (!string.IsNullOrEmpty(strGoods))
                                {
                                    //将string型的交易所转为枚举型
                                    if (!Enum.TryParse<torsafen.NativeExchange>(strReadLine[2], out nativeExchange))
                                        continue;
                                    //将string型的分类转为枚举型
                                    if (!Enum.TryParse<torsafen.NativeCategory>(strReadLine[3], out nativeCategory))
                                        continue;

                                    // The exchange and category text must parse as the enum names
                                    // that the export writes with ToString. A row that fails
                                    // either parse is skipped.
                                    GoodsKey goodsKey = new GoodsKey(nativeCategory, nativeExchange, strGoods);

                                    // The same validation as the interactive add paths: only codes
                                    // with no error text are added.
                                    strCodeName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsKey, ref strCodeDescError);
                                    if (string.IsNullOrEmpty(strCodeDescError))
                                    {
                                        AddGoodsToList(goodsKey, strCodeName);
                                    }
                                }
                            }   
                        }                   
                    }
                    else
                    {
                        strFault = ".csv文件内容不符合规范，导入失败!";
                    }
                    streamReader.Close();
                    fileStream.Close();
                }
                catch
                {
                    strFault = "导入过程中遇到问题，导入失败!";
                }
            }
            else
            {
                strFault = "暂不支持.csv格式以外的文件，导入失败!";
            }
            return strFault;
        }


        /// <summary>
        /// 导出合约
        /// </summary>
        /// <param name="strFilePath"></param>
        private void ExportGoodsItems(string strFilePath)
        {
            FileCommon.FileIsExits(strFilePath);
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // An existing file is truncated and a new one is created, so the export always
                // replaces the whole file.
                FileMode fileMode = File.Exists(strFilePath) ? FileMode.Truncate : FileMode.Create;
                FileStream fileStream = new FileStream(strFilePath, fileMode, FileAccess.Write, FileShare.Read);
                fileStream.SetLength(0);
                StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.Default);

                //添加表头
                stringBuilder.Remove(0, stringBuilder.Length);
                stringBuilder.Append("商品");
                stringBuilder.Append(",");
                stringBuilder.Append("名称");
                stringBuilder.Append(",");
                stringBuilder.Append("交易所");
                stringBuilder.Append(",");
                stringBuilder.Append("分类");
                streamWriter.Write(stringBuilder);
                streamWriter.Write("\n");

                // One line per goods in list order, in the same four-column layout the import
                // expects, each ended by "\n".
                foreach (GoodsSettingModel goodsSet in GoodsItems)
                {
                    stringBuilder.Remove(0, stringBuilder.Length);
                    stringBuilder.Append(goodsSet.GoodsCode);
                    stringBuilder.Append(",");
                    stringBuilder.Append(goodsSet.GoodsName);
                    stringBuilder.Append(",");
                    // The exchange and category enums are written by name so that Enum.TryParse on
                    // import can read them back.
                    stringBuilder.Append(goodsSet.DataRangeSetting.DataRange.GoodsKey.Exchange.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(goodsSet.DataRangeSetting.DataRange.GoodsKey.Category.ToString());
                    streamWriter.Write(stringBuilder);
                    streamWriter.Write("\n");
                }
                streamWriter.Close();
                fileStream.Close();
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region 板块

        /// <summary>
        /// 导入板块
        /// </summary>
        /// <param name="strFilePath"></param>
        private string ImportPlateItems(string strFilePath)
        {
            // Like ImportGoodsItems, this returns an empty string on success and a message
            // otherwise.
            string strFault = string.Empty;
            if (strFilePath.EndsWith(".xml"))
            {
                try
                {
                    // The file is read as the PlateSerializer wrapper that ExportPlateItems
                    // writes, and each stored QuotesType becomes a new PlateModel.
                    PlateSerializer plate = Serializer.XmlDeserializerFromFile<PlateSerializer>(strFilePath);
                    foreach (QuotesType item in plate.QuotesTypes)
                    {
                        PlateItems.Add(new PlateModel(item));
                    }
                }
                catch
                {
                    strFault = "导入过程中遇到问题，导入失败!";
                }
            }
            else
            {
                strFault = "暂不支持.xml格式以外的文件，导入失败!";
            }
            return strFault;
        }
      
        /// <summary>
        /// 导出板块
        /// </summary>
        /// <param name="strFilePath"></param>
        private void ExportPlateItems(string strFilePath)
        {
            FileStream fileStream = null;
            try
            {
                // A new file is created, or an existing one is overwritten from the start.
                if (!File.Exists(strFilePath))
                {
                    fileStream = new FileStream(strFilePath, FileMode.Create, FileAccess.Write, FileShare.Read);
                }
                else
                {
                    //文件覆盖
                    fileStream = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                    fileStream.SetLength(0);
                }
                // Plates are written as UTF-8 XML, while the goods CSV uses the system default
                // encoding.
                StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8);
           
                //转化为板块序列化类型（之前导出的文件，版本不同，不能导入）
                PlateSerializer plateSerializer = new PlateSerializer();
                // Only each plate's QuotesType is stored. Goods lists built by GetPlates are not
                // exported.
                foreach (PlateModel item in PlateItems)
                {
                    plateSerializer.QuotesTypes.Add(item.Orignal);
                }

                // The whole wrapper is serialised to one string before it is written to the
                // stream.
                string strPlate = Serializer.XmlSerializer<PlateSerializer>(plateSerializer);
                streamWriter.Write(strPlate);
                streamWriter.Close();
                fileStream.Close();

            }
            catch
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Opens the shared insert-goods search for goods and user goods, and results come back
        /// through insertGoodsService_Inserted.
        /// </summary>
        private void AddGoods()
        {
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods | ESearchType.UserGoods, insertGoodsService_Inserted, true, true, true);
        }

        /// <summary>
        /// Adds every returned item under its own name, then recomputes AllSelect and picks a
        /// current item. An empty or null result changes nothing.
        /// </summary>
        void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                foreach (GoodsItem goodsItem in e.InsertGoodsItems)
                {
                    AddGoodsToList(goodsItem.CodeID, goodsItem.Name);
                }
                //初始化
                Checked_Executed();

                ResetCurrentOnAppended();
            }
        }

        /// <summary>
        /// Public entry for callers that already have keys. Each key's Desc is used as the display
        /// name, and no name lookup or validation is done.
        /// </summary>
        public void AddGoods(List<GoodsKey> goods)
        {
            foreach (GoodsKey item in goods)
            {
                AddGoodsToList(item, item.Desc);
            }
            //初始化
            Checked_Executed();

            ResetCurrentOnAppended();
        }

        /// <summary>
        /// 获取界面可见项的列表
        /// </summary>
        public Func<List<GoodsSettingModel>> GetVisibleItemsFunc { get; set; }

        /// <summary>
        /// Setting this from the UI pushes the value onto every visible goods item.
        /// SetAllSelectState changes it without that push.
        /// </summary>
        public bool AllSelect
        {
            get { return this.GetProperty<bool>(() => AllSelect); }
            set
            {
                SetProperty<bool>(() => AllSelect, value);
                // Skipped while isSetting is true, so recomputing the header state never rewrites
                // the items.
                SetItemsSelectState(value);
            }
        }

        public DelegateCommand UnCheckedCommand { get; set; }
        public DelegateCommand CheckedCommand { get; set; }

        public void InitCheckCommands()
        {
            CheckedCommand = new DelegateCommand(Checked_Executed);
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
        }

        /// <summary>
        /// Recomputes the header check box from the items. For example, with three visible items of
        /// which one is unchecked, FindIndex finds it and AllSelect becomes false. With no items it
        /// returns and AllSelect keeps its old value.
        /// </summary>
        private void Checked_Executed()
        {
            if (isSetting)
                return;

            // When the view supplies GetVisibleItemsFunc, only the visible (for example, filtered)
            // rows count. Otherwise all of GoodsItems counts.
            var list = this.GetVisibleItemsFunc == null ? this.GoodsItems.ToList() : GetVisibleItemsFunc();
            if (list.Count < 1)
                return;
            bool allSelect = true;
            if (list.FindIndex(c => !c.IsSelected) >= 0)
            {
                allSelect = false;
            }
            // The result goes through SetAllSelectState so the items themselves are not touched.
            SetAllSelectState(allSelect);
        }

        /// <summary>
        /// Unchecking any item clears the header state, unless a bulk update is already running.
        /// </summary>
        private void UnChecked_Executed()
        {
            if (isSetting)
                return;
            SetAllSelectState(false);
        }

        /// <summary>
        /// Shared re-entrancy guard for the check commands, the AllSelect setter and
        /// SetItemsSelectState, while either side updates the other.
        /// </summary>
        private bool isSetting = false;
        /// <summary>
        /// Sets AllSelect with the guard raised. The setter's push to the items is skipped, and the
        /// item-change commands that may fire also return early.
        /// </summary>
        private void SetAllSelectState(bool isSelect)
        {
            isSetting = true;
            AllSelect = isSelect;
            isSetting = false;
        }

        /// <summary>
        /// Pushes the header state onto the same visible-or-all item list that Checked_Executed
        /// reads.
        /// </summary>
        private void SetItemsSelectState(bool isSelect)
        {
            // Does nothing when called from SetAllSelectState, which only updates the header.
            if (isSetting)
                return;

            var list = this.GetVisibleItemsFunc == null ? this.GoodsItems.ToList() : GetVisibleItemsFunc();
            isSetting = true;
            foreach (GoodsSettingModel item in list)
            {
                // Only items whose state differs are written, and the guard keeps their change
                // notifications from recomputing AllSelect partway through.
                if (item.IsSelected != isSelect)
                    item.IsSelected = isSelect;
            }
            isSetting = false;
        }

        #endregion
    }
}
