/*
 * Line type chosen per AppUser; new users get dx.
 */
namespace ZenleTec.Modules.Entities.SoftUser
{
    public enum ELineType
    {
        dx = 0,
        wt = 1,
    }
}
