/*
 * Holds four on/off flags as bindable properties. Each flag is kept in BindableBase's storage
 * through GetProperty and SetProperty, so views bound to a flag are notified when its value
 * changes.
 */
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.Tactic
{
    public class TacticEnableSetting : BindableBase
    {
        public bool EnableParam
        {
            get { return GetProperty(()=>EnableParam); }
            set { SetProperty(()=>EnableParam,value); }
        }

        public bool EnableLines
        {
            get { return GetProperty(()=>EnableLines); }
            set { SetProperty(()=>EnableLines,value); }
        }

        public bool EnableSymbles
        {
            get { return GetProperty(()=>EnableSymbles); }
            set { SetProperty(()=>EnableSymbles,value); }
        }

        public bool EnableDeal
        {
            get { return GetProperty(()=>EnableDeal); }
            set { SetProperty(()=>EnableDeal,value); }
        }
    }
}
