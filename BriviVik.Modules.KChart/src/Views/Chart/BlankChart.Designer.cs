using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELREREX.TradeChart;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using CyvaNix.Common;
using ZenleTec.Modules.Interfaces.TradeUnit;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Interfaces;
using Microsoft.Practices.ServiceLocation;
using DevExpress.XtraBars;
using BriviVik.Modules.KChart.Models;

namespace BriviVik.Modules.KChart.Views.Chart
{
    partial class BlankChart
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private BarManager barManager;
        private PopupMenu popupMenuFormular;
        private BarButtonItem barBtnFormularProperty;
        private BarButtonItem barBtnFormularEditor;
        private BarButtonItem barBtnFormularDel;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.popupMenuFormular = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barBtnFormularProperty = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnFormularEditor = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnFormularDel = new DevExpress.XtraBars.BarButtonItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormular)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // popupMenuFormular
            // 
            this.popupMenuFormular.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnFormularProperty),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnFormularEditor),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnFormularDel)});
            this.popupMenuFormular.Manager = this.barManager;
            this.popupMenuFormular.Name = "popupMenuFormular";
            // 
            // barBtnFormularProperty
            // 
            this.barBtnFormularProperty.Caption = "[]属性设置";
            this.barBtnFormularProperty.Id = 34;
            this.barBtnFormularProperty.Name = "barBtnFormularProperty";
            this.barBtnFormularProperty.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnFormularProperty_ItemClick);
            // 
            // barBtnFormularEditor
            // 
            this.barBtnFormularEditor.Caption = "[]公式编辑";
            this.barBtnFormularEditor.Id = 35;
            this.barBtnFormularEditor.Name = "barBtnFormularEditor";
            this.barBtnFormularEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnFormularEditor_ItemClick);
            // 
            // barBtnFormularDel
            // 
            this.barBtnFormularDel.Caption = "删除[]";
            this.barBtnFormularDel.Id = 36;
            this.barBtnFormularDel.Name = "barBtnFormularDel";
            this.barBtnFormularDel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnFormularDel_ItemClick);
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barBtnFormularProperty,
            this.barBtnFormularEditor,
            this.barBtnFormularDel});
            this.barManager.MaxItemId = 90;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(800, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 600);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(800, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 600);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(800, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 600);
            // 
            // BlankChart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "BlankChart";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormular)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
