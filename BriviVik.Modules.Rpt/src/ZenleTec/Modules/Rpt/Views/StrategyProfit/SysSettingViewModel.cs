/*
 * Loads a report's system settings on a background task into a bindable list of name-and-setting
 * rows, for a view to show and select from. SetData clears the list first, then drops results from
 * loads overtaken by a newer call.
 */
using DevExpress.Mvvm;
using System.ComponentModel;
using torsafen;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    public class SysSettingViewModel: BindableBase
    {
        public async Task<bool> SetData(CNativePerformReport performReport)
        {
            // Passing the report already held returns false without reloading; a null report after
            // a non-null one clears the list, loads nothing and returns true.
            if (performReport == PerformReport) {
                return false;
            }
            PerformReport = performReport;

            //重置
            SysSettingList.Clear();
            // The number taken here is checked against m_times.Times after the await; if another
            // call changed it meanwhile, this call returns false and leaves the list to the newer
            // load.
            int times = m_times.AddTimes();
            var listSysSetting = await Task.Run( () => performReport?.getSysSetting() );
            if (times != m_times.Times) {
                return false;
            }
            SetData(listSysSetting);
            return times == m_times.Times;
        }

        private CNativePerformReport PerformReport { get; set; }

        private StrategyProfitPageSetTimes m_times = new StrategyProfitPageSetTimes();

        public BindingList<RptUnitSysSetting> SysSettingList { get; private set; } = new BindingList<RptUnitSysSetting>();

        private void SetData(List<NativeSysSetting> listSysSetting)
        {
            if (listSysSetting != null)
            {
                using (var lock_list = SysSettingList.BatchUpdate(true))
                {
                    foreach (NativeSysSetting sysSetting in listSysSetting)
                    {
                        SysSettingList.Add(
                            new RptUnitSysSetting()
                            {
                                Name = sysSetting.strName,
                                SysSetting=sysSetting
                            }
                        );
                    }
                }
            }
        }

        /// <summary>
        /// 当前选中项
        /// </summary>
        public RptUnitSysSetting CurrentSysSetting { get; set; }
    }

    /// <summary>
    /// One row of SysSettingList, pairing the display name copied from strName with its native
    /// setting.
    /// </summary>
    public class RptUnitSysSetting
    {
        public string Name { get; set; }

        public NativeSysSetting SysSetting { get; set; }
    }
}
