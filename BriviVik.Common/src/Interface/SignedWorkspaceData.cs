using BriviVik.Modules.Model;
using Newtonsoft.Json;

namespace BriviVik.Common.Interface
{
    /// <summary>
    /// 加密工作区的描述数据，以JSON保存在加密文件的ExtInfo中；xmlBase64为工作区压缩包的Base64内容
    /// </summary>
    public class SignedWorkspaceData
    {
        public SignedWorkspaceData()
        {
        }

        public SignedWorkspaceData(PageDockAttr pageAttr)
        {
            if (pageAttr == null)
                return;
            ClassName = pageAttr.PageClassName;
            Icon = pageAttr.PageIcon;
            IsLock = pageAttr.IsLock;
            IsUserCustom = pageAttr.IsUserCustom;
        }

        public SignedWorkspaceData(ModuleItem moduleItem)
        {
            if (moduleItem == null)
                return;
            Title = moduleItem.ModuleTitle;
            ClassName = moduleItem.ModuleClass;
            Icon = moduleItem.ModuleImage;
            IsLock = moduleItem.IsLock;
            IsUserCustom = moduleItem.IsUserCustom;
        }

        public string GroupName { get; set; }

        public string Title { get; set; }

        public string ClassName { get; set; }

        public string Icon { get; set; }

        public bool IsLock { get; set; }

        public bool IsUserCustom { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 到期日，空为不过期
        /// </summary>
        public string ExpireDate { get; set; }

        public string xmlBase64 { get; set; }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// 空串或非法JSON返回null
        /// </summary>
        public static SignedWorkspaceData FromJson(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                return JsonConvert.DeserializeObject<SignedWorkspaceData>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
