/*
 * Collects native strategy-compile callbacks. Tip and status changes go straight to their
 * delegates, and skip counts build up in JumpCount. Error lists go to CompileMsgChangeDelegate, or
 * build up in ErrorMsgs when that delegate is not set. IsHaveCompileError latches true on the
 * first non-empty error list, and only Reset clears it together with ErrorMsgs and JumpCount, so a
 * new run starts clean only after Reset.
 */
using System;
using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Services.Model.NativeSpi
{
    /// <summary>
    /// 编译策略改变状态回调
    /// </summary>
    public class CompilerTacticsSpi : CNativeCompilerSpi
    {
        public delegate void RspCompileMsgChangeDelegate(NativeCompilerError msgs);

        public delegate void RspCompileTipChangeDelegate(string tip);

        public delegate void RspCompilStatusChangeDelegate(CNativeStrategyKey key, bool isCompiled);

        public CompilerTacticsSpi()
        {
            ErrorMsgs = new List<NativeLineErrorMsg>();
        }

        /// <summary>
        /// Copies the three delegates only; the error list, the error flag and the skip count start
        /// fresh.
        /// </summary>
        public CompilerTacticsSpi(CompilerTacticsSpi spi)
        {
            ErrorMsgs = new List<NativeLineErrorMsg>();
            CompileTipChangeDelegate = spi.CompileTipChangeDelegate;
            CompilStatusChangeDelegate = spi.CompilStatusChangeDelegate;
            CompileMsgChangeDelegate = spi.CompileMsgChangeDelegate;
        }

        /// <summary>
        /// 编译错误行信息
        /// </summary>
        public List<NativeLineErrorMsg> ErrorMsgs { get; private set; }

        public RspCompileTipChangeDelegate CompileTipChangeDelegate { get; set; }
        public RspCompilStatusChangeDelegate CompilStatusChangeDelegate { get; set; }
        public RspCompileMsgChangeDelegate CompileMsgChangeDelegate { get; set; }

        /// <summary>
        /// 是否有编译错误
        /// </summary>
        public bool IsHaveCompileError { get; private set; }

        /// <summary>
        /// 跳过策略的个数
        /// </summary>
        public UInt64 JumpCount { get; private set; }

        public void Reset()
        {
            IsHaveCompileError = false;
            // ErrorMsgs and JumpCount are guarded by separate locks, the same ones taken in
            // onMsgListFetched and onSkipStrategys.
            lock (ErrorMsgs)
            {
                ErrorMsgs.Clear();
            }
            lock (this)
            {
                JumpCount = 0;
            }
        }

        public override void onTipChanged(string tip)
        {
            if (CompileTipChangeDelegate != null)
                CompileTipChangeDelegate(tip);
        }

        public override void onStatusChanged(CNativeStrategyKey key, bool isCompiled)
        {

            if (CompilStatusChangeDelegate != null)
                CompilStatusChangeDelegate(key, isCompiled);
        }

        public override void onSkipStrategys(UInt64 num)
        {
            lock (this)
            {
                // Adds rather than assigns, so the counts from repeated callbacks sum until Reset.
                JumpCount += num;
            }
        }

        public override void onMsgListFetched(NativeCompilerError msgs)
        {
            // A null or empty error array counts as no error; the flag is set on errors whether or
            // not a delegate takes the messages.
            var isError = msgs.arrayErrMsg != null && msgs.arrayErrMsg.Count > 0;
            if (isError)
                IsHaveCompileError = true;

            // 如果外面有用于显示错误消息的界面，交个外部处理(因为编译错误和优化错误分离了)
            if (CompileMsgChangeDelegate != null)
                CompileMsgChangeDelegate(msgs);
            // 否则统一放在SPI这里
            else if (isError)
            {
                lock (ErrorMsgs)
                {
                    ErrorMsgs.AddRange(msgs.arrayErrMsg);
                }
            }
        }
    }
}
