using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;

namespace ZenleTec.Modules.Rpt.DC
{
    /// <summary>
    /// 基础数据查询结果：按设置模型中选中的键名和标的请求数据，结果按键名顺序填入 strParameterN 列。
    /// </summary>
    public class BasicDataQueryResultViewModel : ViewModelBase
    {
        private readonly IBasicDataCenterService m_service;

        public BasicDataQueryResultViewModel()
        {
            m_service = ServiceLocator.Current.GetInstance<IBasicDataCenterService>();
            BasicDatas = new BindingList<CBasicStrategyTreeData>();
            // 列名为键名说明，列字段为 CBasicStrategyData 的 strParameterN
            ValueColumns = m_service.DataSettingModel.KeyItems.Take(CBasicStrategyData.MaxValueCount)
                .Select((key, i) => new KeyValuePair<string, string>(key.Desc, "strParameter" + i)).ToList();
            ExpandAllTradeUnitCommand = new DelegateCommand(() => IsExpand = !IsExpand);
        }

        public BindingList<CBasicStrategyTreeData> BasicDatas { get; private set; }

        public List<KeyValuePair<string, string>> ValueColumns { get; private set; }

        public Action<List<CBasicStrategyTreeData>> UIRefreshAction { get; set; }

        public Action<int, int> UIRefreshProgress { get; set; }

        public DelegateCommand ExpandAllTradeUnitCommand { get; private set; }

        public bool IsExpand { get; set; }

        public bool Closed { get; set; }

        public bool ProcessBarVisible
        {
            get { return GetProperty(() => ProcessBarVisible); }
            set { SetProperty(() => ProcessBarVisible, value); }
        }

        public int Progress
        {
            get { return GetProperty(() => Progress); }
            set { SetProperty(() => Progress, value); }
        }

        public string QueueDesc
        {
            get { return GetProperty(() => QueueDesc); }
            set { SetProperty(() => QueueDesc, value); }
        }

        /// <summary>
        /// 发出查询，返回错误信息（空为成功）；结果和进度经 UIRefreshAction/UIRefreshProgress 送回界面。
        /// </summary>
        public string Query()
        {
            ProcessBarVisible = true;
            return m_service.ReqFundamentalValues((datas, keys) => UIRefreshAction?.Invoke(datas), (percent, queuePos) => UIRefreshProgress?.Invoke(percent, queuePos));
        }

        public void CloseReqID()
        {
            m_service.CancelReq(m_service.DataSettingModel.ReqID);
        }

        /// <summary>
        /// 弹出表格型数据（一维或二维）的明细。
        /// </summary>
        public void ShowPopData(CBasicStrategyPopData popData, int index)
        {
            var native = popData.Data.NativeData;
            var rows = native.value2D ?? native.value1D?.Select(c => new List<string> { c }).ToList() ?? new List<List<string>>();
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
            int colCount = rows.Count > 0 ? rows.Max(c => c.Count) : 0;
            for (int i = 0; i < colCount; i++)
            {
                grid.Columns.Add("c" + i, (i + 1).ToString());
            }
            foreach (var row in rows)
            {
                grid.Rows.Add(row.Cast<object>().ToArray());
            }
            using (var form = new Form { Text = $"{popData.strName} {popData.strKeyDesc} {popData.DataTimeDesc}", Width = 500, Height = 360, StartPosition = FormStartPosition.CenterParent })
            {
                form.Controls.Add(grid);
                form.ShowDialog();
            }
        }
    }
}
