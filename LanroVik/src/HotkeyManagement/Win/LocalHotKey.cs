using System.Windows.Forms;

namespace HotkeyManagement.Win
{
    /// <summary>
    /// A key combination that acts while the program has the focus.
    /// </summary>
    public class LocalHotKey
    {
        public LocalHotKey(string name, Modifiers modifier, Keys key)
        {
            Name = name;
            Modifier = modifier;
            Key = key;
        }

        public string Name { get; set; }

        public Modifiers Modifier { get; set; }

        public Keys Key { get; set; }

        public bool Enabled { get; set; } = true;

        public object Tag { get; set; }
    }

    /// <summary>
    /// A key combination registered with the system under an id.
    /// </summary>
    public class GlobalHotKey : LocalHotKey
    {
        public GlobalHotKey(string name, Modifiers modifier, Keys key) : base(name, modifier, key)
        {
        }

        public int Id { get; internal set; }
    }
}
