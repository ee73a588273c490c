/*
 * Keeps the row-order map for a TableShape and patches it as rows are added to or removed from the
 * data source. Record maps each row handle to a list-source index. While Record is null the
 * mapping is the identity, so GetListSourceIndex returns the handle itself. ProcessDataChanged
 * flags the owner for re-sorting on every change, and the add and remove helpers edit Record only
 * while the owner reports IsSorted. Dispose drops the owner, after which ProcessDataChanged does
 * nothing.
 */
namespace SELREREX.TradeChart.Common
{
    using System.ComponentModel;

    /// <summary>
    /// 数据源管理(2012.08.27)
    /// 数据源:DataSource
    /// 处理同步更新,排序
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class DataSourceManager
    {
        /// <remarks>
        /// 行号与数据源中的rowhandle一致
        /// </remarks>
        internal int[] Record;
        private TableShape owner;

        public DataSourceManager(TableShape owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Translates a row handle to its list-source index. With a map, a handle outside
        /// 0..Record.Length-1 gives -1. Without a map, any handle, negative ones included, is
        /// returned unchanged.
        /// </summary>
        internal int GetListSourceIndex(int rowHandle)
        {
            int result = -1;
            if (Record != null)
            {
                if ((rowHandle >= 0) && (rowHandle < Record.Length))
                {
                    result = Record[rowHandle];
                }
            }
            else
            {
                result = rowHandle;
            }

            return result;
        }

        /// <summary>
        /// DataSource销毁时调用,释放资源
        /// </summary>
        public void Dispose()
        {
            owner = null;
        }

        /// <summary>
        /// 获取记录的数量
        /// </summary>
        public int RecordCount
        {
            get
            {
                if (Record != null)
                {
                    return Record.Length;
                }

                return 0;
            }
        }

        /// <summary>
        /// 处理数据源的变更(主要是增加,删除数据，新数据的排序插入)
        /// </summary>
        /// <param name="listChangedType"></param>
        /// <param name="newIndex"></param>
        public void ProcessDataChanged(ListChangedType listChangedType, int newIndex)
        {
            // Returns early after Dispose, when there is no owner to flag.
            if (owner == null)
            {
                return;
            }

            // Set for every change type, including the ones that neither branch below handles.
            owner.isUpdateSort = true;

            if (listChangedType == ListChangedType.ItemAdded)
            {
                AddResetRecord(newIndex);
                return;
            }

            if (listChangedType == ListChangedType.ItemDeleted)
            {
                RemoveResetRecord(newIndex);
            }
        }

        #region private

        /// <summary>
        /// 当新增一行数据时,排序,插入新序列记录;
        /// </summary>
        /// <param name="listSourceRowIndex"></param>
        private void AddResetRecord(int listSourceRowIndex)
        {
            if (!owner.IsSorted)
            {
                return;
            }

            // Copies the map into an array one entry longer and appends the new index at the end.
            // Example: [2,0,1] plus 3 gives [2,0,1,3]. With Record null, RecordCount is 0, so the
            // result is a one-element map holding just listSourceRowIndex.
            var record = new int[RecordCount + 1];

            for (var r = 0; r < RecordCount; r++)
            {
                record[r] = Record[r];
            }

            record[RecordCount] = listSourceRowIndex;
            Record = record;
        }

        /// <summary>
        /// 当删除一行数据时,排序,插入新序列记录;
        /// </summary>
        /// <param name="listSourceRowIndex"></param>
        private void RemoveResetRecord(int listSourceRowIndex)
        {
            if (!owner.IsSorted)
            {
                return;
            }

            // With zero or one entries the map becomes an empty array rather than null. From then
            // on GetListSourceIndex returns -1 for every handle instead of passing handles
            // through.
            if (RecordCount < 2)
            {
                Record = new int[0];
                return;
            }

            // Drops the entry holding listSourceRowIndex and decrements stored values above it;
            // removing index 1 from [2,1,0] gives [1,0].
            var record = new int[RecordCount - 1];
            var newR = 0;

            for (var r = 0; r < RecordCount; r++)
            {
                if (Record[r] != listSourceRowIndex)
                {
                    var value = Record[r];
                    if (value > listSourceRowIndex)
                    {
                        value--;
                    }

                    record[newR] = value;
                    newR++;
                }
            }

            Record = record;
        }
        #endregion
    }
}
