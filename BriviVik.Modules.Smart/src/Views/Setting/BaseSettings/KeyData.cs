/*
 * Supplies the fixed table of keyboard and mouse shortcuts, each pairing a description with its
 * key or mouse combination text.
 */
using BriviVik.Modules.Model;
using System.Collections.Generic;

namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
public class KeyData
{
    public static List<ShortcutEntity> GetValue()
    {
        // A new list and new entries are built on every call, so callers may change what they get
        // without affecting later calls.
        return new List<ShortcutEntity>() { 
            new ShortcutEntity(){ShortcutDescription = "关闭窗体", ShortcutText = "Esc"},
            new ShortcutEntity(){ShortcutDescription = "K线分时图切换", ShortcutText = "Enter"},
            new ShortcutEntity(){ShortcutDescription = "行情面板添加到自选", ShortcutText = "Ctrl + Z"},
            new ShortcutEntity(){ShortcutDescription = "表格的多列排序", ShortcutText = "Shift + 鼠标左键单击列头"},
            new ShortcutEntity(){ShortcutDescription = "表格的清除排序", ShortcutText = "Ctrl + 鼠标左键单击列头"},
            new ShortcutEntity(){ShortcutDescription = "行情报价组件调整所有列宽", ShortcutText = "Alt + W"},
        };
    }
}
}
