/*
 * Outcome codes of the optimize view, eCancel 0 through eOK 3.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EOptimizeViewResult
    {
        eCancel = 0,
        eRunning = 1,
        eTask = 2,
        eOK = 3,

    }
}
