/*
 * Shows a horizontal strip of indicator codes that the user can click to select and remove with
 * the Delete key. AddIndicator and DelIndicator edit the indicator list by code and request a
 * repaint. Each paint first lays out a title rectangle for every indicator in CalcInfo, then draws
 * the texts at those rectangles and fills the selected one. OnMouseDown hit-tests against the
 * rectangles from the last paint. OnKeyDown passes the current selection to DeleteIndicatorAction
 * and leaves any removal to that callback.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Collections.Generic;
using SELREREX.TradeChart;
using CyvaNix.Common;
using BriviVik.Modules.KChart.Models;
using System.Linq;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class BlankChartToolPanel : UserControl
    {
        /// <summary>
        /// Invoked on the Delete key with the current selection, which is null when nothing is
        /// selected; the panel removes nothing itself, so the handler must drop the indicator, for
        /// instance through DelIndicator.
        /// </summary>
        public Action<Indicator> DeleteIndicatorAction;

        /// <summary>
        /// 当前选中
        /// </summary>
        private Indicator currentSelectedInd;
        public Indicator CurrentSelectedInd
        {
            get
            {
                return currentSelectedInd;
            }
        }

        /// <summary>
        /// 绘制图形的资源
        /// </summary>
        private Font indFont = new Font(NormalCommon.AppFontFamily, 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
        private SolidBrush indBrush = new SolidBrush(Color.White);
        /// <summary>
        /// White at alpha 100 of 255, so the selection highlight lets the title text show through.
        /// </summary>
        private SolidBrush indFillBrush = new System.Drawing.SolidBrush(Color.FromArgb(100, 255, 255, 255));

        /// <summary>
        /// 指标列表
        /// </summary>
        private List<Indicator> indicatorList = new List<Indicator>();
        public List<Indicator> IndicatorList
        {
            get
            {
                return indicatorList;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BlankChartToolPanel()
        {
        }

        /// <summary>
        /// 删除指定的指标
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        public void DelIndicator(CIndicatorInfo cIndicatorGraph)
        {
            // Matching is by ID against the info's Code; when nothing matches, the method returns
            // without a repaint.
            Indicator indicatorOld = IndicatorList.Find(it => it.ID == cIndicatorGraph.Code);

            if (indicatorOld == null)
            {
                return;
            }

            //删除
            IndicatorList.Remove(indicatorOld);
            Invalidate();
        }

        /// <summary>
        /// 添加指标, 已存在则不添加
        /// </summary>
        /// <param name="cIndicatorGraph"></param>
        public void AddIndicator(CIndicatorGraph cIndicatorGraph)
        {
            // Duplicates are detected by ID, so an indicator whose Code is already listed is
            // ignored even if its name or parameters differ.
            Indicator indicatorOld = IndicatorList.Find(it => it.ID == cIndicatorGraph.Indicatorinfo.Code);

            if (indicatorOld != null)
            {
                return;
            }

            // The code is passed for both of the first two constructor arguments; the methods here
            // match on ID and draw Code.
            Indicator indicator = new Indicator(cIndicatorGraph.Indicatorinfo.Code, cIndicatorGraph.Indicatorinfo.Code, cIndicatorGraph.Indicatorinfo.Name, cIndicatorGraph.Indicatorinfo.ParamString);

            if (indicator != null)
            {
                //添加
                IndicatorList.Add(indicator);
            }

            Invalidate();
        }

        /// <summary>
        /// 绘制整个控件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Layout must run before drawing, because DrawIndicator places text at the
            // TitleRectangle values that CalcInfo has just set.
            CalcInfo(e.Graphics);

            DrawIndicator(e.Graphics);
        }

        /// <summary>
        /// 计算位置
        /// </summary>
        /// <param name="g"></param>
        private void CalcInfo(Graphics g)
        {
            //从左向右
            int x = 0;
            int y = 4;

            foreach (Indicator item in IndicatorList)
            {
                //间距
                x += 12;

                // Each title takes a 12 px gap plus its measured width; for widths 30 and 40 the
                // rectangles start at X = 12 and X = 54, and x ends at 94, since the extra 2 px of
                // rectangle width is not added to x.
                SizeF size = g.MeasureString(item.Code, indFont);
                item.TitleRectangle.X = x;
                item.TitleRectangle.Y = y - 2;//向上偏移2像素
                item.TitleRectangle.Width = (int)size.Width + 2;//宽度增加两个像素，增大可选中范围
                item.TitleRectangle.Height = Math.Max(18, (int)size.Height + 2);//高度增加两个像素，增大可选中范围

                //累加
                x += (int)size.Width;
            }
        }

        /// <summary>
        /// 绘制指标
        /// </summary>
        /// <param name="g"></param>
        private void DrawIndicator(Graphics g)
        {
            int x = 0;

            // Items are drawn in list order at their laid-out positions; the selected one is
            // matched by reference and gets the translucent fill before its text is drawn.
            foreach (Indicator item in IndicatorList)
            {
                SizeF size = g.MeasureString(item.Code, indFont);

                //有选中的指标
                if (currentSelectedInd == item)
                {
                    //高亮显示
                    g.FillRectangle(indFillBrush, item.TitleRectangle);
                }

                //绘制
                g.DrawString(item.Code, indFont, indBrush, new Point(item.TitleRectangle.X, item.TitleRectangle.Y));
                x += (int)size.Width;
            }
        }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Hit-testing uses the rectangles from the most recent paint; Find returns the first
            // listed indicator containing the point, and a click outside every title clears the
            // selection.
            base.OnMouseDown(e);

            //如果点击的是标题，选中相应的内容
            Indicator indicator = IndicatorList.Find(it => it.TitleRectangle.Contains(e.Location));

            //选中的指标发生变化
            if (indicator != null)
            {
                currentSelectedInd = indicator;
            }
            else
            {
                //没有选择
                currentSelectedInd = null;
            }

            // Repaint so the highlight follows the new selection.
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Delete)
            {
                if (DeleteIndicatorAction != null)
                {
                    DeleteIndicatorAction(currentSelectedInd);
                }
            }
        }
    }
}
