/*
 * Wraps the native minimum price-step lookup in a Try pattern. On failure it logs the contract
 * code, returns false and sets minMove to 0.1, so callers still get a usable step. errorMsg always
 * carries the native note.
 */
using torsafen;
using CyvaNix.Log;

namespace BriviVik.Modules.Entities.Services
{
    public static class CodePropertyExtensions
    {
        public static bool TryGetMinMovePriceByCodeId( this CNativeCodeProperty cp, NativeCodeID code, out double minMove, out string errorMsg )
        {
            minMove = 0;

            NativeError error = cp.GetMinMovePriceByCodeid(code, ref minMove);
            errorMsg = error.note;
            if ( !error.Succcess )
            {
                Logger.Error("无法获取合约：" + code.code + " 的最小变动价");
                minMove = 0.1;
                return false;
            }

            return true;
        }
    }
}
