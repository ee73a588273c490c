/*
 * Defines migration and file import of signed workspaces.
 */
namespace ZenleTec.Modules.Interfaces.Sys
{
    public interface ISignedWorkSpaceService
    {
        void Migrate();

        void Import(string filename);
    }
}
