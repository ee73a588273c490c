
/*
 * Shows a list of K-line records in a document window and exports them to a CSV file. The caller
 * fills Records and GoodsDesc, then calls Init so the time and price format strings match the
 * chart period and decimal count. Save_Executed reuses those same strings when it writes rows, so
 * the file matches the grid. The window is hosted through IDocumentContent, and the close command
 * goes through DocumentOwner, so a host must assign the owner before closing.
 */
using DevExpress.Mvvm;

using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Text;
using System.Windows.Forms;
using System.IO;
using LanroVik;
using ZenleTec.Services.Model.GoodsProperty;
using static BriviVik.Modules.KChart.Views.CKLineGraph;

namespace BriviVik.Modules.KChart.Views {
    /// <summary>
    /// 数据窗口
    /// </summary>
    [Export(typeof(DataWinViewModel))]//不要共享这个ViewMode导出
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DataWinViewModel : TBViewModel, IDocumentContent {
        /// <summary>
        /// 导出的数据
        /// </summary>
        public BindingList<UIKLine> Records { get; set; } = new BindingList<UIKLine>();
        /// <summary>
        /// 依赖注入
        /// </summary>
        [ImportingConstructor]
        public DataWinViewModel() {
            Records = new BindingList<UIKLine>();

            SaveCommand = new DelegateCommand(Save_Executed);
            CloseCommand = new DelegateCommand(Close_Executed);
            FixedTitle = "数据窗口";
            // GoodsDesc starts empty, so the title and the default file name still form when no
            // goods text has been set.
            GoodsDesc = string.Empty;
        }
        /// <summary>
        /// 固定标题
        /// </summary>
        public string FixedTitle { get; private set; }
        /// <summary>
        /// 商品描述
        /// </summary>
        public string GoodsDesc { get; set; }
        /// <summary>
        /// 数据窗口初始化
        /// </summary>
        /// <param name="decDigit">小数位</param>
        /// <param name="term">周期</param>
        public void Init(int decDigit, ETerm term) {
            // The millisecond pattern is the starting value and stays for Tick data, which the
            // switch does not overwrite. Seconds drops the milliseconds, and every other period,
            // minutes and hours included, shows only hours and minutes.
            TimeFormatString = "yyyy/MM/dd HH:mm:ss.fff";
            switch (term) {
                case ETerm.Tick:
                    IsTick = true; break;
                case ETerm.Seconds:
                    TimeFormatString = "yyyy/MM/dd HH:mm:ss"; break;
                case ETerm.Minitus:         
                case ETerm.Hour:
                    TimeFormatString = "yyyy/MM/dd HH:mm";break;
                default:
                    TimeFormatString = "yyyy/MM/dd HH:mm"; break;             

            }
            // The decimal count becomes a fixed-point specifier; for example, decDigit 2 gives
            // "F2", so a price of 3.14159 shows as 3.14.
            PriceFormatString = string.Format("F{0}", decDigit);
            VolFormatString = "N0";
            // These are plain auto-properties with no change notification, so bindings pick up the
            // new formats only through these explicit raises.
            RaisePropertyChanged(() => TimeFormatString);
            RaisePropertyChanged(() => PriceFormatString);
        }
        /// <summary>
        /// 是否Tick(逐笔成交)
        /// </summary>
        public bool IsTick { get; set; }
        /// <summary>
        /// 时间格式化字符串
        /// </summary>
        public string TimeFormatString { get; set; }
        /// <summary>
        /// 价格格式化字符串
        /// </summary>
        public string PriceFormatString { get; set; }
        /// <summary>
        /// 成交量格式化字符串
        /// </summary>
        public string VolFormatString { get; set; }
        /// <summary>
        /// 导出命令
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 执行导出文件
        /// </summary>
        private void Save_Executed() {
            // The dialog proposes a CSV name built from GoodsDesc and opens in the last used
            // workspace directory.
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.DefaultExt = "*.csv";
            fileDialog.Filter = "csv file|*.csv";
            fileDialog.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath;
            fileDialog.Title = "数据窗口——导出文件";
            fileDialog.FileName = GoodsDesc + "数据窗口导出文件";
            // If the dialog is cancelled, nothing is written and the remembered directory stays as
            // it was.
            if (fileDialog.ShowDialog() == DialogResult.OK) {
                // The chosen file's folder is stored back, so the next export dialog opens there.
                CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(fileDialog.FileName);
                var filename = fileDialog.FileName;
                var firstLine = "时间,开盘价,最高价,最低价,收盘价,成交量,持仓量";

                // The time pattern is built into the row so file times match the grid's time
                // column. Price fields use PriceFormatString, so they keep the decimal count
                // given to Init.
                var strrow = "{0:" + TimeFormatString + "},{1:" + PriceFormatString + "},{2:" + PriceFormatString + "},{3:" + PriceFormatString + "},{4:" + PriceFormatString + "},{5},{6}";
                // Passing false overwrites any existing file instead of appending to it, and the
                // using block flushes and closes the file even if a write throws.
                using (StreamWriter sw = new StreamWriter(filename, false, Encoding.UTF8)) {
                    sw.WriteLine(firstLine);
                    // Rows follow the order of Records; an empty list still produces a file with
                    // only the header line.
                    foreach (var kLine in Records) {
                        // Volume and open interest go through the row's plain placeholders, so
                        // they are written with their default string formatting.
                        sw.WriteLine(strrow, kLine.Time, kLine.Open, kLine.High, kLine.Low, kLine.Close, kLine.Vol, kLine.Openint);
                    }
                }
            }
        }
        /// <summary>
        /// 执行关闭
        /// </summary>
        private void Close_Executed() {
            // Closes this window through the owner that hosts it; DocumentOwner stays null until a
            // host assigns it.
            DocumentOwner.Close(this, true);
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
                // The title joins the fixed title and GoodsDesc with a colon. It is computed on
                // every read, so it shows GoodsDesc as it stands at that moment.
                return string.Format("{0}:{1}", FixedTitle, GoodsDesc);
            }
        }
       

    }
}
