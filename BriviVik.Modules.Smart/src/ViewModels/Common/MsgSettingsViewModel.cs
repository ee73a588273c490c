/*
 * Loads notify-message settings from the XML settings file into a bindable list with one row per
 * message type. Each row records whether the type is updated and whether it pops up. Two header
 * check boxes select or clear a whole column. An isSetting flag couples the headers and the rows:
 * while the headers are being recomputed from the rows, their setters do not write back to the
 * rows, and while the rows are being set in bulk, the row check command does not recompute the
 * headers.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using torsafen;
using System.ComponentModel;
using System.Linq;

namespace BriviVik.Modules.Smart.ViewModels.Common {
    public class MsgSettingsViewModel : ViewModelCore {

        private MsgSettingModel model;
        public MsgSettingModel Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }
        public BindingList<MsgTypeSelectItem> MsgTypeSelects { get; set; }

        public MsgSettingsViewModel()
        {
            this.MsgTypeSelects = new BindingList<MsgTypeSelectItem>();
            // Model is always null at this point in construction, so a new model is created before
            // InitMsgSettings copies values into it.
            if (this.Model == null)
            {
                this.Model = new MsgSettingModel();
            }
            this.InitMsgSettings();
            this.InitCheckCommands();
        }

        public void InitMsgSettings()
        {
            MsgSettingModel msgFilterSettingModel = Serializer.XmlDeserializerFromFile<MsgSettingModel>(SystemConfig.MsgSettingsFile);
            // A missing or unreadable file gives null here, and defaults from a fresh model are
            // used instead.
            if (msgFilterSettingModel == null)
            {
                msgFilterSettingModel = new MsgSettingModel();
            }
            // Only these parts are copied into the existing Model instance, so bindings to Model
            // keep the same object.
            this.Model.MsgTip = msgFilterSettingModel.MsgTip;
            this.Model.MsgFilter = msgFilterSettingModel.MsgFilter;
            var msgFilterSetting = msgFilterSettingModel.MsgUpdateTypeSetting;
            msgFilterSetting.CheckInitTypes();
            MsgTypeSelects.Clear();
            var typeValues = ENotifyMsgType.GetValues(typeof(ENotifyMsgType));
            int i = 1;
            // Enum values come back in ascending numeric order, so OrderId numbers the rows 1, 2,
            // 3… in that order, with G_MSG_NONE skipped and not counted.
            foreach (ENotifyMsgType type in typeValues)
            {
                if (type == ENotifyMsgType.G_MSG_NONE)
                {
                    continue;
                }
                bool bSelected = msgFilterSetting.HsUpdateTypes.Contains(type);
                bool bPopupSelected = msgFilterSetting.HsPopupTypes.Contains(type);
                MsgTypeSelectItem item = new MsgTypeSelectItem(bSelected,bPopupSelected, type);
                item.OrderId = i++;
                MsgTypeSelects.Add(item);
            }

            // Brings the two header check boxes in line with the rows just loaded.
            SetAllSelectState();
        }

        public bool AllSelect
        {
            get { return GetProperty(() => AllSelect); }
            set
            {
                SetProperty(() => AllSelect, value);
                // Skipped while SetAllSelectState is running, so recomputing the header never
                // overwrites the rows.
                SetItemsSelectState(value);
            }
        }

        public bool MsgAllSelectMsg
        {
            get { return GetProperty(() => MsgAllSelectMsg); }
            set
            {
                SetProperty(() => MsgAllSelectMsg, value);
                SetItemsSelectMsg(value);
            }
        }

        private void SetItemsSelectMsg(bool isSelect)
        {
            if (isSetting)
            {
                return;
            }
            var sels = MsgTypeSelects.ToList();
            // Set only after the early-return check, so a bulk set started from the header is not
            // blocked by itself.
            isSetting = true;
            foreach (MsgTypeSelectItem it in sels)
            {
                it.PopupSelected = isSelect;
            }
            isSetting = false;
        }

        public bool IsByTime
        {
            get
            {
                // Derived from the model with no change notification of its own; a binding reads
                // it when the view asks.
                return this.Model.MsgTip.SaveType == MsgSaveType.ByTime;
            }
        }

        public bool IsByType
        {
            get
            {
                return !IsByTime;
            }
        }

        public DelegateCommand CheckedCommand { get; set; }
        public void InitCheckCommands()
        {
            CheckedCommand = new DelegateCommand(Checked_Executed);
        }

        private bool isSetting = false;

        private void Checked_Executed()
        {
            if (isSetting)
            {
                //解决AllSelect赋值时导致的问题
                return;
            }
            // Recomputes the headers after the user toggles a single row.
            SetAllSelectState();
        }

        private void SetAllSelectState()
        {
            isSetting = true;
            var sels = MsgTypeSelects.ToList();
            // An empty list gives false, because All over no items would otherwise return true.
            AllSelect = sels.Count > 0 && sels.All(it => it.Selected);
            MsgAllSelectMsg = sels.Count > 0 && sels.All(it => it.PopupSelected);
            isSetting = false;
        }
        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
            {
                return;
            }
            var sels = MsgTypeSelects.ToList();
            isSetting = true;
            foreach (MsgTypeSelectItem it in sels)
            {
                it.Selected = isSelect;
            }
            isSetting = false;
        }
    }

    public class MsgTypeSelectItem : BindableBase
    {
        public MsgTypeSelectItem(bool bSelected,bool bPopupSelected, ENotifyMsgType type)
        {
            this.Selected = bSelected;
            this.PopupSelected = bPopupSelected;
            this.MsgType = type;
            this.MsgTypeDesc=CNativeEnumConvert.ConvertToDescription(type);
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
        public ENotifyMsgType MsgType { get; set; }
        public string MsgTypeDesc { get; set; }
        /// <summary>
        /// Holds the sequential int row number assigned in InitMsgSettings.
        /// </summary>
        public object OrderId { get; set; }
    }
}
