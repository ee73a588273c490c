/*
 * Keeps a single non-modal find/replace window for an owner form and routes its buttons to the
 * active tactic document. The first ShowFind or ShowReplace builds the window through the module
 * service and seeds the shared search model with the selected text. Later calls only refresh that
 * text and show or activate the existing window. The window's search and replace callbacks fire
 * document actions on whichever document view model is active at the moment of the click. Closing
 * the window drops the reference so the next show builds a new one, while HideControl and
 * ActiveControl hide and restore it without destroying it.
 */
namespace ZenleTec.Modules.Tactic.Views
{
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class TBFindReplaceEventArgs : EventArgs
    {
        public Form Owner { get; set; }

        public string SelectedText { get; set; }
    }

    /// <summary>
    /// 查找/替换窗口打开时显示的页
    /// </summary>
    public enum EFindReplaceMode
    {
        EFindReplaceMode_Find,
        EFindReplaceMode_Replace,
    }

    public class TBFindReplaceDisplayEventArgs : EventArgs
    {
        public string SelectedText { get; set; }

        public EFindReplaceMode DisplayMode { get; set; }
    }


    internal class TBFindReplaceManager
    {
        public TBFindReplaceManager(Form owner)
        {
            this.Owner = owner;
        }

        /// <summary>
        /// Resolved from the service locator when the manager is constructed, since field
        /// initializers run before the constructor body; the handlers read its
        /// ActivedDocumentViewModel at each click, so they follow document switches.
        /// </summary>
        ZenleTec.Modules.Tactic.Views.TacticViewModel tacticViewModel = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Tactic.Views.TacticViewModel>();

        public Form Owner { get; private set; }

        #region Show Find/Replace

        /// <summary>
        /// Null until the first show and again after the window closes; EnsureFindReplaceTextUC
        /// treats null as the signal to build a new window.
        /// </summary>
        Form findReplaceForm;
        FindReplaceTextUC findReplaceTextUC;

        /// <summary>
        /// Ensures the window exists, shows it if hidden or activates it if already visible, and
        /// then switches the control to its find page.
        /// </summary>
        public void ShowFind(string selectedText)
        {
            EnsureFindReplaceTextUC(selectedText);

            if (!findReplaceForm.Visible)
            {
                findReplaceForm.Show();
            }
            else
            {
                findReplaceForm.Activate();
            }

            if (findReplaceTextUC != null)
                findReplaceTextUC.ShowFind();
        }

        /// <summary>
        /// Same sequence as ShowFind, ending on the replace page.
        /// </summary>
        public void ShowReplace(string selectedText)
        {
            EnsureFindReplaceTextUC(selectedText);

            if (!findReplaceForm.Visible)
            {
                findReplaceForm.Show();
            }
            else
            {
                findReplaceForm.Activate();
            }

            if (findReplaceTextUC != null)
                findReplaceTextUC.ShowReplace();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates the window on first use. Otherwise it copies a non-empty selection into the
        /// search text only when the two differ, so an empty selection keeps the previous search.
        /// Either way the window counts as active for ActiveControl and HideControl.
        /// </summary>
        private void EnsureFindReplaceTextUC(string selectedText)
        {
            if (this.findReplaceForm == null)
            {
                this.CreateForm(selectedText);
            }
            else if (!string.IsNullOrEmpty(selectedText))
            {
                if (string.Compare(this.findReplaceTextUC.ViewModel.SearchModel.SearchText, selectedText) != 0)
                {
                    findReplaceTextUC.ViewModel.SearchModel.SearchText = selectedText;
                }
            }
            IsActived = true;
        }

        private void CreateForm(string selectedText)
        {
            var tacticManagerService = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();

            this.findReplaceTextUC = new FindReplaceTextUC();
            var viewModel = this.findReplaceTextUC.ViewModel;

            if (!string.IsNullOrEmpty(selectedText))
            {
                tacticManagerService.SearchModel.SearchText = selectedText;
            }

            // Both Init calls receive the same service-owned search model, so the text seeded
            // above and any later edits are shared with the tactic manager service.
            viewModel.Init(tacticManagerService.SearchModel, HandleFindNext, HandleFindPre);
            viewModel.Init(tacticManagerService.SearchModel, HandleSearchNext, HandleReplaceSingle, HandleReplaceAll);

            // A non-modal tool window owned by Owner, kept off the taskbar and placed by
            // HandlePosition instead of by the default start position.
            var formOptions = new BriviVik.Common.Interface.FormOptions("查找", this.findReplaceTextUC.Size, true, this.Owner);
            formOptions.ShowDialog = false;
            formOptions.ShowInTaskbar = false;
            formOptions.StartPosition = FormStartPosition.Manual;
            formOptions.Init = new System.Action<object>(this.HandlePosition);

            this.findReplaceForm = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowUserControl(this.findReplaceTextUC, formOptions);
            this.findReplaceForm.FormClosed += FmFind_FormClosed;
        }

        /// <summary>
        /// Clearing the field makes the next ShowFind or ShowReplace build a fresh window.
        /// </summary>
        private void FmFind_FormClosed(object sender, FormClosedEventArgs e)
        {
            findReplaceForm.FormClosed += new FormClosedEventHandler(FmFind_FormClosed);
            findReplaceForm = null;
        }


        /// <summary>
        /// Places the window near the owner's top-right area. For an owner at (100, 50) sized
        /// 1000x700 and a 400x300 window, x = 100 + 1000 - 400 - 250 = 450, which becomes 430 after
        /// the 20-pixel margin. y = 50 + 700 - 300 = 450 is not negative, so y becomes 50 + 50 =
        /// 100, then 140. A computed x under 20 snaps to 0, and a negative y becomes 0 before the
        /// 40 is added.
        /// </summary>
        private void HandlePosition(object sender)
        {
            // set the window size/position
            var form = sender as Form;
            if (form != null)
            {
                if (form.Owner == null)
                {
                    return;
                }
                var wnd = form.Owner;

                form.StartPosition = FormStartPosition.Manual;

                var pLoc = wnd.Location;

                // An owner hosted in an MDI client has a location relative to that client, so it
                // is converted with PointToScreen before the arithmetic.
                if (wnd.Parent != null && wnd.Parent is MdiClient)
                {
                    pLoc = wnd.PointToScreen(pLoc);
                }

                var x = pLoc.X + wnd.Size.Width - form.Width - 250;
                if (x < 20) x = 0;
                else
                    x -= 20;

                var y = pLoc.Y + wnd.Size.Height - form.Height;
                if (y < 0) y = 0;
                else
                    y = pLoc.Y + 50;

                y += 40;

                form.Left = x;
                form.Top = y;
            }
        }

        /// <summary>
        /// Each handler passes its command as an EDocumentAction to the active document view model;
        /// HandleFindNext sends the same SearchNext action as this one.
        /// </summary>
        private void HandleSearchNext()
        {
            this.tacticViewModel.ActivedDocumentViewModel.Fire(ZenleTec.Modules.Interfaces.EDocumentAction.SearchNext);
        }

        private void HandleFindPre()
        {
            this.tacticViewModel.ActivedDocumentViewModel.Fire(ZenleTec.Modules.Interfaces.EDocumentAction.FindPre);
        }

        private void HandleFindNext()
        {
            
            this.tacticViewModel.ActivedDocumentViewModel.Fire(ZenleTec.Modules.Interfaces.EDocumentAction.SearchNext);
        }

        private void HandleReplaceSingle()
        {
            this.tacticViewModel.ActivedDocumentViewModel.Fire(ZenleTec.Modules.Interfaces.EDocumentAction.ReplaceSingle);
        }

        private void HandleReplaceAll()
        {
            this.tacticViewModel.ActivedDocumentViewModel.Fire(ZenleTec.Modules.Interfaces.EDocumentAction.ReplaceAll);
        }

        #endregion

        #region Activate/Hide

        /// <summary>
        /// True while the window is meant to be shown; HideControl clears it, and ActiveControl or
        /// any show request sets it.
        /// </summary>
        private bool IsActived;
        /// <summary>
        /// Does nothing when no window exists. Otherwise the window is brought up, activated if
        /// already visible or shown if hidden, and the flag is set.
        /// </summary>
        public void ActiveControl()
        {
            if (this.findReplaceForm == null)
                return;

            if (this.IsActived)
            {
                if (this.findReplaceForm.Visible)
                {
                    this.findReplaceForm.Activate();
                }
                else
                {
                    this.findReplaceForm.Show();
                }
            }
            else
            {
                this.findReplaceForm.Show();

                this.IsActived = true;
            }
        }

        /// <summary>
        /// Hides only when the window is marked active and still exists, so a second call does
        /// nothing; the window object is kept for ActiveControl.
        /// </summary>
        public void HideControl()
        {
            if (this.IsActived)
            {
                if (findReplaceForm != null)
                {
                    this.IsActived = false;
                    this.findReplaceForm.Hide();
                }
            }
        }
        #endregion
    }
}
