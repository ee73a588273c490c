/*
 * A named check item whose IsSelected state is saved as an XML attribute, while IsFilter exists
 * only at run time; equality and hashing depend on Caption alone.
 */
using DevExpress.Mvvm;
using System;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 正常标志检查项
    /// </summary>
    public class NormalCheckItem : BindableBase
    {
        public NormalCheckItem() :
            this(string.Empty)
        {
        }

        public NormalCheckItem(string caption)
        {
            this.IsSelected = true;
            this.IsFilter = false;
            this.Caption = caption;
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsFilter
        {
            get { return GetProperty(() => IsFilter); }
            set { SetProperty(() => IsFilter, value); }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsSelected
        {
            get { return GetProperty(() => IsSelected); }
            set { SetProperty(() => IsSelected, value); }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Caption { get; set; }

        public override bool Equals(object obj)
        {
            NormalCheckItem dest;
            // Two items are equal when string.Compare finds their captions equal under the current
            // culture, which includes two null captions; any other object type falls back to the
            // base comparison.
            if ((dest = obj as NormalCheckItem) != null)
                return string.Compare(dest.Caption, Caption) == 0;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // A null caption hashes to 0, consistent with Equals treating two null captions as
            // equal.
            return Caption == null ? 0 : Caption.GetHashCode();
        }
    }
}
