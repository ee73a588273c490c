/*
 * View contract that is notified, by name, when a model property changes.
 */
namespace BriviVik.Modules.Smart.Views.Setting.TradeSettings
{
    public interface IMutiAccTradeSettingsView
    {
        void OnModelPropertyChanged(string name);
    }
}
