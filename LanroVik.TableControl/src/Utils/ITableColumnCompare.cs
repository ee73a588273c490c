/*
 * A comparer of T that also exposes a TableColumn through Column.
 */
using System.Collections.Generic;
using LanroVik.TableControl.Element;

namespace LanroVik.TableControl.Utils
{
    public interface ITableColumnCompare<T>:IComparer<T>
    {
        TableColumn Column { get; }
    }
}
