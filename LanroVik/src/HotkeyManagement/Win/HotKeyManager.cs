using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace HotkeyManagement.Win
{
    /// <summary>
    /// Keeps the program's hot keys and raises an event when one is pressed. Keys are matched on
    /// the program's message loop once KeyBoardHook has been called; global keys are matched
    /// there too, so they act while the program has the focus.
    /// </summary>
    public class HotKeyManager : IMessageFilter
    {
        public enum CheckKey
        {
            Local,
            Global,
            Both
        }

        private readonly List<GlobalHotKey> globalHotKeys = new List<GlobalHotKey>();
        private readonly List<LocalHotKey> localHotKeys = new List<LocalHotKey>();
        private bool isHooked;
        private int nextId = 1;

        public HotKeyManager(IWin32Window owner)
        {
            Owner = owner;
        }

        public IWin32Window Owner { get; }

        /// <summary>
        /// While false no key is matched, e.g. while a HotKeyControl takes a new combination.
        /// </summary>
        public bool Enabled { get; set; } = true;

        public event LocalHotKeyEventHandler LocalHotKeyPressed;

        public event GlobalHotKeyEventHandler GlobalHotKeyPressed;

        public event ChordHotKeyEventHandler ChordPressed;

        public IEnumerable<GlobalHotKey> EnumerateGlobalHotKeys => globalHotKeys.ToList();

        public IEnumerable<LocalHotKey> EnumerateLocalHotKeys => localHotKeys.ToList();

        /// <summary>
        /// Throws when the name or the combination is already taken.
        /// </summary>
        public bool AddGlobalHotKey(GlobalHotKey hotKey)
        {
            CheckNew(hotKey);
            hotKey.Id = nextId++;
            globalHotKeys.Add(hotKey);
            return true;
        }

        /// <summary>
        /// Throws when the name or the combination is already taken.
        /// </summary>
        public bool AddLocalHotKey(LocalHotKey hotKey)
        {
            CheckNew(hotKey);
            localHotKeys.Add(hotKey);
            return true;
        }

        public bool RemoveGlobalHotKey(GlobalHotKey hotKey)
        {
            return globalHotKeys.Remove(hotKey);
        }

        public bool RemoveLocalHotKey(LocalHotKey hotKey)
        {
            return localHotKeys.Remove(hotKey);
        }

        public bool HotKeyExists(Keys key, Modifiers modifier)
        {
            return HotKeyExists(key, modifier, CheckKey.Both);
        }

        public bool HotKeyExists(string shortcut, CheckKey checkKey)
        {
            Modifiers modifier;
            Keys key;
            HotKeyShared.ParseShortcut(shortcut, out modifier, out key);
            return HotKeyExists(key, modifier, checkKey);
        }

        private bool HotKeyExists(Keys key, Modifiers modifier, CheckKey checkKey)
        {
            IEnumerable<LocalHotKey> keys = checkKey == CheckKey.Local ? localHotKeys
                : checkKey == CheckKey.Global ? globalHotKeys : localHotKeys.Concat(globalHotKeys);
            return keys.Any(k => k.Key == key && k.Modifier == modifier);
        }

        private void CheckNew(LocalHotKey hotKey)
        {
            if (localHotKeys.Concat(globalHotKeys).Any(k => k.Name == hotKey.Name))
            {
                throw new InvalidOperationException(string.Format("热键名称【{0}】已存在", hotKey.Name));
            }
            if (HotKeyExists(hotKey.Key, hotKey.Modifier))
            {
                throw new InvalidOperationException(string.Format("热键【{0}】已被占用", HotKeyShared.CombineShortcut(hotKey.Modifier, hotKey.Key)));
            }
        }

        /// <summary>
        /// Starts matching the keys pressed in the program.
        /// </summary>
        public void KeyBoardHook()
        {
            if (!isHooked)
            {
                Application.AddMessageFilter(this);
                isHooked = true;
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (!Enabled || (m.Msg != (int)KeyboardMessages.WmKeydown && m.Msg != (int)KeyboardMessages.WmSyskeydown))
            {
                return false;
            }
            Keys key = (Keys)((int)(long)m.WParam) & Keys.KeyCode;
            Modifiers modifier = HotKeyShared.ToModifiers(Control.ModifierKeys);
            GlobalHotKey global = globalHotKeys.FirstOrDefault(k => k.Enabled && k.Key == key && k.Modifier == modifier);
            if (global != null)
            {
                GlobalHotKeyPressed?.Invoke(this, new GlobalHotKeyEventArgs(global));
                return true;
            }
            LocalHotKey local = localHotKeys.FirstOrDefault(k => k.Enabled && k.Key == key && k.Modifier == modifier);
            if (local != null)
            {
                LocalHotKeyPressed?.Invoke(this, new LocalHotKeyEventArgs(local));
                return true;
            }
            return false;
        }
    }
}
