using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;

namespace ZenleTec.Modules.Rpt.Views.DataCenter
{
    /// <summary>
    /// 清空基础数据：勾选键名后确认，由基础数据服务清理。
    /// </summary>
    public class BasicDataCleanViewModel : ViewModelBase
    {
        private readonly IBasicDataCenterService m_service;

        public BasicDataCleanViewModel()
        {
            m_service = ServiceLocator.Current.GetInstance<IBasicDataCenterService>();
            KeyItems = new BindingList<CBasicDataSettingKey>(m_service.AllKeys);
            SelectedKey = new List<CBasicDataSettingKey>();
            YesCommand = new DelegateCommand(Yes_Execute);
            CancelCommand = new DelegateCommand(() => DocumentResult = EDocumentResult.Cancel);
        }

        public BindingList<CBasicDataSettingKey> KeyItems { get; private set; }

        public List<CBasicDataSettingKey> SelectedKey { get; private set; }

        public Func<List<CBasicDataSettingKey>> GetVisibleKeyItemsFunc { get; set; }

        public DelegateCommand YesCommand { get; private set; }

        public DelegateCommand CancelCommand { get; private set; }

        public EDocumentResult DocumentResult { get; private set; }

        private void Yes_Execute()
        {
            if (SelectedKey.Count < 1)
            {
                MessageBox.Show("请至少勾选一个要清理的基础数据键名!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show($"确定要清理选中的{SelectedKey.Count}个基础数据键名吗？", "清理确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            m_service.CleanDatas(new List<CBasicDataSettingKey>(SelectedKey), new List<CBasicDataSettingCode>());
            DocumentResult = EDocumentResult.OK;
        }
    }
}
