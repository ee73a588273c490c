/*
 * Wraps one TacticItem together with an optional CTacticsParameterSelect, so a tree row can show
 * and edit one tactic parameter through bindable properties. When TacticsParameterSelect is null,
 * the row has no parameter of its own. In that case bEnableParam and Visib are false, bSelected
 * reads false, and the string properties read empty.
 */
using DevExpress.Mvvm;
using System;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;

namespace BriviVik.Modules.KChart.Views
{
    public class TacticBaseModel : BindableBase
    {
        /// <summary>
        /// Copy constructor: shares the source's DataObject reference and builds a new
        /// CTacticsParameterSelect from the source's one only when the source has one; Expand is
        /// copied.
        /// </summary>
        public TacticBaseModel(TacticBaseModel src)
        {
            this.DataObject = src.DataObject;
            if(src.TacticsParameterSelect!= null)
            {
                this.TacticsParameterSelect = new CTacticsParameterSelect(src.TacticsParameterSelect);
            }
            this.Expand = src.Expand;
        }
        /// <summary>
        /// Rows built from a bare TacticItem have no parameter selection and start expanded.
        /// </summary>
        public TacticBaseModel(TacticItem item)
        {
            this.DataObject = item;
            this.Expand = true;
        }


        public TacticItem DataObject
        {
            get;
            private set;
        }
        public CTacticsParameterSelect TacticsParameterSelect
        {
            get;
            set;
        }
        public bool Expand
        {
            // GetProperty/SetProperty keep the value in BindableBase storage and notify bindings
            // on change.
            get { return GetProperty(() => Expand); }
            set { SetProperty(() => Expand, value); }
        }
        public bool Visib
        {
            get { return bEnableParam; }
        }

        public bool bEnableParam
        {
            get { return this.TacticsParameterSelect != null; }
        }
        public bool bSelected
        {
            get {
                return this.TacticsParameterSelect != null
                && this.TacticsParameterSelect.bSelected;
            }
            // Writes reach the parameter selection only when one exists, but the change
            // notification is raised either way, so bindings re-read the getter (false when there
            // is no selection).
            set {
                if (this.TacticsParameterSelect != null)
                {
                    TacticsParameterSelect.bSelected = value;
                }
                RaisePropertyChanged("bSelected");
            }
        }
        public string strShow
        {
            get { if (this.TacticsParameterSelect != null) { return TacticsParameterSelect.strShow; } return String.Empty; }
        }

        public string strType
        {
            get { if (this.TacticsParameterSelect != null) { return TacticsParameterSelect.strType; } return String.Empty;
            }
        }

        public string strNotes
        {
            get { if (this.TacticsParameterSelect != null) { return TacticsParameterSelect.strNotes; } return String.Empty;
            }
        }

        public string strValue
        {
            // Reads and writes go straight to the underlying parameter's Value, so edits here
            // change the CTacticsParameter held by the selection.
            get { if (this.TacticsParameterSelect != null) { return TacticsParameterSelect.Parameter.Value; }
                return String.Empty;
            }
            set {
                if (this.TacticsParameterSelect != null)
                {
                    TacticsParameterSelect.Parameter.Value = value;
                }
                RaisePropertyChanged("strValue");
            }
        }
    }
}
