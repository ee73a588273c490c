using System.Windows.Forms;

namespace CalvaVia.View
{
    /// <summary>
    /// 移动端绑定: a plain page inside the dialog the main form opens.
    /// </summary>
    public class MobileBindingUC : UserControl
    {
        public MobileBindingUC()
        {
            Size = new System.Drawing.Size(320, 120);
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Text = "请在移动端登录同一账户完成绑定" });
        }
    }
}
