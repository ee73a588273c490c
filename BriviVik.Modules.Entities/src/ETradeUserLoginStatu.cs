/*
 * Trade login state, with a third value for a transition in progress.
 */
namespace BriviVik.Modules.Entities
{
    public enum ETradeUserLoginStatu
    {
        UnLogined,
        Logined,
        LoginOrLogouting
    }
}
