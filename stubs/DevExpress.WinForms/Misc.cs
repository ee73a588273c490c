// Stand-in for DevExpress WinForms (look and feel, skins, splash screens, printing/export options and
// the smaller namespaces the callers name); no vendor code, written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    /// <summary>The skin a control or the whole application uses, by name.</summary>
    public class UserLookAndFeel
    {
        private string skinName = "DevExpress Style";
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public string SkinName { get { return UseDefaultLookAndFeel && this != Default ? Default.SkinName : skinName; } set { skinName = value; OnStyleChanged(); } }
        public string ActiveSkinName { get { return SkinName; } }
        public event EventHandler StyleChanged;
        protected void OnStyleChanged() { StyleChanged?.Invoke(this, EventArgs.Empty); }

        public void SetSkinStyle(string skinName) { Style = LookAndFeelStyle.Skin; UseDefaultLookAndFeel = false; SkinName = skinName; }
        public void SetDefaultStyle() { UseDefaultLookAndFeel = true; OnStyleChanged(); }
        public UserLookAndFeel ActiveLookAndFeel { get { return UseDefaultLookAndFeel ? Default : this; } }
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }
}

namespace DevExpress.Skins
{
    /// <summary>Keeps the assemblies that carry custom skins.</summary>
    public class SkinManager
    {
        private readonly List<Assembly> assemblies = new List<Assembly>();
        public static SkinManager Default { get; } = new SkinManager();
        public static void EnableFormSkins() { }
        public static void EnableMdiFormSkins() { }
        public IList<Assembly> RegisteredAssemblies { get { return assemblies; } }
        public IList<string> SkinNames { get; } = new List<string>();

        /// <summary>Registers the skins an assembly describes: each public SkinInfo* string[] property gives a name first.</summary>
        public void RegisterAssembly(Assembly assembly)
        {
            if (assemblies.Contains(assembly)) return;
            assemblies.Add(assembly);
            foreach (var t in assembly.GetExportedTypes())
                foreach (var p in t.GetProperties())
                    if (p.Name.StartsWith("SkinInfo") && p.PropertyType == typeof(string[]) && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var info = (string[])p.GetValue(Activator.CreateInstance(t));
                        if (info != null && info.Length > 0 && !SkinNames.Contains(info[0])) SkinNames.Add(info[0]);
                    }
        }
    }
}

namespace DevExpress.Skins.XtraForm
{
    /// <summary>A control or component that carries its own look and feel.</summary>
    public interface ISupportLookAndFeel
    {
        bool IgnoreChildren { get; }
        DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; }
    }

}

namespace DevExpress.XtraWaitForm
{
    /// <summary>A small "please wait" form with a caption and a description.</summary>
    public class ProgressPanel : Panel
    {
        private readonly Label caption = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label description = new Label { Dock = DockStyle.Fill };
        public ProgressPanel() { Controls.Add(description); Controls.Add(caption); Size = new Size(246, 66); }
        public string Caption { get { return caption.Text; } set { caption.Text = value; } }
        public string Description { get { return description.Text; } set { description.Text = value; } }
        public bool ShowCaption { get; set; } = true;
        public bool ShowDescription { get; set; } = true;
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>The default wait form: a caption and a description.</summary>
    public class WaitForm : Form
    {
        protected readonly DevExpress.XtraWaitForm.ProgressPanel progressPanel = new DevExpress.XtraWaitForm.ProgressPanel { Dock = DockStyle.Fill };
        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle; ControlBox = false; ShowInTaskbar = false; StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(250, 70); Controls.Add(progressPanel); progressPanel.Caption = "Please Wait"; progressPanel.Description = "Loading ...";
        }
        public virtual void SetCaption(string caption) { progressPanel.Caption = caption; }
        public virtual void SetDescription(string description) { progressPanel.Description = description; }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }

    public enum SplashFormStartPosition { Default, Manual }

    /// <summary>Shows and closes a wait form over its parent form.</summary>
    public class SplashScreenManager : Component, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        private readonly Form parent;
        private readonly Type formType;
        private Form form;

        public SplashScreenManager() { }
        public SplashScreenManager(Form parentForm, Type waitFormType, bool useFadeIn, bool useFadeOut) { parent = parentForm; formType = waitFormType; }
        public SplashScreenManager(IContainer container) { container?.Add(this); }

        public static SplashScreenManager Default { get; private set; }
        public bool IsSplashFormVisible { get { return form != null && form.Visible; } }
        public Type ActiveSplashFormTypeInfo { get; set; }
        public SplashFormStartPosition SplashFormStartPosition { get; set; }
        public Point SplashFormLocation { get; set; }
        public int ClosingDelay { get; set; }

        public void ShowWaitForm()
        {
            if (IsSplashFormVisible) return;
            form = (Form)Activator.CreateInstance(formType ?? typeof(WaitForm));
            if (parent != null && parent.IsHandleCreated && parent.Visible)
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(parent.Left + (parent.Width - form.Width) / 2, parent.Top + (parent.Height - form.Height) / 2);
                form.Show(parent);
            }
            else { form.StartPosition = FormStartPosition.CenterScreen; form.Show(); }
            Default = this;
            form.Refresh();
        }

        public void CloseWaitForm()
        {
            if (form == null) return;
            form.Close(); form.Dispose(); form = null;
            if (Default == this) Default = null;
        }

        public void SetWaitFormCaption(string caption) { (form as WaitForm)?.SetCaption(caption); }
        public void SetWaitFormDescription(string description) { (form as WaitForm)?.SetDescription(description); }
        public void SendCommand(Enum cmd, object arg) { (form as WaitForm)?.ProcessCommand(cmd, arg); }

        public static void ShowForm(Type formType) { new SplashScreenManager(null, formType, false, false).ShowWaitForm(); }
        public static void CloseForm() { Default?.CloseWaitForm(); }
        public static void CloseForm(bool throwException) { CloseForm(); }

        protected override void Dispose(bool disposing) { if (disposing) CloseWaitForm(); base.Dispose(disposing); }
    }
}

namespace DevExpress.Export
{
    public enum SheetAreaType { None, Header, DataArea, GroupHeader, GroupFooter, TotalFooter }

    /// <summary>Raised for each cell an export writes; a handler may change the value.</summary>
    public class CustomizeCellEventArgs
    {
        public SheetAreaType AreaType { get; set; }
        public string ColumnFieldName { get; set; }
        public object Value { get; set; }
        public bool Handled { get; set; }
        public int RowHandle { get; set; }
        public int DataSourceRowIndex { get; set; }
        public object Row { get; set; }
    }

    /// <summary>The exported column as the export hook sees it.</summary>
    public interface IColumn
    {
        string Header { get; }
    }

    public class CustomizeCellEventArgsExtended : CustomizeCellEventArgs
    {
        public IColumn Column { get; set; }
        public DevExpress.XtraEditors.Repository.RepositoryItem Editor { get; set; }
    }

    public delegate void CustomizeCellEventHandler(CustomizeCellEventArgs e);
}

namespace DevExpress.XtraPrinting
{
    public enum TextExportMode { Value, Text }
    public enum ExportTarget { Xls, Xlsx, Html, Mht, Pdf, Text, Csv, Rtf, Image, Docx }

    public class TextExportOptionsBase
    {
        public string Separator { get; set; } = ",";
        public System.Text.Encoding Encoding { get; set; } = System.Text.Encoding.UTF8;
        public TextExportMode TextExportMode { get; set; }
        public bool QuoteStringsWithSeparators { get; set; } = true;
    }

    public class CsvExportOptions : TextExportOptionsBase
    {
        public CsvExportOptions() { }
        public CsvExportOptions(string separator, System.Text.Encoding encoding) { Separator = separator; Encoding = encoding; }
    }

    /// <summary>CSV export options with a per-cell hook; the exporter raises CustomizeCell for each cell it writes.</summary>
    public class CsvExportOptionsEx : CsvExportOptions
    {
        public bool ShowColumnHeaders { get; set; } = true;
        public event DevExpress.Export.CustomizeCellEventHandler CustomizeCell;

        /// <summary>Lets the handlers change a cell value before it is written.</summary>
        public object RaiseCustomizeCell(DevExpress.Export.CustomizeCellEventArgs e)
        {
            CustomizeCell?.Invoke(e);
            return e.Value;
        }
    }

    public class XlsxExportOptions
    {
        public string SheetName { get; set; }
        public TextExportMode TextExportMode { get; set; }
    }

    public class XlsExportOptions : XlsxExportOptions { }

    public class PdfDocumentOptions { public string Title { get; set; } public string Subject { get; set; } public string Keywords { get; set; } public string Author { get; set; } }
    public class PdfExportOptions
    {
        public bool ConvertImagesToJpeg { get; set; } = true;
        public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();
    }
}

namespace DevExpress.Printing.ExportHelpers { public class ExportHelper { } }
namespace DevExpress.XtraPrintingLinks { public class CompositeLink { } }
namespace DevExpress.XtraPivotGrid { public class PivotGridControl : Control { } }
namespace DevExpress.XtraNavBar { public class NavBarControl : Control { } }
namespace DevExpress.XtraDialogs.Dialogs { public class XtraFolderBrowserDialog : Component { } }
namespace DevExpress.XtraDataLayout { public class DataLayoutControl : Control { } }
namespace DevExpress.XtraLayout { public class LayoutControl : Panel { } }
