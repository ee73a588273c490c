using System.Collections.Generic;
using ZenleTec.Modules.Tactic.AvalonEdit;

namespace ZenleTec.Modules.Tactic.Services
{
    /// <summary>
    /// 编辑器的函数声明查询 (提示、跳转到声明).
    /// </summary>
    public interface IFuncInsightService
    {
        void CheckRefreshData();
        List<TBFuncDeclare> ReadFuncDeclare(string lowName);
        bool ReadMayOpenFuncDeclare(string lowName, string author, out TBFuncDeclare funcDeclare);
    }
}
