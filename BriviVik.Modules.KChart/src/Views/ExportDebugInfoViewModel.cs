
/*
 * Collects the options for exporting chart debug data: an output folder and four switches for
 * K-line data, K-line properties, plot data and a commentary file. The constructor proposes a new
 * timestamped folder under the current user's workspace configuration path and turns every switch
 * on. The browse command lets the user replace that folder. State lives in the base class's
 * property store through GetProperty and SetProperty, so a bound view sees each change.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using CyvaNix.Common;
using System.Windows.Forms;
using System.IO;
using LanroVik;

namespace BriviVik.Modules.KChart.Views {
    /// <summary>
    /// 导出调试数据
    /// </summary>
    [Export(typeof(ExportDebugInfoViewModel))]//不要共享这个ViewMode导出
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ExportDebugInfoViewModel : TBViewModel, IDocumentContent {

        /// <summary>
        /// 依赖注入
        /// </summary>
        [ImportingConstructor]
        public ExportDebugInfoViewModel() {
            BrowsePathCommand = new DelegateCommand(BrowsePath_Executed);
            FixedTitle = "导出调试数据";
            // The folder name adds the current local time in the yyyy-MM-dd(HHmmss) pattern after
            // the KLineData prefix, so instances created in different seconds propose different
            // folders.
            OutPath = Path.Combine(CUserEnv.CurrentUserWorkSpaceConfigPath, "KLineData" + DateTime.Now.ToString("yyyy-MM-dd(HHmmss)"));
            // All four parts start selected and stay chosen until the user clears some of them.
            IsKLIneDataChecked = true;
            IsCommentaryChecked = true;
            IsSymbleChecked = true;
            IsPlotChecked = true;
        }
        /// <summary>
        /// 固定标题
        /// </summary>
        public string FixedTitle { get; private set; }
        /// <summary>
        /// 输出路径
        /// </summary>
        public string OutPath {
            get {
                // The value is read from the base class's store under the property named in the
                // expression; SetProperty on the same key stores a new value and notifies
                // bindings.
                return GetProperty(() => OutPath);
            }
            set {
                SetProperty(() => OutPath, value);
            }
        }
        /// <summary>
        /// 是否导出k线数据
        /// </summary>
        public bool IsKLIneDataChecked {
            get {
                return GetProperty(() => IsKLIneDataChecked);
            }
            set {
                SetProperty(() => IsKLIneDataChecked, value);
            }
        } 
        /// <summary>
        /// 是否导出k线相关属性
        /// </summary>
        public bool IsSymbleChecked {
            get {
                return GetProperty(() => IsSymbleChecked);
            }
            set {
                SetProperty(() => IsSymbleChecked, value);
            }
        }
        /// <summary>
        /// 是否导出线图数据
        /// </summary>
        public bool IsPlotChecked {
            get {
                return GetProperty(() => IsPlotChecked);
            }
            set {
                SetProperty(() => IsPlotChecked, value);
            }
        }
        /// <summary>
        /// 是否导出说明文件
        /// </summary>
        public bool IsCommentaryChecked {
            get {
                return GetProperty(() => IsCommentaryChecked);
            }
            set {
                SetProperty(() => IsCommentaryChecked, value);
            }
        }
        /// <summary>
        /// 浏览路径命令
        /// </summary>
        public DelegateCommand BrowsePathCommand { get; set; }
        /// <summary>
        /// 执行浏览路径
        /// </summary>
        private void BrowsePath_Executed() {
            // The using block disposes the dialog once the choice has been made.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
                // Browsing starts at the desktop rather than at the current OutPath.
                dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // Only a confirmed choice replaces OutPath; cancelling keeps the proposed folder.
                if(dialog.ShowDialog()== DialogResult.OK) {
                    OutPath = dialog.SelectedPath;
                }
            }
        }
        /// <summary>
        /// IDocumentContent接口实现
        /// </summary>
        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// IDocumentContent接口实现
        /// </summary>
        /// <param name="e"></param>
        public void OnClose(CancelEventArgs e) { }
        /// <summary>
        /// IDocumentContent接口实现
        /// </summary>
        public void OnDestroy() { }
        /// <summary>
        /// 标题
        /// </summary>
        public object Title {
            get {
                // The title is the fixed text alone; unlike the data window's title, it carries no
                // goods description.
                return FixedTitle;
            }
        }

    }
}
