/*
 * Single-member contract for a view whose workspace list can be told to refresh.
 */
namespace BriviVik.Common.Interface
{
    public interface IWorkspaceList
    {
        void RefreshWorkspaces();
    }
}
