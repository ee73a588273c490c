/*
 * User-control contract through which a commodity settings entity is handed to the view.
 */
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Interface
{
    /// <summary>
    /// 品种设置
    /// </summary>
    public interface ICommoditySettings:IUserControl
    {
        void SetCommoditySettings(CommoditySettingsEntity cse);
    }
}
