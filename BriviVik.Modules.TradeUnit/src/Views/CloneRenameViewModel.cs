using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Backs a clone-and-rename dialog, where FixStr holds the new name text. The settings command
    /// opens the goods insert picker through ClientHelper. When the picker reports inserted items,
    /// the first one becomes MainGoods and its Goods code is copied into StrMainGoods for display.
    /// EnableChangeMainGoods is a bindable flag set from outside.
    /// </summary>
    [Export(typeof(CloneRenameViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CloneRenameViewModel : DocumentModuleViewModel
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        [ImportingConstructor]
        public CloneRenameViewModel()
        {
            // Built in the constructor so the command exists before the view binds to it.
            SettingGoodsCommand = new DelegateCommand(SettingGoods_Executed);
        }

        #region 公共数据

        public string FixStr
        {
            get { return GetProperty(() => FixStr); }
            set { SetProperty(() => FixStr, value); }
        }

        /// <summary>
        /// 修改后的主力合约品种代码
        /// </summary>
        public string StrMainGoods
        {
            get { return GetProperty(() => StrMainGoods); }
            set { SetProperty(() => StrMainGoods, value); }
        }

        /// <summary>
        /// 允许改变主力合约的品种（新开窗口允许情况下）
        /// </summary>
        public bool EnableChangeMainGoods
        {
            get { return GetProperty(() => EnableChangeMainGoods); }
            set { SetProperty(() => EnableChangeMainGoods, value); }
        }

        /// <summary>
        /// 当前窗口的主力合约
        /// </summary>
        public GoodsKey MainGoods
        {
            // The private setter means MainGoods changes only when the insert callback supplies
            // items; until then it keeps its default value.
            get;
            private set;
        }

        #endregion 公共数据

        #region 命令(Command)

        public DelegateCommand SettingGoodsCommand { get; set; }

        private void SettingGoods_Executed()
        {
            AddGoods();
        }

        #endregion 命令(Command)

        #region 方法

        /// <summary>
        /// Resolved through GetService on every read, so it returns whatever service is registered
        /// for the view at that moment.
        /// </summary>
        protected virtual IDocumentManagerService DocumentManagerService
        {
            get { return GetService<IDocumentManagerService>(); }
        }

        private void AddGoods()
        {
            // Opens the insert dialog for trade goods, with insertGoodsService_Inserted as the
            // callback that receives the chosen items.
            ClientHelper.ShowInsertGoodsTactic(
                ESearchType.TradeGoods,
                insertGoodsService_Inserted, true, true, true);
        }

        /// <summary>
        ///     插入合约
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // A null or empty item list leaves MainGoods and StrMainGoods unchanged. When several
            // items arrive, only the first is used.
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                // MainGoods must be assigned first, because the display string is read from it.
                MainGoods = e.InsertGoodsItems[0].CodeID;
                StrMainGoods = MainGoods.Goods;
            }
        }

        #endregion 方法
    }
}
