using System.ComponentModel;

namespace SELREREX.TradeChart
{
   /// <summary>
   /// Carries the System.ComponentModel change kind and the affected row index.
   /// </summary>
   public delegate void DataSourceChangedDelete(ListChangedType changedType,int newIndex);

   public delegate void PlotDeletedDelegate(object sender);

   public delegate void PlotPointChangedDelegate(object sender);
}
