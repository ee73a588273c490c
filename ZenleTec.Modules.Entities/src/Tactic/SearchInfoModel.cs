/*
 * Wraps one result of a native script query as a row: the strategy's author, name and type, plus
 * the line, column and content of the match. An empty author is replaced by AuthenService's
 * current user name, but only for user-defined functions and embedded formulas.
 */
using ZenleTec.Services.Authen;
using torsafen;

namespace ZenleTec.Modules.Entities.Tactic
{
    public class SearchInfoModel
    {
        public SearchInfoModel()
        {

        }

        public SearchInfoModel(NativeQueryResult result)
        {
            Author = result.strategyKey.author;
            Code = result.strategyKey.strName;
            TacticType = result.strategyKey.type;
            LineNum = result.nLineNum;
            ColNum = result.nColumnNum;
            ScriptBlock = result.strContent;
            if (string.IsNullOrEmpty(Author))
            {
                if (TacticType == NativeStrategyType.EStrategyType_UserDefsFunction || TacticType == NativeStrategyType.EStrategyType_EmbedFormula)
                {
                    Author = AuthenService.Instance.UserName;
                }
            }
        }

        public string Author { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Recomputed from TacticType on every read, so it follows later changes to TacticType.
        /// </summary>
        public string TypeDesc { get { return CFuncModel.GetTacticTypeSimpleDesc(TacticType); } }
        public NativeStrategyType TacticType { get; set; }
        public int LineNum { get; set; }
        public int ColNum { get; set; }
        public string ScriptBlock { get; set; }
    }
}
