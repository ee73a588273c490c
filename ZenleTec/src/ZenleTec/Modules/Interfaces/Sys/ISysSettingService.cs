/*
 * Declares the system-settings contract: a read-only CSystemSetting, conversion of a category
 * string to a NativeCategoryID list, two methods taking a CRiskManageSetting, and parameterless
 * initialization and serialization calls.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Sys;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Sys
{
    public interface ISysSettingService
    {
        CSystemSetting SystemSetting { get; }

        List<NativeCategoryID> GetCategoryIDsByStr(string strCategories);

        string GetCategoryExByCategory(string category);

        void InitSyssettingToCore();

        void ApplyRiskSetting(CRiskManageSetting riskSetting);

        void SerializerSysSettings();

        void SetBanlancePositionAfterLimit(CRiskManageSetting SysSettingModel);
    }
}
