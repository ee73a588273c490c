namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// Base of every part of the grid (column, row, cell): the grid that owns it and its state
    /// flags.
    /// </summary>
    public class TableElement
    {
        public TableControl Owner { get; internal set; }

        public ETableElementStates State { get; set; }
    }
}
