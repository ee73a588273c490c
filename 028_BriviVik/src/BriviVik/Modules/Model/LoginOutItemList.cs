namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class LoginOutItemList
    {
    }
}
