using System.ComponentModel;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 新建用户函数: 简称即代码.
    /// </summary>
    public class NewUserFuncViewModel : CFuncModel
    {
        public NewUserFuncViewModel()
        {
            TacticsCategory = ETacticsCategory.Func;
            TacticsFuncRetType = NativeTBLReturnType.ReturnType_Numeric;
        }

        [DisplayName("简称")]
        public string Abbr
        {
            get { return Code; }
            set { Code = value; }
        }
    }

    /// <summary>
    /// 新建公式应用: 简称即代码.
    /// </summary>
    public class NewUserFormularViewModel : CFuncModel
    {
        public NewUserFormularViewModel()
        {
            TacticsCategory = ETacticsCategory.Formular;
        }

        [DisplayName("简称")]
        public string Abbr
        {
            get { return Code; }
            set { Code = value; }
        }
    }
}
