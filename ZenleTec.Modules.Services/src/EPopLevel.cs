using CyvaNix;

namespace ZenleTec.Modules.Services
{
    /// <summary> 提示等级 </summary>
    public enum EPopLevel
    {
        /// <summary> 消息 </summary>
        [EnumDescription("消息")]
        Info = 1,

        /// <summary> 提示 </summary>
        [EnumDescription("提示")]
        Prompt = 2,

        /// <summary> 警告 </summary>
        [EnumDescription("警告")]
        Warning=3,

        /// <summary> 错误 </summary>
        [EnumDescription("错误")]
        Error=4,
    }
}
