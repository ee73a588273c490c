using torsafen;
using BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
}
