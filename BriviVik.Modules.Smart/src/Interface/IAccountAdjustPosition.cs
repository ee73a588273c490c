/*
 * View contract for adjusting account positions, adding one prompt display to the shared
 * place-order view members.
 */
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Trader.Interface;
using torsafen;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IAccountAdjustPosition : IBasePlaceOrderCommonView, IUserControl
    {

        void ShowAdjustPlaceOrderPrompt();
    }
}
