/*
 * Wraps a tactic group check item with a check flag and index, forwarding Code from it.
 */
using System;

namespace ZenleTec.Modules.Insert.Views
{
    public class CTacticGroupCheckItemPackage
    {
        public Entities.Tactic.CTacticGroupCheckItem TacticGroupItem { get; set; }
        public string Code { get { return this.TacticGroupItem.Code; } }
        public bool IsChecked { get; set; }
        public int Index { get; set; }
    }
}
