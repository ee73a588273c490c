using CyvaNix;

namespace ZenleTec.Modules.Entities.Sys
{
   public enum EDataDoing
    {
        /// <summary>
        /// The data operation now in progress. None, 0, means idle.
        /// </summary>
        None = 0,//置空状态
        Download,//下载
        Delete,//删除
        Import,//导入
        Export //导出
    }
}
