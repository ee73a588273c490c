/*
 * Carries tactic codes and a settable bLoaded flag that starts false. TacticCodes stays null until
 * a caller assigns it.
 */
using System;
using System.Collections.Generic;

namespace ZenleTec.Modules.Interfaces.Tactic
{
    public class AskLoadedTacticEventArgs : EventArgs
    {
        public AskLoadedTacticEventArgs()
        {
            bLoaded = false;
        }

        public List<string> TacticCodes { get; set; }
        
        public bool bLoaded { get; set; }
    }
}
