/*
 * Holds the rows and error messages shown by the position monitor check-point settings view, plus
 * a multiplier that defaults to 1.0 and a LessOne flag that defaults to true.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.Trade;
using torsafen;
using ZenleTec.Modules.Interfaces.Trade;

namespace ZenleTec.Modules.Trade.Views
{
    [Export(typeof(PositionMonitorCheckPointSetttingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PositionMonitorCheckPointSetttingViewModel : LanroVik.TBViewModel
    {
        public PositionMonitorCheckPointSetttingViewModel()
        {
            CheckPointSettingInfos = new ObservableCollection<PositionMonitorCheckPointSetttingInfo>();
            ErrMsgs = new ObservableCollection<string>();
            Mul = 1.0;
            LessOne = true;
        }

        /// <summary>
        /// Refills both collections in place, so bound views see the change. Each native info is
        /// wrapped in a PositionMonitorCheckPointSetttingInfo. infos must not be null, while a null
        /// msgs just leaves ErrMsgs empty.
        /// </summary>
        public void ResetInfos(List<NativeCheckPointSettingInfo> infos, List<string> msgs)
        {
            CheckPointSettingInfos.Clear();

            foreach (var info in infos)
            {
                CheckPointSettingInfos.Add(new PositionMonitorCheckPointSetttingInfo(info));
            }

            ErrMsgs.Clear();
            if (msgs != null)
            {
                foreach (var msg in msgs)
                {
                    ErrMsgs.Add(msg);
                }
            }
        }

        /// <summary>
        /// Stored through GetProperty/SetProperty so each change raises a property-changed
        /// notification for the view.
        /// </summary>
        public bool LessOne
        {
            get { return GetProperty(() => LessOne); }
            set { SetProperty(() => LessOne, value); }
        }

        public double Mul
        {
            get { return GetProperty(()=>Mul); }
            set { SetProperty(()=>Mul, value); }
        }

        public ObservableCollection<PositionMonitorCheckPointSetttingInfo> CheckPointSettingInfos
        {
            get;
            set;
        }

        public ObservableCollection<string> ErrMsgs
        {
            get;
            set;
        }
    }
}
