/*
 * Backs a confirmation grid whose rows and error messages live in the shared service, and keeps a
 * select-all check box in step with each row's IsSelect flag. Setting AllSelect pushes the new
 * value onto every visible row. A row check or uncheck works the other way: it recomputes
 * AllSelect from the rows under the isSetting guard, so the recomputed value is not pushed back
 * onto them. Commit only flags ResultOK on the service, and the view supplies the delegates that
 * report visible rows and repaint the header box.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Trade.OneKeyAllCoverSubItems;

namespace ZenleTec.Modules.Trade.Views
{
    [Export(typeof(OrderRecordConfirmViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OrderRecordConfirmViewModel : LanroVik.TBViewModel,IDocumentContent
    {
        IOrderRecordConfirmService m_service;
        /// <summary>
        /// True only while SetAllSelectState writes AllSelect, so the setter skips copying the
        /// value onto the rows.
        /// </summary>
        bool isSetting = false;
        [ImportingConstructor]
        public OrderRecordConfirmViewModel(IOrderRecordConfirmService service)
        {
            if (service == null)
            {
                throw new System.ArgumentNullException("service is null");
            }
            this.Title = "委托确认-可修改信息";
            m_service = service;

            CommitCommand = new DelegateCommand(Commit_Executed);
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
            CheckedCommand = new DelegateCommand(Checked_Executed);
            CloseViewCommand = new DelegateCommand(CloseView_Executed);
        }

        public ObservableCollection<OneKeyCoverConfirmData> OrderDatas
        {
            get { return m_service.OrderDatas; }
        }

        public ObservableCollection<string> ErrMsgs
        {
            get
            {
                return m_service.ErrMsgs;
            }
        }

        public Action RefreshSelectAllAction { get; set; }
        /// <summary>
        /// Supplied by the view; when it is null, all of OrderDatas is treated as visible.
        /// </summary>
        public Func<List<OneKeyCoverConfirmData>> GetVisibleItemsFunc { get; set; }
        bool allSelect = true;
        public bool AllSelect
        {
            get
            {
                return allSelect;
            }
            set
            {
                allSelect = value;
                RaisePropertyChanged(() => AllSelect);
                SetOrderDatasSelectState(value);
            }
        }

        public DelegateCommand CommitCommand { get; set; }
        public DelegateCommand UnCheckedCommand { get; set; }
        public DelegateCommand CheckedCommand { get; set; }
        public DelegateCommand CloseViewCommand { get; set; }

        void Commit_Executed()
        {
            m_service.ResultOK = true;
        }

        void UnChecked_Executed()
        {
            // One unchecked row means not every row is selected, so the header box is cleared
            // without touching the rows.
            SetAllSelectState(false);
        }
        void CloseView_Executed()
        {

        }

        void Checked_Executed()
        {
            // The header becomes checked only when at least one row is visible and none is
            // unselected. With three visible rows and one unchecked, AllSelect turns false and the
            // rows keep their states; with no visible rows it is false as well.
            List<OneKeyCoverConfirmData> lsVisibleItems = GetVisibleItemsFunc == null ? OrderDatas.ToList() : GetVisibleItemsFunc();
            bool bAllSelect = true;
            if (lsVisibleItems.Count >= 1)
            {
                if (lsVisibleItems.FirstOrDefault(c => !c.IsSelect) != null)
                {
                    bAllSelect = false;
                }
            }
            else
            {
                bAllSelect = false;
            }
            SetAllSelectState(bAllSelect);
        }

        void SetAllSelectState(bool isSelect)
        {
            isSetting = true;
            this.AllSelect = isSelect;
            if (RefreshSelectAllAction != null)
            {
                RefreshSelectAllAction();
            }

            // Reset afterwards so a later user toggle of AllSelect reaches the rows again.
            isSetting = false;
        }
        void SetOrderDatasSelectState(bool isSelect)
        {
            if (isSetting)
                return;

            foreach (var data in GetVisibleItemsFunc == null ? OrderDatas.ToList() : GetVisibleItemsFunc())
            {
                data.IsSelect = isSelect;
            }
        }

        #region IDocumentContent
        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        public void OnClose(CancelEventArgs e)
        {

        }

        public void OnDestroy()
        {

        }

        public object Title
        {
            get;
            private set;
        }
        #endregion
    }
}
