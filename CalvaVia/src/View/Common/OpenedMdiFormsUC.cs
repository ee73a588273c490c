using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 已打开工作区列表; 单击一项激活该工作区窗体
    /// </summary>
    public class OpenedMdiFormsUC : UserControl
    {
        private readonly ListBox listForms = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Text" };
        private EventHandler activeHandler;

        /// <summary>宿主窗体被激活时调用(用于同步列表)</summary>
        public Action FormActivated { get; set; }

        public Form Form => FindForm();

        public OpenedMdiFormsUC()
        {
            Width = 300;
            Height = 400;
            Controls.Add(listForms);
            listForms.Click += (s, e) =>
            {
                if (listForms.SelectedItem is Form form)
                    activeHandler?.Invoke(new ToolStripMenuItem(form.Text) { Tag = form }, e);
            };
            ParentChanged += (s, e) =>
            {
                if (Form != null)
                    Form.Activated += (o, a) => FormActivated?.Invoke();
            };
        }

        public void Init(List<Form> forms, EventHandler activeWorkSpace)
        {
            activeHandler = activeWorkSpace;
            listForms.DataSource = null;
            listForms.DataSource = forms;
            listForms.DisplayMember = "Text";
        }

        public int ItemCount() => listForms.Items.Count;
    }
}
