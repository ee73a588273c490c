// Stand-in for the DevExpress printing link and its HTML export (DevExpress.XtraPrinting /
// DevExpress.XtraPrintingLinks), written from the strategy report's grid export (029 ExportExtensions.cs),
// no vendor code. CreateDocument takes the rows of the component's DataSource; ExportToHtml writes them as
// one HTML table (one header row of the row type's property names, then one row per item). DifferentFiles
// names the single page file "<path>0.html", the other modes write "<path>" itself.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    public enum HtmlExportMode { SingleFile, SingleFilePageByPage, DifferentFiles }

    public class HtmlExportOptions
    {
        public int PageBorderWidth { get; set; } = 1;
        public HtmlExportMode ExportMode { get; set; }
    }

    public class PrintingSystem : IDisposable
    {
        internal string html = "<table></table>";

        public void ExportToHtml(string filePath, HtmlExportOptions options)
        {
            string path = options != null && options.ExportMode == HtmlExportMode.DifferentFiles ? filePath + "0.html" : filePath;
            File.WriteAllText(path, "<html><body>" + html + "</body></html>", Encoding.UTF8);
        }

        public void Dispose() { }
    }
}

namespace DevExpress.XtraPrintingLinks
{
    using DevExpress.XtraPrinting;

    public class PrintableComponentLink : IDisposable
    {
        public PrintableComponentLink(PrintingSystem printingSystem) { PrintingSystem = printingSystem; }

        public PrintingSystem PrintingSystem { get; private set; }
        public IComponent Component { get; set; }
        public PaperKind PaperKind { get; set; }
        public Size CustomPaperSize { get; set; }
        public Margins Margins { get; set; }
        public Margins MinMargins { get; set; }

        public void CreateDocument()
        {
            object dataSource = Component == null ? null : TypeDescriptor.GetProperties(Component)["DataSource"]?.GetValue(Component);
            IList rows = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
            var sb = new StringBuilder("<table border=\"1\">");
            if (rows != null)
            {
                PropertyDescriptorCollection columns = ListBindingHelper.GetListItemProperties(rows);
                sb.Append("<tr>");
                foreach (PropertyDescriptor column in columns)
                    sb.Append("<th>").Append(WebUtility.HtmlEncode(column.DisplayName)).Append("</th>");
                sb.Append("</tr>");
                foreach (object row in rows)
                {
                    sb.Append("<tr>");
                    foreach (PropertyDescriptor column in columns)
                        sb.Append("<td>").Append(WebUtility.HtmlEncode(Convert.ToString(column.GetValue(row)))).Append("</td>");
                    sb.Append("</tr>");
                }
            }
            PrintingSystem.html = sb.Append("</table>").ToString();
        }

        public void Dispose() { PrintingSystem?.Dispose(); }
    }
}

namespace DevExpress.XtraBars
{
    // The bar manager also serves as the menu manager of the grids and trees it sits beside
    // (029 OptimizeResultView.Designer.cs `MenuManager = this.barManager`).
    public partial class BarManager : DevExpress.Utils.Menu.IDXMenuManager
    {
    }
}
