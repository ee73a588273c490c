/*
 * Keyboard shortcut contract whose two methods each return a modifier and key pair through ref
 * parameters, one for a page and one per system shortcut id.
 */
using HotkeyManagement.Win;
using System.Windows.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Model;

namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
    public interface IKeyboardShortcut
    {
        void GetOpenPageShortcutKeys(ref Modifiers modifier, ref Keys key);
        void GetOpenModuleShortcutKeys(SysShortcutID shortcutId,ref Modifiers modifier, ref Keys key);
        
    }
}
