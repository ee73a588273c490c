/*
 * Enumerates picker panel levels (year, month, day) and value kinds (date, time, both).
 */
namespace LanroVik.DateTimePicker
{
    public enum TimePanelType
    {
        Year,
        Month,
        Day
    }
    public enum DateTimeType
    {
        Date,
        Time,
        DateTime
    }
}
