using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Holds the inputs for an export dialog. Init stores a name base model, a file extension and a
    /// file-dialog filter as plain properties. EnableFix, FixStr and PathStr are bindable values
    /// the view edits. Unlike the other dialog view models here, it carries no MEF export
    /// attributes.
    /// </summary>
    public class ExportRenameViewModel : DocumentModuleViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExportRenameViewModel()
        {

        }



        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="filter">查找文件过滤</param>
        public void Init(UnitNameBaseModel nameBaseModel,string ext, string filter)
        {
            // Init assigns without any checks, and these three properties raise no change
            // notification.
            NameBaseModel = nameBaseModel;
            StrExt = ext;
            StrFileFilter = filter;
        }

        /// <summary>
        /// 名称基础样式
        /// </summary>
        public UnitNameBaseModel NameBaseModel
        {
            get;
            set;
        }

        /// <summary>
        /// 扩展名
        /// </summary>
        public string StrExt
        {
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

        #region 公共数据

        /// <summary>
        /// 是否允许改动名称
        /// </summary>
        public bool EnableFix
        {
            // Init does not set EnableFix, so it reads false until the caller assigns it.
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
        /// 导出路径
        /// </summary>
        public string PathStr
        {
            get { return GetProperty(() => PathStr); }
            set { SetProperty(() => PathStr, value); }
        }
        #endregion
    }
}
