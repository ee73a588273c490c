/*
 * Creates the column class that matches a column data type, passing capacity and length through so
 * the new column starts with length empty rows, except NULLColumn, which takes neither.
 */
namespace SELREREX.TradeChart
{
    public class TBColumnFactory
    {
        public static ITBColumn CreateTBColumn(EColumnDataType dataType, int capacity, int length)
        {
            switch (dataType)
            {
                case EColumnDataType.Extentions:
                    return new ExtensionColumn(capacity, length);
                case EColumnDataType.TableDataRow:
                    return new TableDataRowColumn(capacity, length);
                case EColumnDataType.Numberic:
                    return new NumbericColumn(capacity, length);
                case EColumnDataType.Long:
                    return new LongColumn(capacity, length);
                case EColumnDataType.Int32:
                    return new Int32Column(capacity, length);
                // NULLColumn takes no sizes, so capacity and length are dropped here.
                case EColumnDataType.NULL:
                    return new NULLColumn();
                case EColumnDataType.Key:
                    return new KeyColumn(capacity, length);
                // Object and any value not listed above fall through to ObjectColumn.
                case EColumnDataType.Object:
                default:
                    return new ObjectColumn(capacity, length);
            }
        }
    }
}
