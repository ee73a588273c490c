/*
 * Builds preconfigured toolbar items (labels, buttons, check items and drop-downs) and copies the
 * arguments into their properties. Button and check items fall back to the matching default
 * handler field when no handler is passed. These fields are read at creation time, so changing
 * them later does not affect items already built.
 */
namespace LanroVik.ExtendToolBar
{
    using System.Windows.Forms;

    /// <summary>
    /// 工具条辅助类
    /// </summary>
    public class ToolBarHelper
    {
        /// <summary>
        /// 标签辅助类
        /// </summary>
        /// <param name="caption">提示文字</param>
        /// <param name="tag">标签</param>
        /// <param name="handler">单击事件</param>
        /// <param name="hint">提示文本</param>
        /// <param name="beginGroup">是否组开始</param>
        /// <returns></returns>
        public LabelBarItem CreateLabelBarItem(string caption, object tag, BarItemClickEventHandler handler = null, string hint = null, bool beginGroup = false)
        {
            // The label receives only its caption, tag and group start.
            var isb = new LabelBarItem
            {
                Caption = caption,
                Tag = tag,
                BeginGroup = beginGroup
            };
            return isb;
        }

        /// <summary>
        /// Subscribed to new button items created without a handler; when it is null, such items
        /// get no click handler here.
        /// </summary>
        public BarItemClickEventHandler ButtonBarItemDefaultHandler;

        /// <summary>
        /// 按钮辅助类
        /// </summary>
        /// <param name="caption">提示文字</param>
        /// <param name="tag">标签</param>
        /// <param name="handler">单击事件</param>
        /// <param name="hint">提示文本</param>
        /// <param name="beginGroup">是否组开始</param>
        /// <returns></returns>
        public ButtonBarItem CreateButtonBarItem(string caption, object tag, BarItemClickEventHandler handler = null, string hint = null, bool beginGroup = false)
        {
            var isb = new ButtonBarItem
            {
                Caption = caption,
                Hint = hint,
                Tag = tag,
                BeginGroup = beginGroup
            };
            // An explicit handler replaces the default rather than adding to it, so at most one
            // handler is subscribed here.
            if (handler == null)
            {
                if (this.ButtonBarItemDefaultHandler != null)
                {
                    isb.ItemClick += this.ButtonBarItemDefaultHandler;
                }
            }
            else
            {
                isb.ItemClick += handler;
            }

            return isb;
        }

        /// <summary>
        /// The same fallback as ButtonBarItemDefaultHandler, applied to check items.
        /// </summary>
        public BarItemClickEventHandler CheckBarItemDefaultHandler;

        /// <summary>
        /// 可选中选项的辅助类
        /// </summary>
        /// <param name="caption">提示文字</param>
        /// <param name="tag">标签</param>
        /// <param name="handler">单击事件</param>
        /// <param name="hint">提示文本</param>
        /// <param name="beginGroup">是否组开始</param>
        /// <returns></returns>
        public CheckBarItem CreateCheckItem(string caption, object tag, BarItemClickEventHandler handler = null, string hint = null, bool beginGroup = false)
        {
            // CheckBarItem takes its caption through the constructor rather than through the
            // initializer.
            var isb = new CheckBarItem(caption)
            {
                Hint = hint,
                Tag = tag,
                BeginGroup = beginGroup
            };
            if (handler == null)
            {
                if (this.CheckBarItemDefaultHandler != null)
                {
                    isb.ItemClick += this.CheckBarItemDefaultHandler;
                }
            }
            else
            {
                isb.ItemClick += handler;
            }

            return isb;
        }

        /// <summary>
        /// 下拉菜单辅助类
        /// </summary>
        /// <param name="caption">提示文字</param>
        /// <param name="tag">标签</param>
        /// <param name="height">选择框高度</param>
        /// <param name="padding">边界</param>
        /// <param name="handler">单击事件</param>
        /// <param name="hint">提示文本</param>
        /// <param name="beginGroup">是否组开始</param>
        /// <returns></returns>
        public DropDownBarItem CreateDropDownBarItem(string caption, object tag, int? height, Padding? padding, BarItemClickEventHandler handler = null, string hint = null, bool beginGroup = false)
        {
            var isb = new DropDownBarItem
            {
                Caption = caption,
                Hint = hint,
                Tag = tag,
                BeginGroup = beginGroup
            };
            // A null height or padding leaves the item's own default in place.
            if (height.HasValue)
            {
                isb.Height = height.Value;
            }

            if (padding.HasValue)
            {
                isb.Padding = padding.Value;
            }

            // Drop-down items have no default handler field, so without a handler nothing is
            // subscribed.
            if (handler != null)
            {
                isb.ItemClick += handler;
            }

            return isb;
        }
    }
}
