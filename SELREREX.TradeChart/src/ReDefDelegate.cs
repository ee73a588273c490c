/*
 * Declares two void delegate types whose handlers receive only the sending object.
 */
using System.ComponentModel;

namespace SELREREX.TradeChart
{
   public delegate void PlotDeletedDelegate(object sender);

   public delegate void PlotPointChangedDelegate(object sender);
}
