/*
 * Holds the status texts and the settings-visibility flag of a tactic editing view as
 * change-notifying properties, plus separate group-selection state for functions and formulas. The
 * ResetInfo overloads fill the texts, one from a row and column, the other from a CFuncModel.
 */
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.Tactic
{
    public class CTacticStatusInfo : BindableBase
    {
        public CTacticStatusInfo()
        {
            FuncGroupSelect = new CTacticGroupSelect();
            FormualGroupSelect = new CTacticGroupSelect();
        }
        /// <summary>
        /// Plain properties: replacing these objects raises no change notification.
        /// </summary>
        public CTacticGroupSelect FuncGroupSelect { get; set; }
        public CTacticGroupSelect FormualGroupSelect { get; set; }

        public string RowColNumStatusInfo
        {
            get { return GetProperty(() => RowColNumStatusInfo); }
            set { SetProperty(() => RowColNumStatusInfo, value); }
        }

        public string CompileStatusInfo
        {
            get { return GetProperty(() => CompileStatusInfo); }
            set { SetProperty(() => CompileStatusInfo, value); }
        }

        public string SaveStatusInfo
        {
            get { return GetProperty(() => SaveStatusInfo); }
            set { SetProperty(() => SaveStatusInfo, value); }
        }

        public string OutPutString
        {
            get { return GetProperty(() => OutPutString); }
            set { SetProperty(() => OutPutString, value); }
        }

        public bool TacticSettingVisible
        {
            get { return GetProperty(() => TacticSettingVisible); }
            set { SetProperty(() => TacticSettingVisible, value); }
        }

        public void ResetInfo(int nRow,int nCol)
        {
            // Both must be positive, e.g. 3 and 5 give "行3,列5"; zero or a negative value clears
            // the text.
            if (nRow > 0 && nCol > 0)
            {
                RowColNumStatusInfo = string.Format("行{0},列{1}", nRow, nCol);
            }
            else
            {
                RowColNumStatusInfo = string.Empty;
            }
        }

        public void ResetInfo(CFuncModel tactic)
        {
            // Null clears every text except OutPutString and hides the settings.
            if (tactic == null)
            {
                RowColNumStatusInfo = string.Empty;
                CompileStatusInfo = string.Empty;
                SaveStatusInfo = string.Empty;
                TacticSettingVisible = false;
                return;
            }

            // Settings show only for compiled formulas; a non-null model leaves
            // RowColNumStatusInfo as it was.
            TacticSettingVisible = tactic.TacticsCategory == ETacticsCategory.Formular && tactic.IsCompile;
            CompileStatusInfo = tactic.IsCompile ? "已编译" : "未编译";
            SaveStatusInfo = tactic.IsModified ? "未保存" : "已保存";
        }
    }
}
