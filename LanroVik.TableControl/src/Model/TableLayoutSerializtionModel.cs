/*
 * Carries a list of column entries whose fields mirror TableColumn's name, text, width, sort
 * order, visibility, frozen flag and display index.
 */
using System.Collections.Generic;
using LanroVik.TableControl.Element;
using System.Windows.Forms;

namespace LanroVik.TableControl.Model
{
    public class TableLayoutSerializtionModel
    {
        /// <summary>
        /// A public field rather than a property, and it starts as an empty list.
        /// </summary>
        public List<SerializtionColumnModel> SerializtionColumnList = new List<SerializtionColumnModel>();
    }

    public class SerializtionColumnModel
    {
        public string ColumnName { get; set; }
        public string ColumnText { get; set; }
        public int ColumnWidth { get; set; }
        public SortOrder SortOrder { get; set; }
        public bool Visible { get; set; }
        public bool Frozen { get; set; }
        public int DisplayIndex { get; set; }
    }
}
