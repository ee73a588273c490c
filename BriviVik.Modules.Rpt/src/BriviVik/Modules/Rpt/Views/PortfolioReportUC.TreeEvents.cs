/*
 * Serves the tree list events of the portfolio report view. It loads child rows only when a node
 * is first expanded, shows the context menu, and toggles expand-all from an icon in the Seq column
 * header. It also opens a detail report on double-click, fills the footer from
 * ControlModel.TotalReportData, and colours numeric cells green or red by sign. BeforeExpand reads
 * and updates htCacheTreeListNode, whose entries keep the child data, the created nodes and an
 * IsLoadChild flag. RemoveControlEventHandler unsubscribes the timer, tree list and collection
 * handlers and clears the model's callbacks.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;

using ZenleTec.Modules.Entities.Rpt;
using CyvaNix.Common;
using DevExpress.XtraEditors;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.Rpt.Views
{
   public partial class PortfolioReportUC : BaseUserControl, ICleanup, IWorkspacePart, IActivate
   {
      /// <summary>
      /// Unsubscribes the timer, tree list and CombiRptList handlers, stops the timer, and sets the
      /// model's two refresh callbacks to null.
      /// </summary>
      private void RemoveControlEventHandler()
      {
         // The Tick handler is removed before Stop, so a tick raised after this point is not
         // handled here.
         timer.Tick -= Timer_Tick;
         timer.Stop();

         tlSpace.GetCustomSummaryValue -= TlSpace_GetCustomSummaryValue;
         tlSpace.NodeCellStyle -= TlSpace_NodeCellStyle;
         tlSpace.CustomDrawFooterCell -= TlSpace_CustomDrawFooterCell;
         tlSpace.MouseDoubleClick -= TlSpace_MouseDoubleClick;
         tlSpace.BeforeExpand -= TlSpace_BeforeExpand;
         tlSpace.MouseUp -= TlSpace_MouseUp;

         // Leaving this subscription in place would keep the model's collection calling back into
         // this control.
         ControlModel.CombiRptList.CollectionChanged -= CombiRptList_CollectionChanged;

         // Clearing both actions leaves the model without delegates for refreshing totals and
         // column texts.
         ControlModel.RefreshTotalAction = null;
         ControlModel.RefreshNColTextsAction = null;
      }

      /// <summary>
      /// Outline nodes get their children added only on the first expand. A Tag of another type, or
      /// an ID missing from the cache, lets the node expand with the children it already has.
      /// </summary>
      private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
      {
         if (e.Node != null && e.Node.Tag != null)
         {
            if (e.Node.Tag is COutlineTreeUnitReportData)
            {
               COutlineTreeUnitReportData data = e.Node.Tag as COutlineTreeUnitReportData;
               // An outline node not in the cache has nothing to load, so the expand goes ahead
               // unchanged.
               if (!htCacheTreeListNode.ContainsKey(data.ID))
               {
                  return;
               }

               var tmpNodeInfo = htCacheTreeListNode[data.ID];
               // IsLoadChild stops a second expand from adding the same children again.
               if (!tmpNodeInfo.IsLoadChild)
               {
                  // BeginUnboundLoad and EndUnboundLoad wrap the adds so they happen as one batch;
                  // the flag is set only after the batch ends.
                  tlSpace.BeginUnboundLoad();
                  foreach (var item in tmpNodeInfo.Childs)
                  {
                     // Each child becomes a row built by treeListUIHelper.ConvertToRowData under
                     // the cached parent node. The row is tagged with its data object, and the new
                     // node is written back to the cache entry.
                     TreeListNode addNode = tmpNodeInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(item.Value.Data));
                     addNode.Tag = item.Value.Data;
                     item.Value.Node = addNode;
                  }
                  tlSpace.EndUnboundLoad();
                  tmpNodeInfo.IsLoadChild = true;
               }
            }
         }
      }

      /// <summary>
      /// A right click on a row or cell shows cmSpace at the cursor. A left click on the Seq header
      /// acts as an expand/collapse-all toggle when it lands on the icon strip, and turns sorting
      /// back on when it lands elsewhere on that header.
      /// </summary>
      private void TlSpace_MouseUp(object sender, MouseEventArgs e)
      {
         // With no model, the context menu and the header toggle are both ignored.
         if (ControlModel == null)
         {
            return;
         }

         var hitPoint = new Point(e.X, e.Y);
         var hi = tlSpace.CalcHitInfo(hitPoint);

         if (e.Button == MouseButtons.Right)
         {
            if (hi.HitInfoType == HitInfoType.Row || hi.HitInfoType == HitInfoType.Cell)
            {
               cmSpace.Show(tlSpace, hitPoint);
            }
            // Right clicks end here even when no menu is shown.
            return;
         }

         if (e.Button == MouseButtons.Left && hi.Column != null && hi.HitInfoType == HitInfoType.Column)
         {
            if (string.Compare(hi.Column.FieldName, "Seq") == 0)
            {
               // The icon strip starts 2 pixels inside the header's left edge and is 16 pixels
               // wide and as tall as the header. For a header with Left = 100, clicks with X from
               // 102 to 117 hit it, because Rectangle.Contains excludes the right edge.
               ColumnInfo ci = tlSpace.ViewInfo.ColumnsInfo[hi.Column];
               Rectangle imageRectangle = new Rectangle(
                  ci.Bounds.Left + 2, ci.Bounds.Top,
                  16, ci.Bounds.Height);

               if (imageRectangle.Contains(hitPoint))
               {
                  // AllowSort stays false until a later click on the header outside the strip sets
                  // it back to true.
                  hi.Column.OptionsColumn.AllowSort = false;
                  // The command runs first and IsExpand is read afterwards, so the image and the
                  // tree follow the model's state after the command. ImageIndex 1 marks expanded
                  // and ImageIndex 0 marks collapsed.
                  ControlModel.ExpandAllTradeUnitCommand.Execute(null);
                  if (ControlModel.IsExpand)
                  {
                     hi.Column.ImageIndex = 1;
                     tlSpace.ExpandAll();
                  }
                  else
                  {
                     hi.Column.ImageIndex = 0;
                     tlSpace.CollapseAll();
                  }
               }
               else
               {
                  hi.Column.OptionsColumn.AllowSort = true;
               }
            }
         }
      }

      private void SetExpandImage(bool expand)
      {
      }

      /// <summary>
      /// Only left double-clicks with a model present open a detail report. The footer opens the
      /// total's report, a row or cell opens the report of its node, and any other hit is ignored.
      /// </summary>
      private void TlSpace_MouseDoubleClick(object sender, MouseEventArgs e)
      {
         if (e.Button != MouseButtons.Left)
         {
            return;
         }

         if (ControlModel == null)
         {
            return;
         }

         // Hit testing here goes through ViewInfo.GetHitTest at the mouse location, not
         // CalcHitInfo as in MouseUp.
         TreeListHitTest hit = tlSpace.ViewInfo.GetHitTest(e.Location);
         if (hit.HitInfoType == HitInfoType.SummaryFooter)
         {
            // The footer row stands for the whole portfolio, so it opens TotalReportData.
            OpenDetailReport(ControlModel.TotalReportData);
         }
         else if (hit.RowInfo != null)
         {
            switch (hit.HitInfoType)
            {
               case HitInfoType.Cell:
               case HitInfoType.Row:
                  {
                     if (hit.Node == null)
                     {
                        return;
                     }

                     // A top-level node opens its own Tag, and a child node opens its parent's
                     // Tag. Only one level is climbed, so a grandchild opens its direct parent's
                     // report, not the root's.
                     object reportData = hit.Node.ParentNode == null ? hit.Node.Tag : hit.Node.ParentNode.Tag;
                     if (reportData != null)
                     {
                        OpenDetailReport(reportData);
                     }
                  }
                  break;
            }
         }
      }

      /// <summary>
      /// Supplies each footer cell's value by the column's FieldName, which must match a case
      /// exactly. Descriptive columns get an empty string, UnitName gets the model's total name,
      /// and every numeric column gets the TotalReportData member of the same name. With no model
      /// or no total, no value is set at all.
      /// </summary>
      private void TlSpace_GetCustomSummaryValue(
          object sender, GetCustomSummaryValueEventArgs e)
      {
         if (ControlModel == null || ControlModel.TotalReportData == null)
         {
            return;
         }

         switch (e.Column.FieldName)
         {
            // Seq, GroupName, strFormulas, strDataSrc and strTime get empty strings, so the footer
            // shows nothing under these text columns.
            case "Seq":
               {
                  e.CustomValue = string.Empty;
               }
               break;
            case "GroupName":
               {
                  e.CustomValue = string.Empty;
               }
               break;
            case "UnitName":
               {
                  // The UnitName footer cell is the only text one that gets content, read from
                  // ReadTotalUnitName.
                  e.CustomValue = ControlModel.ReadTotalUnitName();
               }
               break;
            case "strFormulas":
               {
                  e.CustomValue = string.Empty;
               }
               break;
            case "strDataSrc":
               {
                  e.CustomValue = string.Empty;
               }
               break;
            case "strTime":
               {
                  e.CustomValue = string.Empty;
               }
               break;
            // From here on, each case copies the TotalReportData member named like the column. A
            // new numeric column needs its own case here, or its footer stays unset.
            case "dInitCapital":
               {
                  e.CustomValue = ControlModel.TotalReportData.dInitCapital;
               }
               break;
            case "dNetValue":
               {
                  e.CustomValue = ControlModel.TotalReportData.dNetValue;
               }
               break;
            case "dNetProfit":
               {
                  e.CustomValue = ControlModel.TotalReportData.dNetProfit;
               }
               break;
            case "dAnnualYieldRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dAnnualYieldRate;
               }
               break;
            case "dMaxAvgPositionLever":
               {
                  e.CustomValue = ControlModel.TotalReportData.dMaxAvgPositionLever;
               }
               break;
            case "dMaxAvgPositionValue":
               {
                  e.CustomValue = ControlModel.TotalReportData.dMaxAvgPositionValue;
               }
               break;
            case "dMaxRetracement":
               {
                  e.CustomValue = ControlModel.TotalReportData.dMaxRetracement;
               }
               break;
            case "dNetValueMaxRetracementRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dNetValueMaxRetracementRate;
               }
               break;
            case "dSharpRatio":
               {
                  e.CustomValue = ControlModel.TotalReportData.dSharpRatio;
               }
               break;
            case "dRevenueRiskRatio":
               {
                  e.CustomValue = ControlModel.TotalReportData.dRevenueRiskRatio;
               }
               break;
            case "dAdjustProfitRiskRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dAdjustProfitRiskRate;
               }
               break;
            case "nTradeCount":
               {
                  e.CustomValue = ControlModel.TotalReportData.nTradeCount;
               }
               break;
            case "dWinRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dWinRate;
               }
               break;
            case "dAvgNetProfit":
               {
                  e.CustomValue = ControlModel.TotalReportData.dAvgNetProfit;
               }
               break;
            case "dAvgNetProfitRateByOpenValue":
               {
                  e.CustomValue = ControlModel.TotalReportData.dAvgNetProfitRateByOpenValue;
               }
               break;
            case "dTotalGain":
               {
                  e.CustomValue = ControlModel.TotalReportData.dTotalGain;
               }
               break;
            case "dTotalLoss":
               {
                  e.CustomValue = ControlModel.TotalReportData.dTotalLoss;
               }
               break;
            case "dGainLossRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dGainLossRate;
               }
               break;
            case "dProfitFactor":
               {
                  e.CustomValue = ControlModel.TotalReportData.dProfitFactor;
               }
               break;
            case "dGainRateFactorByOpenValue":
               {
                  e.CustomValue = ControlModel.TotalReportData.dGainRateFactorByOpenValue;
               }
               break;
            case "dGainLossRateRatioByOpenValue":
               {
                  e.CustomValue = ControlModel.TotalReportData.dGainLossRateRatioByOpenValue;
               }
               break;
            case "dOddsRateByOpenValue":
               {
                  e.CustomValue = ControlModel.TotalReportData.dOddsRateByOpenValue;
               }
               break;
            case "dDayAvgYieldRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dDayAvgYieldRate;
               }
               break;
            case "dWeekAvgYieldRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dWeekAvgYieldRate;
               }
               break;
            case "dMonthAvgYieldRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dMonthAvgYieldRate;
               }
               break;
            case "dDayMaxLossRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dDayMaxLossRate;
               }
               break;
            case "dWeekMaxLossRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dWeekMaxLossRate;
               }
               break;
            case "dMonthMaxLossRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dMonthMaxLossRate;
               }
               break;
            case "dDayMaxGainRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dDayMaxGainRate;
               }
               break;
            case "dWeekMaxGainRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dWeekMaxGainRate;
               }
               break;
            case "dMonthMaxGainRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dMonthMaxGainRate;
               }
               break;
            case "dN1AvgYieldRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN1AvgYieldRate;
               }
               break;
            case "dN2AvgYieldRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN2AvgYieldRate;
               }
               break;
            case "dN3AvgYieldRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN3AvgYieldRate;
               }
               break;
            case "dN1MaxLossRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN1MaxLossRate;
               }
               break;
            case "dN2MaxLossRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN2MaxLossRate;
               }
               break;
            case "dN3MaxLossRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN3MaxLossRate;
               }
               break;
            case "dN1MaxGainRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN1MaxGainRate;
               }
               break;
            case "dN2MaxGainRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN2MaxGainRate;
               }
               break;
            case "dN3MaxGainRate":
               {
                  e.CustomValue = ControlModel.TotalReportData.dN3MaxGainRate;
               }
               break;
            case "dTradeCost":
               {
                  e.CustomValue = ControlModel.TotalReportData.dTradeCost;
               }
               break;
            case "nTradeDays":
               {
                  e.CustomValue = ControlModel.TotalReportData.nTradeDays;
               }
               break;
            // Field names not listed above leave CustomValue as the event provided it.
            default:
               break;
         }
      }

      /// <summary>
      /// Colours numeric cells: negative values green, positive red, and values NormalCommon.IsZero
      /// treats as zero keep the default colour. Each column group has its own tolerance. The
      /// (double) cast unboxes the cell value, so these columns must hold boxed doubles; a null
      /// throws NullReferenceException and another type throws InvalidCastException.
      /// </summary>
      private void TlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
      {
         string textValue = e.Column.FieldName;
         switch (textValue)
         {
            case "Seq":
               break;
            case "GroupName":
               break;
            case "UnitName":
               break;
            case "strFormulas":
               break;
            case "strDataSrc":
               break;
            case "strTime":
               break;
            case "dNetValue":
               {
                  // Net value is judged against 1, not 0. For example, 1.25 gives 0.25 and is red,
                  // while 0.9 gives -0.1 and is green. A value IsZero accepts within 1e-05 of 1
                  // keeps the default colour.
                  var dataValue = (double)e.Node.GetValue(e.Column.AbsoluteIndex) - 1D;
                  if (NormalCommon.IsZero(dataValue, 1e-05))
                  {
                     break;
                  }
                  if (dataValue < 0)
                  {
                     e.Appearance.ForeColor = Color.Green;
                  }
                  else
                  {
                     e.Appearance.ForeColor = Color.Red;
                  }
               }
               break;
            case "dMaxAvgPositionLever":
            case "dSharpRatio":
            case "dRevenueRiskRatio":
            case "dAdjustProfitRiskRate":
               {
                  // Leverage and risk ratios are tested directly against zero with the tight 1e-05
                  // tolerance.
                  var dataValue = (double)e.Node.GetValue(e.Column.AbsoluteIndex);
                  if (NormalCommon.IsZero(dataValue, 1e-05))
                  {
                     break;
                  }
                  if (dataValue < 0)
                  {
                     e.Appearance.ForeColor = Color.Green;
                  }
                  else
                  {
                     e.Appearance.ForeColor = Color.Red;
                  }
               }
               break;
            case "dNetProfit":
            case "dAnnualYieldRate":
            case "dMaxAvgPositionValue":
            case "dMaxRetracement":
            case "dNetValueMaxRetracementRate":
            case "dAvgNetProfit":
            case "dAvgNetProfitRateByOpenValue":
            case "dDayAvgYieldRate":
            case "dWeekAvgYieldRate":
            case "dMonthAvgYieldRate":
            case "dN1AvgYieldRate":
            case "dN2AvgYieldRate":
            case "dN3AvgYieldRate":
               {
                  // Profit, yield and retracement columns use the looser 0.001 tolerance, so
                  // smaller magnitudes that IsZero accepts at that tolerance are not coloured.
                  var dataValue = (double)e.Node.GetValue(e.Column.AbsoluteIndex);
                  if (NormalCommon.IsZero(dataValue, 0.001))
                  {
                     break;
                  }
                  if (dataValue < 0)
                  {
                     e.Appearance.ForeColor = Color.Green;
                  }
                  else
                  {
                     e.Appearance.ForeColor = Color.Red;
                  }
               }
               break;
            case "dProfitFactor":
            case "dGainRateFactorByOpenValue":
               {
                  // The two factor columns use a 0.0001 tolerance, between the other two groups.
                  var dataValue = (double)e.Node.GetValue(e.Column.AbsoluteIndex);
                  if (NormalCommon.IsZero(dataValue, 0.0001))
                  {
                     break;
                  }
                  if (dataValue < 0)
                  {
                     e.Appearance.ForeColor = Color.Green;
                  }
                  else
                  {
                     e.Appearance.ForeColor = Color.Red;
                  }
               }
               break;
            // These columns, and any field name not listed, keep the default appearance whatever
            // their sign.
            case "dTotalGain":
               break;
            case "dTotalLoss":
               break;
            case "dTradeCost":
               break;
            case "dOddsRateByOpenValue":
               break;
            case "nTradeCount":
               break;
            case "dWinRate":
               break;
            case "dGainLossRate":
               break;
            case "dGainLossRateRatioByOpenValue":
               break;
            case "nTradeDays":
               break;
            case "dInitCapital":
               break;
            default:
               break;
         }
      }

      /// <summary>
      /// Sets the colour for a whole-number value. Zero is set to black explicitly rather than left
      /// at the default, negative is green and positive is red.
      /// </summary>
      private void FormatNumbericColor(long dataValue, GetCustomNodeCellStyleEventArgs e)
      {
         if (dataValue == 0)
         {
            e.Appearance.ForeColor = Color.Black;
            return;
         }
         if (dataValue < 0)
         {
            e.Appearance.ForeColor = Color.Green;
         }
         else
         {
            e.Appearance.ForeColor = Color.Red;
         }
      }

      /// <summary>
      /// Decides zero with NormalCommon.RoundIsZero and the given digit count, then applies the
      /// same black, green and red scheme as the long overload.
      /// </summary>
      private void FormatNumbericColor(double dataValue, int digit, GetCustomNodeCellStyleEventArgs e)
      {
         if (NormalCommon.RoundIsZero(dataValue, digit))
         {
            e.Appearance.ForeColor = Color.Black;
            return;
         }
         if (dataValue < 0)
         {
            e.Appearance.ForeColor = Color.Green;
         }
         else
         {
            e.Appearance.ForeColor = Color.Red;
         }
      }
   }
}
