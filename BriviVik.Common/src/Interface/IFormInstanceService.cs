/*
 * Registry contract that maps module items to Form instances: register a form, then read it back.
 */
using System.Windows.Forms;
using BriviVik.Modules.Model;

namespace BriviVik.Common.Interface
{
    public interface IFormInstanceService
    {
        Form ReadInstance(ModuleItem moduleItem);

        void RegistorInstance(ModuleItem moduleItem, Form form);
    }
}
