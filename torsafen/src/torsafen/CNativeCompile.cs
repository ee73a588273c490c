/*
 * Holds a native strategy-facade pointer that the constructor sets to null. Fixed defaults are
 * offered for the group name and two configuration file names, and the authentication server time
 * comes from Module1. GetDefaultGroup returns the same group text whether isFunc is true or false,
 * because the false branch calls GetDefaultPatternGroup, which returns that text. Dispose calls
 * Release through Dispose(true).
 */
using System;
using StandardLayouts;

using brivivik;
using torsafen.FutureBiz;
using FadAlgo;

namespace torsafen
{
    public partial class CNativeCompile : IDisposable
    {
        unsafe LayoutBlock38* m_strategyFacade;

        public unsafe CNativeCompile()
        {
            m_strategyFacade = null;
        }

        public static string GetDefaultPatternGroup()
        {
            return "未分组";
        }

        public static string GetDefaultPatternConfigName()
        {
            return "Default.pcconfig.fas.fadsf";
        }

        public static string GetDefaultTacticConfigName()
        {
            return "Default.scconfig.ffaas.fadsf";
        }

        public string GetDefaultGroup(bool isFunc)
        {
            if (isFunc)
            {
                return "未分组";
            }
            else
            {
                return GetDefaultPatternGroup();
            }
        }

        public long GetAuthenServerTime()
        {
            return Module1.GetAuthenServerTime();
        }

        #region IDisposable 成员
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            //释放托管资源
            Dispose(true);
            // Suppressing finalization after Release keeps the garbage collector from running
            // finalizer cleanup on an object that has already been released.
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
