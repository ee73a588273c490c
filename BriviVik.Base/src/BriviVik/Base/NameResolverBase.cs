namespace BriviVik.Base
{
    /// <summary>
    /// Gives the name for a new copy of an item.
    /// </summary>
    public abstract class NameResolverBase
    {
        public abstract string New();
    }
}
