/*
 * Lets the user pick the goods for an appended sub-index through one of several modal pickers, and
 * stores the chosen goods keys in AppendSubModel. The constructor builds the model and, when the
 * goods setting service resolves, seeds the model's data-range setting with the service default.
 * It then passes that setting to the term-setting view model and creates the commands. Each add
 * path replaces its target only when the picker hands back a non-empty selection. The insert-goods
 * search, contract tree and custom-quote paths overwrite DesignGoods. The plate path writes
 * DesignPlate and DesignPlateGoods instead.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// NonShared makes the container build a fresh instance, with its own AppendSubModel, for every
    /// import.
    /// </summary>
    [Export(typeof(ScreenGoodsAppendSubViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsAppendSubViewModel : TBViewModel
    {
        /// <summary>
        /// 追加子指数数据模型
        /// </summary>
        public ScreenGoodsAppendSubModel AppendSubModel { get; private set; }
        /// <summary>
        /// 品种数据区间设置视图模型
        /// </summary>
        public GoodsTermSettingViewModel GoodsTermSettingViewModel { get; set; }

        /// <summary>
        /// MEF calls this constructor and supplies the term-setting view model from the container.
        /// </summary>
        [ImportingConstructor]
        public ScreenGoodsAppendSubViewModel(GoodsTermSettingViewModel goodsTermSettingViewModel)
        {
            this.GoodsTermSettingViewModel = goodsTermSettingViewModel;
            AppendSubModel = new ScreenGoodsAppendSubModel();
            IGoodsSettingService goodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            // The default range is only assigned when the service is non-null. Otherwise
            // DataRangeSetting keeps whatever the new ScreenGoodsAppendSubModel started with.
            if (goodsSettingService != null)
            {
                AppendSubModel.DataRangeSettingModel = (goodsSettingService.GetDataRangeSettingFromDefault());
            }            
            // Runs after the default is assigned, so the term view model is initialised with the
            // service default rather than the model's initial value.
            GoodsTermSettingViewModel.Init(AppendSubModel.DataRangeSettingModel);
            InitCommands();
        }

        /// <summary>
        /// 本地品种设置文档窗口控制器
        /// </summary>
        protected virtual IDocumentManagerService DocumentDialogDocumentManagerService
        {
            // Resolved by the "wdDocumentDialog" key on every access. The property is virtual, so
            // a derived class can supply a different manager.
            get { return this.GetService<IDocumentManagerService>("wdDocumentDialog"); }
        }
        /// <summary>
        /// 添加命令
        /// </summary>
        public DelegateCommand AddCommand { get; set; }
        /// <summary>
        /// 商品树添加方式命令
        /// </summary>
        public DelegateCommand<object> AddByTreeCommand { get; set; }
        /// <summary>
        /// 自定义行情添加方式命令
        /// </summary>
        public DelegateCommand<object> AddByCustomQuoteCommand { get; set; }
        /// <summary>
        /// 主板行情添加方式命令
        /// </summary>
        public DelegateCommand<object> AddByQuotePlateCommand { get; set; }

        private void InitCommands()
        {
            // Every command is built once here, so bindings made after construction always see the
            // same instances.
            AddCommand = new DelegateCommand(Add_Executed);
            AddByCustomQuoteCommand = new DelegateCommand<object>(AddByCustomQuote_Executed);
            AddByTreeCommand = new DelegateCommand<object>(AddByTree_Executed);
            AddByQuotePlateCommand = new DelegateCommand<object>(AddByQuotePlate_Executed);
        }

        /// <summary>
        /// 添加
        /// </summary>
        private void Add_Executed()
        {
            AddGoods();
        }

        /// <summary>
        /// 通过自定义行情添加
        /// </summary>
        /// <param name="obj"></param>
        private void AddByCustomQuote_Executed(object obj)
        {
            CustomQuotes customView = new CustomQuotes(false);
            // The window size is scaled by the screen factors. At a scale of 1.5 it becomes 1200
            // by 652, because 435 times 1.5 is 652.5 and the int cast truncates it.
            FormOptions formOptions = new FormOptions("自定义行情设置")
            {
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                FormSize = new Size((int)(800 * Win32Helper.ScaleX), (int)(435 * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(obj)
            };
            // The dialog result is not read. The selection is taken from SelectedCodeIDs after the
            // modal call returns, and a null or empty list leaves DesignGoods as it was.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(customView, formOptions);
            if (customView.SelectedCodeIDs != null && customView.SelectedCodeIDs.Count > 0)
            {
                // Replaces the whole DesignGoods list rather than appending to it.
                AppendSubModel.DesignGoods = customView.SelectedCodeIDs.Select(c => new GoodsKey(c)).ToList();
            }
        }

        /// <summary>
        /// 通过商品树添加
        /// </summary>
        /// <param name="obj"></param>
        private void AddByTree_Executed(object obj)
        {
            ContractTree view = new ContractTree(false);
            // PressEscKeyToClose is false, so Esc does not dismiss the tree picker.
            FormOptions formOptions = new FormOptions("商品选择")
            {
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                PressEscKeyToClose = false,
                FormSize = new Size((int)(480 * Win32Helper.ScaleX), (int)(500 * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(obj)
            };
            DialogResult modalResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, formOptions);
            // Requires both an OK result and at least one checked code. A cancel or an empty check
            // list keeps the earlier DesignGoods.
            if (modalResult == DialogResult.OK && view.CheckedCodeIDList != null && view.CheckedCodeIDList.Count > 0)
            {
                AppendSubModel.DesignGoods = view.CheckedCodeIDList.Select(c => new GoodsKey(c)).ToList();
            }
        }

        /// <summary>
        /// 通过板块添加
        /// </summary>
        /// <param name="obj"></param>
        private void AddByQuotePlate_Executed(object obj)
        {
            QuotesTypesView view = new QuotesTypesView(false, false, null, null, null, false, true, false);
            // This size is the view's own Size, not scaled like the other two dialogs.
            FormOptions formOptions = new FormOptions("板块") { ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, FormSize = view.Size };
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            DialogResult modalResult = moduleService.DialogUserControl(view, formOptions);
            // The plate title is stored even if the plate yields no codes. In that case
            // DesignPlateGoods ends up empty after the Clear.
            if (modalResult == DialogResult.OK && view.SelectedQuotesType != null)
            {
                AppendSubModel.DesignPlate = view.SelectedQuotesType.Title;
                // Cleared first so the new plate's goods replace the old ones instead of being
                // merged with them.
                AppendSubModel.DesignPlateGoods.Clear();
                foreach (var row in view.SelectedCodeIDs)
                {
                    AppendSubModel.DesignPlateGoods.Add(new GoodsKey(row));
                }
            }
        }

        private void AddGoods()
        {
            // Opens the goods search and registers insertGoodsService_Inserted as the callback
            // that receives the chosen items.
            ClientHelper.ShowInsertGoodsTactic(ZenleTec.Modules.Entities.Insert.ESearchType.Goods, this.insertGoodsService_Inserted, true, true, true);
        }

        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // A null or empty insert list is ignored. Otherwise DesignGoods is replaced with one
            // GoodsKey per item's CodeID.
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                AppendSubModel.DesignGoods = e.InsertGoodsItems.Select(c => new GoodsKey(c.CodeID)).ToList();
            }
        }
    }
}
