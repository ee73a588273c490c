using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Unlike the other dialogs this one has no MEF export, so callers create it directly and must
    /// call Init before GetPathObject or StrFileFilter are used.
    /// </summary>
    public class ImportRenameViewModel : DocumentModuleViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ImportRenameViewModel()
        {
            // Created up front so callers can add units without a null check.
            DtUnits = new Dictionary<string, object>();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="getObjFun">获取对象方法</param>
        /// <param name="filter">查找文件过滤</param>
        public void Init(Func<string, object> getObjFun, string filter)
        {
            // Init only stores the delegate and filter; it does not clear DtUnits or the edited
            // name, so a reused instance keeps those.
            GetPathObject = getObjFun;
            StrFileFilter = filter;
        }

        /// <summary>
        /// 导出用: 给定要导出的单元(按文件名), 文件名模式与文件过滤; GetPathObject 取 FilterReadCode.
        /// </summary>
        public void Init(Dictionary<string, object> units, string pattern, string filter)
        {
            DtUnits = units;
            StrFiles = pattern;
            StrFileFilter = filter;
            GetPathObject = FilterReadCode;
        }

        #region 公共数据

        /// <summary>
        /// 是否允许改动名称
        /// </summary>
        public bool EnableFix
        {
            get { return GetProperty(() => EnableFix); }
            set { SetProperty(() => EnableFix, value); }
        }

        /// <summary>
        /// 改动名称
        /// </summary>
        public string FixStr
        {
            get { return GetProperty(() => FixStr); }
            set { SetProperty(() => FixStr, value); }
        }

        /// <summary>
        /// 输入路径
        /// </summary>
        public string StrFiles
        {
            get { return GetProperty(() => StrFiles); }
            set { SetProperty(() => StrFiles, value); }
        }

        /// <summary>
        /// 交易单位字典
        /// </summary>
        public Dictionary<string, object> DtUnits
        {
            get;
            set;
        }

        /// <summary>
        /// 获取对象方法
        /// </summary>
        public Func<string, object> GetPathObject
        {
            // Takes a path string and returns the loaded object; this class never calls it.
            get;
            set;
        }

        /// <summary>
        /// 查找文件过滤
        /// </summary>
        public string StrFileFilter
        {
            get;
            set;
        }

        /// <summary>
        /// 按文件路径读出对象(导出时用作 GetPathObject)
        /// </summary>
        public Func<string, object> FilterReadCode { get; set; }

        /// <summary>
        /// 由文件名取单元名的方法; 为空时只按 FixStr/FixPosition 改名
        /// </summary>
        public Func<string, string> FilterReadAction { get; set; }

        /// <summary>
        /// 取参数部分时可用的字符
        /// </summary>
        public string FilterRegEx { get; set; } = string.Empty;

        /// <summary>
        /// 改动名称插入文件名的位置
        /// </summary>
        public int FixPosition { get; set; }

        /// <summary>
        /// 参数文字
        /// </summary>
        public string ParamText { get; set; } = string.Empty;

        /// <summary>
        /// 缺省参数文字
        /// </summary>
        public string FilterParam { get; set; } = string.Empty;

        /// <summary>
        /// 导出目录
        /// </summary>
        public string PathStr { get; set; }
        #endregion 公共数据
    }
}
