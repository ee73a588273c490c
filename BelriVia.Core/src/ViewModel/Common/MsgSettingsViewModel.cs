/*
 * Backs a message settings view: saved settings are read from an XML file and one row is built per
 * notification type except G_MSG_NONE, each flagging whether the type is in the saved update set
 * and popup set. Two select-all properties stay in sync with the rows. The isSetting flag breaks
 * the loop between them: setting a select-all value pushes it to every row, while a row change
 * reported through CheckedCommand only recomputes the select-all values and never writes back to
 * rows.
 */
namespace BelriVia.Core.ViewModel.Common
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using DevExpress.Mvvm;
    using BriviVik.Common;
    using BriviVik.Modules.Common.ViewModels;
    using BriviVik.Modules.Model;
    using torsafen;

    public class MsgSettingsViewModel : ViewModelCore
    {
        private MsgSettingModel model;
        public MsgSettingModel Model
        {
            get
            {
                return this.model;
            }

            set
            {
                this.model = value;
            }
        }

        public BindingList<MsgTypeSelectItem> MsgTypeSelects { get; set; }

        /// <summary>
        /// The row list must exist before InitMsgSettings fills it; the command is created
        /// afterwards.
        /// </summary>
        public MsgSettingsViewModel()
        {
            this.MsgTypeSelects = new BindingList<MsgTypeSelectItem>();
            if (this.Model == null)
            {
                this.Model = new MsgSettingModel();
            }
            this.InitMsgSettings();
            this.InitCheckCommands();
        }

        public void InitMsgSettings()
        {
            // A missing or unreadable file falls back to default settings.
            var ms = Serializer.XmlDeserializerFromFile<MsgSettingModel>(SystemConfig.MsgSettingsFile) ?? new MsgSettingModel();
            // Only MsgTip and MsgFilter are copied into Model; type selections live in the rows.
            this.Model.MsgTip = ms.MsgTip;
            this.Model.MsgFilter = ms.MsgFilter;
            // Called on the loaded settings before their update and popup sets are read.
            ms.MsgUpdateTypeSetting.CheckInitTypes();
            this.MsgTypeSelects.Clear();
            var list = Enum.GetValues(typeof(ENotifyMsgType));
            // OrderId numbers rows from 1 in enum order, skipping G_MSG_NONE.
            int orderId = 1;
            foreach (var item in list)
            {
                ENotifyMsgType type = (ENotifyMsgType)item;
                if (type == ENotifyMsgType.G_MSG_NONE)
                    continue;

                bool sel = ms.MsgUpdateTypeSetting.HsUpdateTypes.Contains(type);
                bool bpopsel = ms.MsgUpdateTypeSetting.HsPopupTypes.Contains(type);
                MsgTypeSelectItem msgSelect = new MsgTypeSelectItem(sel, bpopsel, type);
                msgSelect.OrderId = orderId++;
                this.MsgTypeSelects.Add(msgSelect);
            }
            this.SetAllSelectState();
        }

        private bool isSetting;
        public bool AllSelect
        {
            // The setter pushes the new value to every row unless a recomputation is in progress.
            get { return GetProperty(() => AllSelect); }
            set 
            { 
                SetProperty(() => AllSelect, value);
                this.SetItemsSelectState(value);
            }
        }

        public bool MsgAllSelectMsg
        {
            get { return GetProperty(() => MsgAllSelectMsg); }
            set
            {
                SetProperty(() => MsgAllSelectMsg, value);
                this.SetItemsSelectMsg(value);
            }
        }

        /// <summary>
        /// Sets every row's popup flag, with isSetting raised so row changes do not recompute the
        /// totals mid-loop.
        /// </summary>
        private void SetItemsSelectMsg(bool isSelect)
        {
            if (isSetting)
                return;

            var list = this.MsgTypeSelects.ToList();
            isSetting = true;
            foreach (var item in list)
            {
                item.PopupSelected = isSelect;
            }
            isSetting = false;
        }

        /// <summary>
        /// 是否按时间方式
        /// </summary>
        public bool IsByTime
        {
            // Computed on every read and raises no change notification.
            get { return this.Model.MsgTip.SaveType == MsgSaveType.ByTime; }
        }

        /// <summary>
        /// 是否按类型方式
        /// </summary>
        public bool IsByType
        {
            get { return !this.IsByTime; }
        }

        public DelegateCommand CheckedCommand
        {
            get;
            set;
        }

        public void InitCheckCommands()
        {
            this.CheckedCommand = new DelegateCommand(this.Checked_Executed);
        }

        private void Checked_Executed()
        {
            // Ignored during bulk updates so rows changed by a select-all toggle do not trigger a
            // recomputation.
            if (this.isSetting)
                return;

            this.SetAllSelectState();
        }

        private void SetAllSelectState()
        {
            // Raising isSetting makes the select-all setters skip pushing to rows. An empty list
            // gives false for both; with three rows and two selected, AllSelect becomes false and
            // the rows stay untouched.
            this.isSetting = true;
            var list = this.MsgTypeSelects.ToList();
            this.AllSelect = list.Count > 0 && list.All(it => it.Selected);
            this.MsgAllSelectMsg = list.Count > 0 && list.All(it => it.PopupSelected);
            this.isSetting = false;
        }

        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
                return;

            var list = this.MsgTypeSelects.ToList();
            isSetting = true;
            foreach (var item in list)
            {
                item.Selected = isSelect;
            }
            isSetting = false;
        }
    }

    /// <summary>
    /// One row per message type: Selected and PopupSelected raise change notifications, while
    /// MsgType and its description are fixed at construction.
    /// </summary>
    public class MsgTypeSelectItem : BindableBase
    {
        public MsgTypeSelectItem(bool bSelected, bool bPopupSelected, ENotifyMsgType type)
        {
            this.Selected = bSelected;
            this.PopupSelected = bPopupSelected;
            this.MsgType = type;
            this.MsgTypeDesc = CNativeEnumConvert.ConvertToDescription(type);
        }

        public bool Selected
        {
            get { return GetProperty(() => Selected); }
            set { SetProperty(() => Selected, value); }
        }

        public bool PopupSelected
        {
            get { return GetProperty(() => PopupSelected); }
            set { SetProperty(() => PopupSelected, value); }
        }

        public ENotifyMsgType MsgType
        {
            get;
            set;
        }

        public string MsgTypeDesc
        {
            get;
            set;
        }

        public object OrderId
        {
            get;
            set;
        }
    }
}
