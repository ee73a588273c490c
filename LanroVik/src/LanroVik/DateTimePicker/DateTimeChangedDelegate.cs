/*
 * Declares the handler signature for date-time changes, receiving sender and
 * DateTimeChangedEventArgs.
 */
namespace LanroVik.DateTimePicker
{
    public delegate void DateTimeChangedDelegate(object sender, DateTimeChangedEventArgs args);
}
