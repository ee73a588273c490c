/*
 * Shows code-type position summaries in a left panel and a position list in a right panel, with a
 * splitter between them. The constructor flag picks the history or the real-time variant of both
 * lists. Init links the two lists in both directions. Display toggles raised by the right list
 * update the left list's view model, and code-type checks on the left list filter the right list.
 * Both child view models join one ganged view model, which clears its groups and then selects one.
 * SetData fills the left list first, so its checked code types can become the right list's filter
 * before the positions arrive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Mvvm;
using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Rpt.Views;
using torsafen;
using CyvaNix.Common;

namespace DalnoTia.Modules.Account.View.DataList
{
    public partial class CodeTypePositionListUc : BaseUserControl
    {
        /// <summary>
        /// Left-panel list, created once in Init as HistoryCodeTypePositionList or
        /// CodeTypePositionList, depending on the history flag.
        /// </summary>
        private BaseCodeTypePositionList codeTypePositionsList;
        public BaseCodeTypePositionList CodeTypePositionsList => this.codeTypePositionsList;

        /// <summary>
        /// Right-panel list, whose variant (history or real) always matches the left list's.
        /// </summary>
        private ViewModel.DataList.IPositionList positionList;
        public ViewModel.DataList.IPositionList PositionList => this.positionList;

        /// <summary>
        /// Remembered left-panel width, never below 50, restored when the code-type column is shown
        /// again; for example, a panel dragged to 30 and then hidden is stored as 50.
        /// </summary>
        private int colLeftWidth;

        private BaseGangedViewModel viewModel;

        public BaseGangedViewModel ViewModel
        {
            get
            {
                // The view model is created lazily on first access through the setter, so Init can
                // add sub-models and the base control shares the same model.
                return viewModel ?? ( ViewModel = new BaseGangedViewModel() );
            }
            private set
            {
                viewModel = value;
                base.ViewModel = viewModel;
            }
        }

        public CodeTypePositionListUc()
            : this( false )
        {
        }
        /// <summary>
        /// InitializeComponent must run before Init, because Init adds the lists to the designer's
        /// panels; the width is then read from the designer layout, 540 by default.
        /// </summary>
        public CodeTypePositionListUc(bool bHistory)
        {
            InitializeComponent();
            Init( bHistory );
            this.colLeftWidth = this.panelLeft.Width < 50 ? 50 : this.panelLeft.Width;
        }

        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            this.codeTypePositionsList.HandleAccountFilter( tradeAccountList );
        }

        private void Init( bool bHistory )
        {
            ModuleItemInfo = ( ModuleItemConstant.CodeTypePositionList.Clone() as ModuleItem );
            // The vertical splitter is drawn by SplitterExtension instead of the default look; the
            // paint handler ignores senders that are not Splitters.
            splitter1.Paint += ( o, e ) =>
            {
                var splitter = o as Splitter;
                if(splitter == null) return;
                SplitterExtension.SplitterVerticalPaint(splitter, e);
            };

            // Children are built only while the left list is null, so a repeated Init would not
            // add duplicate controls or handlers.
            if( this.codeTypePositionsList == null )
            {
                if( bHistory )
                {
                    this.codeTypePositionsList = new HistoryCodeTypePositionList { Dock = DockStyle.Fill };
                    this.panelLeft.Controls.Add( this.codeTypePositionsList);
                    var historyPositionList = new HistoryPositionList( EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future, true ) { Dock = DockStyle.Fill };
                    this.positionList = historyPositionList;
                    historyPositionList.CodeTypeDisplayChanged += RealPositionList_CodeTypeDisplayChanged;
                    historyPositionList.CoveredPositionDisplayChanged += RealPositionList_CoveredPositionDisplayChanged;
                    historyPositionList.NotFillDisplayChanged += RealPositionList_NotFillDisplayChanged;
                    this.panelRight.Controls.Add(historyPositionList);
                }
                else
                {
                    this.codeTypePositionsList = new CodeTypePositionList { Dock = DockStyle.Fill };
                    this.panelLeft.Controls.Add( this.codeTypePositionsList );
                    var realPositionList = new PositionList( EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future, true ) { Dock = DockStyle.Fill };
                    this.positionList = realPositionList;
                    realPositionList.CodeTypeDisplayChanged += RealPositionList_CodeTypeDisplayChanged;
                    realPositionList.CoveredPositionDisplayChanged += RealPositionList_CoveredPositionDisplayChanged;
                    realPositionList.NotFillDisplayChanged += RealPositionList_NotFillDisplayChanged;
                    this.panelRight.Controls.Add( realPositionList );
                }
                this.positionList.IsShowCodeTypePosition = true;
                // Both sub-models are added before the group commands run, so the cancel and the
                // select apply to both lists together.
                this.ViewModel.SubGangedViewModelList.Add( this.codeTypePositionsList.ViewModel );
                this.ViewModel.SubGangedViewModelList.Add( this.positionList.GetControlModel() );
                this.ViewModel.CancelAllGroupCmd.Execute( null );
                // History views join GangedGroup3 and real-time views join GangedGroup1.
                this.ViewModel.SelectGroupCmd.Execute( bHistory ? GroupID.GangedGroup3 : GroupID.GangedGroup1 );
                this.codeTypePositionsList.ViewModel.CodeTypeChecked += new EventHandler<ViewModel.DataList.CodeTypeCheckedEventArgs>( ViewModel_CodeTypeChecked );
                this.positionList.ShowCodeTypeChanged += new EventHandler( PositionList_ShowCodeTypeChanged );
            }
            ControlAppearance.ControlAutoSize( this, false, false, false, false );
        }

        /// <summary>
        /// Mirrors the right list's not-filled toggle into the left list's view model, then reloads
        /// the left list.
        /// </summary>
        void RealPositionList_NotFillDisplayChanged(object sender, CheckedEventArgs e)
        {
            var showItem = e.IsChecked;
            codeTypePositionsList.ViewModel.IsShowNotFill = showItem;
            codeTypePositionsList.ViewModel.RefreshData();
        }
        /// <summary>
        /// Same pattern as above, for the covered-position toggle.
        /// </summary>
        void RealPositionList_CoveredPositionDisplayChanged(object sender, CheckedEventArgs e)
        {
            var showItem = e.IsChecked;
            codeTypePositionsList.ViewModel.IsShowCoveredPosition = showItem;
            codeTypePositionsList.ViewModel.RefreshData();
        }
        /// <summary>
        /// The right list's filter is reapplied only while code-type filtering is on and the left
        /// list has rows. The left panel is then shown at the remembered width, or hidden after its
        /// current width is saved.
        /// </summary>
        void RealPositionList_CodeTypeDisplayChanged( object sender, CheckedEventArgs e )
        {
            var showItem = e.IsChecked;
            if( positionList.IsShowCodeTypePosition && codeTypePositionsList.ViewModel.CodeTypePositionList.Count > 0 )
            {
                positionList.FilterPositionByCustomCodeType( codeTypePositionsList.ViewModel.CheckedCodeTypeList );
            }
            if( showItem )
            {
                panelLeft.Width = this.colLeftWidth;
                splitter1.Visible = panelLeft.Visible = true;
            }
            else
            {
                this.colLeftWidth = panelLeft.Width < 50 ? 50 : panelLeft.Width;
                splitter1.Visible = panelLeft.Visible = false;
            }
        }
        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Does nothing until Init has created the lists. The right list gets the checked code
        /// types before its data, so its first load is already filtered.
        /// </summary>
        public void SetData( List<CapitalEntity> lsCapitals, List<TradeEntity> lsTrades, List<PositionSizeEntity> lsDatas, SourceMode scMode)
        {
            if( this.codeTypePositionsList != null )
            {
                codeTypePositionsList.SetData( lsCapitals,  lsTrades, lsDatas );
                this.positionList.SetFilterCodeTypeList( this.codeTypePositionsList.ViewModel.CheckedCodeTypeList );
                this.positionList.SetData( lsDatas, scMode );
            }
        }
        /// <summary>
        /// Both lists receive the same chosen account, so they stay in step.
        /// </summary>
        public void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc)
        {
            this.codeTypePositionsList.SetChoseTradeAccount(choseTradeAcc);
            this.positionList.SetChoseTradeAccount(choseTradeAcc);
        }
        /// <summary>
        /// Returns without acting if the control is disposed or cleared, or not yet placed on a
        /// form. Otherwise it posts the filter through BeginInvoke, so it runs later on the UI
        /// thread. positionList is checked for null again at that time.
        /// </summary>
        private void ViewModel_CodeTypeChecked( object sender, ViewModel.DataList.CodeTypeCheckedEventArgs e )
        {            
            if(IsDisposed || IsCleared)
            {
                return;
            }
            if(ParentForm == null)
            {
                return;
            }
            BeginInvoke( new Action( () =>
            {
                if( positionList == null )
                    return;
                positionList.FilterPositionByCustomCodeType(e.CheckedCodeTypeList);
            } ) );
        }
        /// <summary>
        /// A null EventArgs skips the refresh, so only raised events reload the left list.
        /// </summary>
        private void PositionList_ShowCodeTypeChanged(object sender, EventArgs e)
        {
            if(positionList == null)
            {
                return;
            }
            if (e != null)
            {
                CodeTypePositionsList.ViewModel.RefreshData();
            }
        }

        /// <summary>
        /// Null-conditional calls let this run before the lists exist.
        /// </summary>
        public void SetDisplayType( EDisplayType displayType )
        {
            CodeTypePositionsList?.SetDisplayType( displayType );
            PositionList?.SetDisplayType( displayType );
        }
        /// <summary>
        /// The width is given in unscaled units and converted with DpiW. Zero or a negative width
        /// hides the left panel, but the splitter and the remembered width are left untouched.
        /// </summary>
        public void SetCodeTypeSize(int width)
        {
            if(width > 0)
            {
                this.panelLeft.Visible = true;
                this.panelLeft.Width = Win32Helper.DpiW( (double)width );
            }
            else
            {
                this.panelLeft.Visible = false;
            }
        }

        public void SetEnablePatternFilter()
        {
            this.PositionList.IsEnablePatternFilter = true;
        }

        /// <summary>
        /// Converts the pixel width back to unscaled units by dividing by ScaleX; for example, 300
        /// pixels at a ScaleX of 1.5 returns 200.
        /// </summary>
        public int GetCodeTypeSize()
        {
            return (int)( this.panelLeft.Width / Win32Helper.ScaleX );
        }

        /// <summary>
        /// Sets the flag on this control and on the left list. The right list gets it only when it
        /// derives from BaseUserControl.
        /// </summary>
        public void HideMenuShortcutKey()
        {
            IsHideMenuShortcutKey = true;
            this.codeTypePositionsList.IsHideMenuShortcutKey = true;
            BaseUserControl colu = this.positionList as BaseUserControl;
            if (colu != null)
            {
                colu.IsHideMenuShortcutKey = true;
            }
        }
    }    
}
