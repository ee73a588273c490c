// Stand-in for DevExpress WinForms (DevExpress.XtraBars.Docking2010): a document manager whose tabbed view
// shows documents (user controls) in groups of tabs laid out by a container tree; no vendor code,
// written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;

namespace DevExpress.XtraBars.Docking2010
{
    /// <summary>Binds a view to the control that shows it.</summary>
    public class DocumentManager : Component, ISupportInitialize
    {
        private BaseView view;
        public DocumentManager() { }
        public DocumentManager(IContainer container) { container?.Add(this); }
        public Control ContainerControl { get; set; }
        public Form MdiParent { get; set; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public BaseView View { get { return view; } set { view = value; if (value != null) value.Manager = this; } }
        public void BeginInit() { }
        public void EndInit() { view?.Attach(); }
    }

    /// <summary>The panel that holds one document's control.</summary>
    public class DocumentContainer : Panel
    {
        public DocumentContainer(BaseDocument document) { Document = document; Dock = DockStyle.Fill; }
        public BaseDocument Document { get; private set; }
    }

    /// <summary>A form that holds a floating document.</summary>
    public class FloatDocumentForm : Form
    {
        public FloatDocumentForm(BaseDocument document) { Document = document; Text = document.Caption; }
        public BaseDocument Document { get; private set; }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public static class ContentNameExtensions
    {
        /// <summary>A control name no document of the view uses yet: the type's name and a number.</summary>
        public static string GenericUniqueContentName(this Control control, BaseView view)
        {
            var used = new HashSet<string>(view.Documents.Concat(view.FloatDocuments).Where(d => d.Control != null).Select(d => d.Control.Name));
            int i = 1;
            while (used.Contains(control.GetType().Name + i)) i++;
            return control.GetType().Name + i;
        }
    }

    public enum PropertiesRestoreMode { None, All, View }

    public interface IDocumentGroupInfo { bool IsActive { get; } }

    public class BaseDocument
    {
        public BaseDocument(Control control) { Control = control; Caption = control?.Text; }
        public Control Control { get; internal set; }
        private string caption;
        /// <summary>Shown on the document's tab, or as its floating form's title.</summary>
        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                if (Form != null) Form.Text = value;
                if (this is DevExpress.XtraBars.Docking2010.Views.Tabbed.Document d && d.Page != null) d.Page.Text = value;
            }
        }
        public bool IsFloating { get { return Form != null; } }
        public Form Form { get; internal set; }
        public object Tag { get; set; }
        public bool IsActive { get; internal set; }
        public DocumentManager Manager { get; internal set; }
        public System.Drawing.Size? FloatSize { get; set; }
        public System.Drawing.Point FloatLocation { get; set; }
        public void Dispose() { Control?.Dispose(); }
    }

    public class DocumentCollection : List<BaseDocument>
    {
        public BaseDocument FindFirst(Predicate<BaseDocument> match) { return Find(match); }
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(BaseDocument document) { Document = document; }
        public BaseDocument Document { get; private set; }
    }

    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public class DocumentCancelEventArgs : DocumentEventArgs
    {
        public DocumentCancelEventArgs(BaseDocument document) : base(document) { }
        public bool Cancel { get; set; }
    }

    public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);

    public class LayoutEndSizingEventArgs : EventArgs { }
    public delegate void LayoutEndSizingEventHandler(object sender, LayoutEndSizingEventArgs e);

    public class OptionsLayout { public PropertiesRestoreMode PropertiesRestoreMode { get; set; } }

    /// <summary>What the view does on request: close, dock, float, activate documents.</summary>
    public class BaseViewController
    {
        protected readonly BaseView View;
        internal BaseViewController(BaseView view) { View = view; }
        public void CloseAll() { foreach (var d in View.Documents.Concat(View.FloatDocuments).ToList()) Close(d); }
        public bool Close(BaseDocument document)
        {
            var e = new DocumentCancelEventArgs(document);
            View.RaiseDocumentClosing(e);
            if (e.Cancel) return false;
            RemoveDocument(document);
            View.RaiseDocumentClosed(new DocumentEventArgs(document));
            return true;
        }
        public void RemoveDocument(BaseDocument document) { View.RemoveDocumentCore(document); }
        public void Activate(BaseDocument document) { View.ActivateCore(document); }
        public void Dock(BaseDocument document) { View.DockCore(document, null); }
        public void Dock(BaseDocument document, DocumentGroup group) { View.DockCore(document, group); }
        public void Float(BaseDocument document) { View.FloatCore(document); }
    }

    /// <summary>Shows documents in the container control of its manager.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        protected readonly Panel Host = new Panel { Dock = DockStyle.Fill };
        private int updateCount;
        private BaseDocument active;

        protected BaseView() { Controller = new BaseViewController(this); }
        public DocumentManager Manager { get; internal set; }
        public DocumentCollection Documents { get; } = new DocumentCollection();
        public DocumentCollection FloatDocuments { get; } = new DocumentCollection();
        public BaseDocument ActiveDocument { get { return active; } }
        public BaseViewController Controller { get; private set; }
        public OptionsLayout OptionsLayout { get; } = new OptionsLayout();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool IsUpdateLocked { get { return updateCount > 0; } }

        public event DocumentEventHandler DocumentAdded;
        public event DocumentEventHandler DocumentRemoved;
        public event DocumentEventHandler DocumentActivated;
        public event DocumentEventHandler DocumentDeactivated;
        public event DocumentEventHandler DocumentClosed;
        public event DocumentCancelEventHandler DocumentClosing;
        public event LayoutEndSizingEventHandler EndSizing;
        public event EventHandler Layout;

        internal void RaiseDocumentClosing(DocumentCancelEventArgs e) { DocumentClosing?.Invoke(this, e); }
        internal void RaiseDocumentClosed(DocumentEventArgs e) { DocumentClosed?.Invoke(this, e); }
        protected void RaiseEndSizing() { EndSizing?.Invoke(this, new LayoutEndSizingEventArgs()); }

        internal void Attach()
        {
            var c = Manager?.ContainerControl;
            if (c != null && Host.Parent != c) { c.Controls.Add(Host); Host.BringToFront(); }
            LayoutChanged();
        }

        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (updateCount > 0) updateCount--; if (updateCount == 0) LayoutChanged(); }

        /// <summary>Lays the documents out again.</summary>
        public void LayoutChanged() { if (updateCount > 0) return; Host.SuspendLayout(); BuildLayout(); Host.ResumeLayout(); Layout?.Invoke(this, EventArgs.Empty); }

        protected abstract void BuildLayout();
        protected abstract void PlaceDocument(BaseDocument document, DocumentGroup group);
        protected abstract void UnplaceDocument(BaseDocument document);

        public BaseDocument AddDocument(Control control)
        {
            var doc = new Document(control) { Manager = Manager };
            Documents.Add(doc);
            PlaceDocument(doc, null);
            DocumentAdded?.Invoke(this, new DocumentEventArgs(doc));
            ActivateCore(doc);
            return doc;
        }

        public void ActivateDocument(Control control)
        {
            var doc = Documents.FirstOrDefault(d => d.Control == control);
            if (doc == null) return;
            if (doc is Document t && t.Page?.Parent is TabControl tc) tc.SelectedTab = t.Page;
            ActivateCore(doc);
        }

        public void RemoveDocument(Control control)
        {
            var doc = Documents.Concat(FloatDocuments).FirstOrDefault(d => d.Control == control);
            if (doc != null) RemoveDocumentCore(doc);
        }

        internal void RemoveDocumentCore(BaseDocument doc)
        {
            UnplaceDocument(doc);
            if (doc.Form != null) { doc.Form.Controls.Clear(); doc.Form.Close(); doc.Form = null; }
            Documents.Remove(doc); FloatDocuments.Remove(doc);
            if (active == doc) active = null;
            DocumentRemoved?.Invoke(this, new DocumentEventArgs(doc));
        }

        internal void ActivateCore(BaseDocument doc)
        {
            if (active == doc) return;
            if (active != null) { active.IsActive = false; DocumentDeactivated?.Invoke(this, new DocumentEventArgs(active)); }
            active = doc;
            if (doc != null) doc.IsActive = true;
            DocumentActivated?.Invoke(this, new DocumentEventArgs(doc));
        }

        internal void DockCore(BaseDocument doc, DocumentGroup group)
        {
            // A floating document docks back into the pane it floated from, while the view still has it.
            if (group == null && doc is Document floated && floated.FloatedFrom != null && (this as TabbedView)?.DocumentGroups.Contains(floated.FloatedFrom) == true) group = floated.FloatedFrom;
            if (doc.Form != null) { doc.Form.Controls.Remove(doc.Control); var f = doc.Form; doc.Form = null; f.Close(); }
            FloatDocuments.Remove(doc);
            if (!Documents.Contains(doc)) Documents.Add(doc);
            UnplaceDocument(doc);
            PlaceDocument(doc, group);
        }

        internal void FloatCore(BaseDocument doc)
        {
            if (doc is Document d) d.FloatedFrom = d.Group;
            UnplaceDocument(doc);
            Documents.Remove(doc);
            FloatDocuments.Add(doc);
            var form = new DevExpress.XtraBars.Docking2010.FloatDocumentForm(doc) { Size = doc.FloatSize ?? new System.Drawing.Size(Math.Max(300, doc.Control.Width), Math.Max(200, doc.Control.Height) + 30) };
            if (!doc.FloatLocation.IsEmpty) { form.StartPosition = FormStartPosition.Manual; form.Location = doc.FloatLocation; }
            doc.Control.Dock = DockStyle.Fill;
            form.Controls.Add(doc.Control);
            form.FormClosing += (s, e) => { if (doc.Form == form) { e.Cancel = true; DockCore(doc, null); } };
            // Moved by the user (the window manager's drag gives the client no button state) and left with its middle over
            // the page, the window docks into the page; the moves that place it at first don't count.
            var settled = new Timer { Interval = 500 };
            bool shown = false;
            form.Shown += (s, e) => form.BeginInvoke((Action)(() => settled.Start()));
            form.Move += (s, e) => { if (shown) { settled.Stop(); settled.Start(); } };
            settled.Tick += (s, e) =>
            {
                settled.Stop();
                if (!shown) { shown = true; return; }
                var middle = new System.Drawing.Point(form.Left + form.Width / 2, form.Top + form.Height / 2);
                if (doc.Form == form && Host.RectangleToScreen(Host.ClientRectangle).Contains(middle)) DockCore(doc, null);
            };
            form.FormClosed += (s, e) => settled.Dispose();
            doc.Form = form;
            form.Show(Host.FindForm());
        }

        public abstract void SaveLayoutToXml(string path);
        public abstract void SaveLayoutToXml(Stream stream);
        public abstract void RestoreLayoutFromXml(string path);
        public abstract void RestoreLayoutFromXml(Stream stream);
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class Document : BaseDocument
    {
        public Document(Control control) : base(control) { }
        internal DocumentGroup Group { get; set; }
        internal DocumentGroup FloatedFrom { get; set; }
        internal TabPage Page { get; set; }
    }

    public class DocumentGroupProperties
    {
        public DevExpress.XtraTab.ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
        public DevExpress.XtraTabbedMdi.CloseTabOnMiddleClick CloseTabOnMiddleClick { get; set; }
        public DevExpress.XtraTab.TabHeaderLocation HeaderLocation { get; set; }
        public bool ShowDocumentSelectorButton { get; set; }
        public bool ShowTabHeader { get; set; } = true;
    }

    /// <summary>A group of documents shown as tabs.</summary>
    public class DocumentGroup
    {
        private readonly IDocumentGroupInfo infoCore;
        internal readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        public DocumentGroup() { infoCore = new GroupInfo(this); }
        public TabbedView Parent { get; internal set; }
        public List<Document> Items { get; } = new List<Document>();
        public Document SelectedDocument { get { return Items.FirstOrDefault(d => d.Page == Tabs.SelectedTab); } }
        public int Length { get; set; }

        private class GroupInfo : IDocumentGroupInfo
        {
            private readonly DocumentGroup group;
            public GroupInfo(DocumentGroup group) { this.group = group; }
            public bool IsActive { get { return group.Parent?.ActiveDocument is Document d && d.Group == group; } }
        }
    }

    public class DocumentGroupCollection : List<DocumentGroup> { }

    /// <summary>A node of the layout tree: children side by side (Orientation) or one group (Element).</summary>
    public class DockingContainer
    {
        public Orientation Orientation { get; set; }
        public DockingContainer Parent { get; set; }
        public DockingContainerCollection Nodes { get; } = new DockingContainerCollection();
        public DocumentGroup Element { get; set; }
        public int Length { get; set; }
    }

    public class DockingContainerCollection : List<DockingContainer>
    {
        public new void AddRange(IEnumerable<DockingContainer> items) { base.AddRange(items); }
    }

    public class TabbedView : BaseView
    {
        public TabbedView() { }
        public TabbedView(IContainer container) { container?.Add(this); }
        public DocumentGroupCollection DocumentGroups { get; } = new DocumentGroupCollection();
        public DocumentGroupProperties DocumentGroupProperties { get; } = new DocumentGroupProperties();
        public DefaultBoolean EnableFreeLayoutMode { get; set; }
        public Orientation Orientation { get; set; }
        public DockingContainer RootContainer { get; } = new DockingContainer();

        protected override void PlaceDocument(BaseDocument document, DocumentGroup group)
        {
            var doc = (Document)document;
            if (group == null)
            {
                group = (ActiveDocument as Document)?.Group ?? DocumentGroups.FirstOrDefault();
                if (group == null) { group = new DocumentGroup(); DocumentGroups.Add(group); LayoutChanged(); }
            }
            Wire(group);
            doc.Group = group;
            group.Items.Add(doc);
            doc.Page = new TabPage(doc.Caption ?? doc.Control.Text);
            doc.Control.Dock = DockStyle.Fill;
            var holder = new DocumentContainer(doc);
            holder.Controls.Add(doc.Control);
            doc.Page.Controls.Add(holder);
            group.Tabs.TabPages.Add(doc.Page);
            group.Tabs.SelectedTab = doc.Page;
            if (group.Items.Count == 1) LayoutChanged();
        }

        protected override void UnplaceDocument(BaseDocument document)
        {
            var doc = (Document)document;
            if (doc.Group == null) return;
            doc.Control.Parent?.Controls.Remove(doc.Control);
            doc.Group.Tabs.TabPages.Remove(doc.Page);
            doc.Group.Items.Remove(doc);
            bool emptied = doc.Group.Items.Count == 0;
            doc.Group = null; doc.Page = null;
            if (emptied) LayoutChanged();
        }

        private void Wire(DocumentGroup group)
        {
            if (group.Parent == this) return;
            group.Parent = this;
            group.Tabs.SelectedIndexChanged += (s, e) => { if (group.SelectedDocument != null) Controller.Activate(group.SelectedDocument); };
            group.Tabs.Enter += (s, e) => { if (group.SelectedDocument != null) Controller.Activate(group.SelectedDocument); };
            group.Tabs.MouseUp += (s, e) =>
            {
                if (e.Button != MouseButtons.Middle || DocumentGroupProperties.CloseTabOnMiddleClick != DevExpress.XtraTabbedMdi.CloseTabOnMiddleClick.OnMouseUp) return;
                for (int i = 0; i < group.Tabs.TabCount; i++)
                    if (group.Tabs.GetTabRect(i).Contains(e.Location)) { var d = group.Items.FirstOrDefault(x => x.Page == group.Tabs.TabPages[i]); if (d != null) Controller.Close(d); break; }
            };
        }

        /// <summary>Builds the splitters of the container tree (or a plain row of the groups) in the host.</summary>
        protected override void BuildLayout()
        {
            foreach (var g in DocumentGroups) Wire(g);
            Host.Controls.Clear();
            var root = RootContainer.Nodes.Count == 1 && RootContainer.Element == null ? RootContainer.Nodes[0] : RootContainer;
            Control c = HasGroups(root) ? Build(root) : BuildFlat();
            if (c != null) { c.Dock = DockStyle.Fill; Host.Controls.Add(c); }
        }

        // A group without documents takes no room, as the page's layout goes on without it.
        private static bool HasGroups(DockingContainer c) { return c.Element != null && c.Element.Items.Count > 0 || c.Nodes.Any(HasGroups); }

        private Control Build(DockingContainer node)
        {
            if (node.Element != null && node.Element.Items.Count > 0) { if (!DocumentGroups.Contains(node.Element)) DocumentGroups.Add(node.Element); Wire(node.Element); return node.Element.Tabs; }
            var parts = node.Nodes.Where(HasGroups).Select(Build).ToList();
            return parts.Count == 1 ? parts[0] : Split(parts, node.Orientation);
        }

        private Control BuildFlat()
        {
            var parts = DocumentGroups.Where(g => g.Items.Count > 0).Select(g => (Control)g.Tabs).ToList();
            return parts.Count == 0 ? null : parts.Count == 1 ? parts[0] : Split(parts, Orientation);
        }

        private Control Split(List<Control> parts, Orientation orientation)
        {
            bool horizontal = orientation == Orientation.Horizontal;
            var table = new TableLayoutPanel { ColumnCount = horizontal ? parts.Count : 1, RowCount = horizontal ? 1 : parts.Count };
            for (int i = 0; i < parts.Count; i++)
            {
                if (horizontal) table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / parts.Count));
                else table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / parts.Count));
                parts[i].Dock = DockStyle.Fill;
                parts[i].Margin = new Padding(1);
                table.Controls.Add(parts[i], horizontal ? i : 0, horizontal ? 0 : i);
            }
            return table;
        }

        public override void SaveLayoutToXml(string path) { using (var s = File.Create(path)) SaveLayoutToXml(s); }
        public override void RestoreLayoutFromXml(string path) { using (var s = File.OpenRead(path)) RestoreLayoutFromXml(s); }

        /// <summary>Writes the groups and the names of their documents.</summary>
        public override void SaveLayoutToXml(Stream stream)
        {
            var x = new XElement("TabbedViewLayout", new XAttribute("Orientation", Orientation),
                DocumentGroups.Select(g => new XElement("Group", g.Items.Select(d => new XElement("Document", new XAttribute("Name", d.Control.Name ?? ""), new XAttribute("Caption", d.Caption ?? ""))))));
            x.Save(stream);
        }

        /// <summary>Puts the documents whose controls carry the saved names back into the saved groups.</summary>
        public override void RestoreLayoutFromXml(Stream stream)
        {
            var x = XElement.Load(stream);
            Orientation o;
            if (Enum.TryParse((string)x.Attribute("Orientation"), out o)) Orientation = o;
            var docs = Documents.OfType<Document>().ToList();
            BeginUpdate();
            RootContainer.Nodes.Clear();
            foreach (var d in docs) UnplaceDocument(d);
            DocumentGroups.Clear();
            foreach (var gx in x.Elements("Group"))
            {
                var g = new DocumentGroup();
                DocumentGroups.Add(g);
                foreach (var dx in gx.Elements("Document"))
                {
                    var d = docs.FirstOrDefault(i => i.Control.Name == (string)dx.Attribute("Name"));
                    if (d != null) { docs.Remove(d); PlaceDocument(d, g); }
                }
            }
            foreach (var d in docs) PlaceDocument(d, null);
            EndUpdate();
        }

    }
}

namespace DevExpress.XtraBars.Docking2010.Base { public class BaseComponent : Component { } }
namespace DevExpress.XtraBars.Docking2010.Views.Widget { public class WidgetView : DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView { } }
namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public class DockManager : Component
    {
        public DockManager() { }
        public DockManager(IContainer container) { container?.Add(this); }
        public ContainerControl Form { get; set; }
    }
}
namespace DevExpress.XtraBars.Helpers { public static class SkinHelper { } }
