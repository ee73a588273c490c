using System;
using System.Linq;
using System.Text;
using torsafen;

namespace ZenleTec.Modules.Tactic.AvalonEdit
{
    /// <summary>
    /// 声明的来源: 系统函数, 用户函数/公式, 当前文档.
    /// </summary>
    public enum ETBDeclareMode
    {
        TBDeclareMode_System,
        TBDeclareMode_User,
        TBDeclareMode_Doc,
    }

    /// <summary>
    /// 函数声明 (提示、跳转到声明时用): 名称、作者、返回值、参数与注释.
    /// </summary>
    public class TBFuncDeclare
    {
        public TBFuncDeclare(CNativeStrategy strategy, ETBDeclareMode mode)
        {
            var key = strategy.GetKey();
            FuncName = key.strName;
            Author = key.author;
            DeclareMode = mode;
            Commentary = strategy.GetRemark();
            Declare = MakeDeclare(strategy.GetTBLReturnType(), FuncName, strategy.GetStrategyParam());
        }

        public TBFuncDeclare(CNativeStrategyDeclare declare, string author, ETBDeclareMode mode)
        {
            FuncName = declare.strName;
            Author = author;
            DeclareMode = mode;
            Commentary = declare.strCommentary;
            Declare = MakeDeclare(declare.eReturnType, FuncName, declare.arrayParams?.ToArray());
        }

        public string FuncName { get; private set; }
        public string Author { get; private set; }
        public ETBDeclareMode DeclareMode { get; private set; }
        public string Declare { get; private set; }
        public string Commentary { get; private set; }
        public int DocRow { get; set; }
        public int DocCol { get; set; }

        private static string MakeDeclare(NativeTBLReturnType retType, string name, NativeStrategyParam[] paras)
        {
            string ret = retType.ToString().Replace("ReturnType_", string.Empty);
            string args = paras == null ? string.Empty : string.Join(", ", paras.Select(c => c.dataType.ToString() + " " + c.strName));
            return string.Format("{0} {1}({2})", ret, name, args);
        }

        /// <summary>
        /// 声明一行, 其后为注释. format 为 true (多个重载一起显示) 时每条以空行结束.
        /// </summary>
        public string ReadDeclareAndCommentary(bool format)
        {
            StringBuilder sb = new StringBuilder(Declare);
            if (!string.IsNullOrEmpty(Commentary))
            {
                sb.Append(Environment.NewLine).Append(Commentary);
            }
            if (format)
            {
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }
    }
}
