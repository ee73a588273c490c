/*
 * Backs one editable goods list in the trade assistant, working on the setting, account list and
 * goods list handed in by Init. Delete and clear change that list and then report the change to
 * the service through ValueChanged_Executed. Adding opens a goods picker and passes the picked
 * keys to the service's DuplicateAddBatch, reporting only when it returns true. Each command ends
 * with RefreshCanExecuteds, which raises change notices for the two Enable properties. Init must
 * run before any command or Enable property is used, since both read GoodItems.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Common;
using BriviVik.Entities;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Trade;
using CyvaNix.Common;

namespace ZenleTec.Modules.Trade.Views
{
    [Export(typeof(TradeAssistantSubOrderViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TradeAssistantSubOrderViewModel : DocumentModuleViewModel
    {
        /// <summary>
        /// Set once in the constructor; AssistantModel, ArgsChanged and DuplicateAddBatch all go
        /// through this service.
        /// </summary>
        private Interfaces.Trade.ITradeAssistantService m_service;

        [ImportingConstructor]
        public TradeAssistantSubOrderViewModel(Interfaces.Trade.ITradeAssistantService service)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service is null");
            }
            m_service = service;
            AddGoodsCommand = new DelegateCommand(AddGoods_Executed);
            DeleteGoodsCommand = new DelegateCommand<object>(DeleteGoods_Executed, DeleteGoods_CanExecuted);
            ClearGoodsCommand = new DelegateCommand(ClearGoods_Executed, ClearGoods_CanExecuted);
            ValueChangedCommand = new DelegateCommand(ValueChanged_Executed);
        }
        /// <summary>
        /// The lists are stored as references, so removals and clears here act on the caller's
        /// BindingList instances.
        /// </summary>
        public void Init(CTradeAssistantSetting setting, BindingList<AccountState> accounts, BindingList<ZenleTec.Services.Model.GoodsProperty.GoodsKey> goodItems)
        {
            OrderSetting = setting;
            AccountStates = accounts;
            GoodItems = goodItems;
        }
        public bool Loaded { get; set; }
        public TradeAssistantModel AssistantModel { get { return m_service.AssistantModel; } }
        public CTradeAssistantSetting OrderSetting { get; private set; }
        public BindingList<ZenleTec.Services.Model.GoodsProperty.GoodsKey> GoodItems { get; private set; }
        public BindingList<AccountState> AccountStates { get; private set; }
        /// <summary>
        /// Written from outside; its only reader here is EnableDeleteGoods.
        /// </summary>
        public int SelectGoodsCount { get; set; }
        public DelegateCommand AddGoodsCommand { get; set; }
        public DelegateCommand<object> DeleteGoodsCommand { get; set; }
        public DelegateCommand ClearGoodsCommand { get; set; }
        public DelegateCommand ValueChangedCommand { get; set; }
        private void AddGoods_Executed()
        {
            AddGoods();
        }
        private void DeleteGoods_Executed(object obj)
        {
            // A null result or an empty one, meaning nothing selected or an unsupported selection
            // type, makes the delete do nothing.
            var goodsList = GetSelectListFromItemsObject(obj);
            if (goodsList == null || goodsList.Count < 1)
            {
                return;
            }
            foreach (var goods in goodsList)
            {
                GoodItems.Remove(goods);
            }
            // The service is told about the change before the enable states are refreshed.
            ValueChanged_Executed();

            RefreshCanExecuteds();
        }
        private bool DeleteGoods_CanExecuted(object obj)
        {
            return EnableDeleteGoods;
        }
        public bool EnableDeleteGoods //private bool DeleteGoods_CanExecuted(object obj) 所用
        {
            get
            {
                // Example: with 3 goods and 0 selected this is false; with 3 goods and 2 selected
                // it is true.
                return GoodItems.Count > 0 && SelectGoodsCount > 0;
            }
        }
        private void ClearGoods_Executed()
        {
            if (GoodItems.Count < 1)
            {
                return;
            }
            GoodItems.Clear();
            ValueChanged_Executed();

            RefreshCanExecuteds();
        }
        private bool ClearGoods_CanExecuted()
        {
            return EnableClearGoods;
        }
        public bool EnableClearGoods //private bool ClearGoods_CanExecuted() 所用
        {
            get
            {
                return GoodItems.Count > 0;
            }
        }
        private void ValueChanged_Executed()
        {
            m_service.ArgsChanged();
        }
        public void RefreshCanExecuteds()
        {
            RaisePropertyChanged("EnableDeleteGoods");
            RaisePropertyChanged("EnableClearGoods");
        }

        private System.Collections.Generic.List<ZenleTec.Services.Model.GoodsProperty.GoodsKey> GetSelectListFromItemsObject(object obj)
        {
            // IList<T> is invariant, so an object[] or List<object> passes this check, but a
            // List<GoodsKey> does not and yields null.
            if(!(obj is System.Collections.Generic.IList<object>))
            {
                return null;
            }
            System.Collections.Generic.IList<object> tempSelectList = (System.Collections.Generic.IList<object>)obj;
            if (tempSelectList == null || tempSelectList.Count <= 0)
            {
                return null;
            }
            System.Collections.Generic.List<ZenleTec.Services.Model.GoodsProperty.GoodsKey> tempList = new System.Collections.Generic.List<ZenleTec.Services.Model.GoodsProperty.GoodsKey>();
            foreach (var item in tempSelectList)
            {
                // The as cast turns any item that is not a GoodsKey into a null entry; it is kept,
                // not skipped.
                tempList.Add(item as ZenleTec.Services.Model.GoodsProperty.GoodsKey);
            }
            return tempList;
        }

        //add goods
        private void AddGoods()
        {          
            ClientHelper.ShowInsertGoodsTactic(Entities.Insert.ESearchType.Goods, (sender, e) => insertGoodsService_Inserted(sender, e), true, true, false);
        }

        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // A null or empty pick returns before RefreshCanExecuteds runs.
            if (e.InsertGoodsItems == null || e.InsertGoodsItems.Count < 1)
            {
                return;
            }
            System.Collections.Generic.List<ZenleTec.Services.Model.GoodsProperty.GoodsKey> can_add_goods_list = new System.Collections.Generic.List<ZenleTec.Services.Model.GoodsProperty.GoodsKey>();
            foreach (var item in e.InsertGoodsItems)
            {
                // Only the CodeID key of each inserted item is passed on.
                can_add_goods_list.Add(item.CodeID);
            }
            // The service decides which keys join GoodItems; ArgsChanged fires only when it
            // returns true, while the enable refresh below always runs.
            if (m_service.DuplicateAddBatch(GoodItems, can_add_goods_list))
            {
                ValueChanged_Executed();
            }

            RefreshCanExecuteds();
        }
    }
}
