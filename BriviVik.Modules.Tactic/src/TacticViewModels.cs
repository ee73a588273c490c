using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Tactic;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 函数引用/调用关系树的一个节点.
    /// </summary>
    public class TacticInvokeDataItem
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public CFuncModel FuncModel { get; set; }
        public bool IsExpanded { get; set; }
        public BindingList<TacticInvokeDataItem> SubDatas { get; } = new BindingList<TacticInvokeDataItem>();
    }

    /// <summary>
    /// 函数引用或调用关系树. 双击节点打开对应函数或公式.
    /// </summary>
    [Export(typeof(FuncInvokeTreeViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuncInvokeTreeViewModel
    {
        public FuncInvokeTreeViewModel()
        {
            OpenCommand = new DelegateCommand<object>(Open_Executed);
        }

        public InvokeRootNode InvokeRecords { get; } = new InvokeRootNode();
        public DelegateCommand<object> OpenCommand { get; private set; }

        /// <summary>
        /// nType 0 为引用关系, 其他为调用关系; func 为空时清空树.
        /// </summary>
        public void Init(int nType, CFuncModel func, List<CFuncModel> invokes)
        {
            InvokeRecords.Clear();
            if (func == null)
            {
                return;
            }
            var root = new TacticInvokeDataItem { Name = func.Code, Code = func.Code, FuncModel = func, IsExpanded = true };
            foreach (var item in invokes ?? new List<CFuncModel>())
            {
                root.SubDatas.Add(new TacticInvokeDataItem { Name = item.Code, Code = item.Code, FuncModel = item });
            }
            InvokeRecords.Add(root);
        }

        private void Open_Executed(object obj)
        {
            var funcModel = (obj as TacticInvokeDataItem)?.FuncModel;
            if (funcModel == null || !ServiceLocator.Current.GetInstance<TacticViewModel>().CheckTacticPwd(funcModel))
            {
                return;
            }
            ServiceLocator.Current.GetInstance<IDocumentService>().CreateTacticDocument(funcModel);
        }
    }

    /// <summary>
    /// 属性面板: 当前函数或公式的属性.
    /// </summary>
    [Export(typeof(FuncPropertyViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuncPropertyViewModel : ViewModelBase
    {
        public CBasicPropertyInfo PropertyInfo
        {
            get { return GetProperty(() => PropertyInfo); }
            private set { SetProperty(() => PropertyInfo, value); }
        }

        public void Init(CFuncModel func)
        {
            if (func == null)
            {
                PropertyInfo = null;
                return;
            }
            var info = new CBasicPropertyInfo();
            info.SetOrignal(func);
            PropertyInfo = info;
        }
    }

    /// <summary>
    /// 导出公式: 待导出列表与导出到文件.
    /// </summary>
    public class TacticExportViewModel
    {
        private readonly IExportTacticService m_service;

        public TacticExportViewModel(IExportTacticService service)
        {
            m_service = service;
        }

        public object Title { get { return "导出公式"; } }

        public void InitAddedTactics(List<CFuncModel> funcs)
        {
            m_service.AddedTactics = new ObservableCollection<CFuncModel>(funcs);
            m_service.RefreshExportModel();
        }

        [DisplayName("隐藏源码")]
        public bool HideCode { get; set; }

        public string Export(string path)
        {
            return m_service.ExportTactics(path, HideCode);
        }
    }

    /// <summary>
    /// 导入公式文件: 导入后记下导入的用户函数与公式, 以便编译.
    /// </summary>
    public class TacticImportViewModel
    {
        private readonly ITacticManagerService m_service;

        public TacticImportViewModel(ITacticManagerService service)
        {
            m_service = service;
        }

        public object Title { get { return "导入公式"; } }
        public bool bResultOK { get; private set; }
        [DisplayName("导入源码")]
        public bool IsContentType { get; set; } = true;
        [DisplayName("导入后全部编译")]
        public bool EnableCompileAll { get; set; } = true;
        public List<CFuncModel> lsImportFuncs { get; } = new List<CFuncModel>();
        public List<CFuncModel> lsImportFormulas { get; } = new List<CFuncModel>();

        public void ClearLastImorts()
        {
            bResultOK = false;
            lsImportFuncs.Clear();
            lsImportFormulas.Clear();
        }

        public string Import(string file)
        {
            // 先读出文件中的函数与公式, 再导入读出的这些.
            var funcs = new List<CNativeStrategy>();
            var formulas = new List<CNativeStrategy>();
            var relations = new Dictionary<string, List<string>>();
            string err = m_service.ReadTacticsFile(file, funcs, formulas, relations);
            if (string.IsNullOrEmpty(err))
            {
                err = m_service.ImportTactics(file, funcs, formulas, relations);
            }
            if (!string.IsNullOrEmpty(err))
            {
                return err;
            }
            m_service.RefreshAllTactics(false);
            lsImportFuncs.AddRange(funcs.Select(c => m_service.GetLocalStrategy(c.GetKey())).Where(c => c != null));
            lsImportFormulas.AddRange(formulas.Select(c => m_service.GetLocalStrategy(c.GetKey())).Where(c => c != null));
            bResultOK = true;
            return string.Empty;
        }
    }

    /// <summary>
    /// 公式密码: 校验 (bOnlyCheck), 或加锁 (True) / 解锁 (False).
    /// </summary>
    public class EncrySettingViewModel
    {
        private readonly ITacticManagerService m_service;
        private CFuncModel m_tactic;
        private bool m_bOnlyCheck;
        private ETacticEncry m_encry;

        public EncrySettingViewModel(ITacticManagerService service)
        {
            m_service = service;
        }

        public object Title { get { return m_bOnlyCheck ? "输入密码" : "设置密码"; } }
        public string Pwd { get; set; }
        public bool IsResultOK { get; private set; }

        public void Init(CFuncModel tactic, bool bOnlyCheck, ETacticEncry encry)
        {
            m_tactic = tactic;
            m_bOnlyCheck = bOnlyCheck;
            m_encry = encry;
        }

        public string Do()
        {
            var key = m_tactic.NativeStrategyKey;
            string err = m_bOnlyCheck || m_tactic.IsEncry
                ? TacticService.Instance.CheckPassWord(key, Pwd)
                : string.Empty;
            if (string.IsNullOrEmpty(err) && !m_bOnlyCheck)
            {
                err = TacticService.Instance.SetStrategyEncryptionSatus(key, m_encry == ETacticEncry.True, Pwd);
                if (string.IsNullOrEmpty(err))
                {
                    m_tactic.EncryType = m_encry;
                }
            }
            IsResultOK = string.IsNullOrEmpty(err);
            return err;
        }
    }
}
