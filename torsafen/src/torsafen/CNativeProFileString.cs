/*
 * Gives the partial class CNativeProFileString an empty parameterless constructor; nothing else is
 * set up.
 */
using System.Collections.Concurrent;
using System.Security;
using System.Security.Permissions;

namespace torsafen
{
    #region CONFIG
    public partial class CNativeProFileString
    {
        public CNativeProFileString()
        {

        }
    }
    #endregion CONFIG
}
