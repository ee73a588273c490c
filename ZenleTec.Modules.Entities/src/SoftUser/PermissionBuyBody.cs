/*
 * Request body carrying a permission id, description, username and password, with lowercase
 * property names.
 */
using Newtonsoft.Json;

namespace ZenleTec.Modules.Entities.SoftUser
{
    public class PermissionBuyBody
    {
        public int rightid { get; set; }
        public string rightdes { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }
}
