using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanroVik.Forms
{
    // 控制图标按钮类
    public sealed class CustomCaptionButton : CaptionButton
    {
        // Fields
        // 鼠标提示信息，提示每个图标所代表的操作
        private string toolTipText;

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler Click;

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler MouseOver;

        // 用来控制的鼠标提示信息的逻辑实例
        // A button with text gets a new shared ToolTip when the old one was disposed.
        public ToolTip ToolTip { get => toolTip ?? (string.IsNullOrEmpty(toolTipText) ? null : toolTip = new ToolTip()); private set => toolTip = value; }

        // 提示信息
        public string ToolTipText
        {
            get => toolTipText; set
            {
                toolTipText = value;
                // The shared ToolTip is created lazily, only once some button gets a non-empty
                // text.
                if (ToolTip == null && !string.IsNullOrEmpty(toolTipText))
                {
                    ToolTip = new ToolTip();
                }
            }
        }
        public string ToolTipTitle { get; set; }

        // Constructors
        public CustomCaptionButton()
        {
            Visible = true;
            Enabled = true;
            // Each button takes the next code from a static counter starting at 0x8000, so
            // hit-test codes stay distinct across all instances.
            HitTestCode = GlobalHitTestCounter++;
            Margin = new Padding(0, 4, 0, 0);
        }

        // Methods
        // 响应左键单击事件
        public void OnClick()
        {
            // Handlers receive null rather than EventArgs.Empty, so they must not read the
            // argument.
            Click?.Invoke(this, null);
        }

        // 响应鼠标停留在按钮上的事件,一般用于显示鼠标提示
        public void OnMouseOver()
        {
            MouseOver?.Invoke(this, null);
        }

        // 清理资源
        public override void Dispose()
        {
            // The ToolTip is static and shared, so disposing one button disposes it for every
            // button; the field is cleared so the next button that needs it creates a new one.
            toolTip?.Dispose();
            toolTip = null;
            base.Dispose();
        }
        // Fields
        private static int GlobalHitTestCounter = 0x8000;
        private static ToolTip toolTip;
    }
}
