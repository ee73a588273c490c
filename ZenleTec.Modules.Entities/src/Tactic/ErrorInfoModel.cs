/*
 * Builds read-only error-list rows, either from a native line error message or from a .NET
 * exception. Every property has a private setter, so a row cannot change after it is constructed.
 */
using System;
using ZenleTec.Services.Authen;
using CyvaNix.Common;
using torsafen;
namespace ZenleTec.Modules.Entities.Tactic
{
    public class ErrorInfoModel
    {
        public ErrorInfoModel()
        {
            LineNum = 1;

            Level = "错误";
            eLevel = ErrorInfoLevel.Error;
        }
        public ErrorInfoModel(string author, NativeLineErrorMsg msg, ErrorInfoLevel level)
        {
            eLevel = level;
            // eLevel holds the level itself, and Level holds its description from
            // NormalCommon.GetDesciption.
            Level = NormalCommon.GetDesciption(level);
            Desc = msg.strMsg;
            ErrorNo = msg.nMsgNum;
            Author = author;
            Code = msg.strStrategyCode;
            LineNum = msg.nLineNum;
            TacticType = msg.eStrategyType;
            // Without a code name, no type label is produced.
            TypeDesc = (string.IsNullOrEmpty(Code)) ? string.Empty : CFuncModel.GetTacticTypeSimpleDesc(TacticType);
            // A missing author is filled from AuthenService.Instance.UserName only for
            // user-defined functions and embedded formulas; other types keep the empty author.
            if (string.IsNullOrEmpty(Author))
            {
                if (TacticType == NativeStrategyType.EStrategyType_UserDefsFunction || TacticType == NativeStrategyType.EStrategyType_EmbedFormula)
                {
                    Author = AuthenService.Instance.UserName;
                }
            }
        }

        /// <summary>
        /// Exception rows use HResult as the error number and leave LineNum at 0, while Author,
        /// Code and TypeDesc stay null.
        /// </summary>
        public ErrorInfoModel(Exception e)
        {
            eLevel = ErrorInfoLevel.Exception;
            Level = "异常";
            Desc = e.Message;
            ErrorNo = e.HResult;
        }
        public ErrorInfoLevel eLevel { get; private set; }
        public string Level { get; private set; }
        public string Desc { get; private set; }
        public int ErrorNo { get; private set; }
        public int LineNum { get; private set; }
        public string Author { get; private set; }
        public string Code { get; private set; }
        public string TypeDesc { get; private set; }
        public NativeStrategyType TacticType { get; private set; }
    }
}
