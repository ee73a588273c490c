/*
 * Backs a dialog that edits ten text marks and a remark for one or more selected quote rows, then
 * writes them back to the stored code comments. InitData or InitDataClear loads the selection and
 * copies the first row's stored comment into the edited CodeComment. The MarkN and Remark setters
 * change that copy and tick the matching check flags. Eleven check flags live both in fields and
 * in dlistCheck, and LoadCheckBox scans the dictionary to keep the select-all flag in step. OkCmd
 * merges every checked mark and the chosen remark mode into each row's stored comment, saves them
 * in one batch and asks the view to close.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Common.Quote;
using BriviVik.Modules.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.ViewModel
{
    public class QuotesMarksViewModel : ViewModelCore
    {
        /// <summary>
        /// Rebuilt on each OK run with the comments to be saved, one per selected row.
        /// </summary>
        List<CodeCommentEntity> codeIDCommentList;
        CodeCommentEntity codeComment;
        /// <summary>
        /// Mirrors the eleven check flags by property name so LoadCheckBox can scan them; it must
        /// exist before any CheckMarkN setter runs, which is why the constructor fills it.
        /// </summary>
        private Dictionary<string, bool> dlistCheck;
        bool checkMark1 = false;
        bool checkMark2 = false;
        bool checkMark3 = false;
        bool checkMark4 = false;
        bool checkMark5 = false;
        bool checkMark6 = false;
        bool checkMark7 = false;
        bool checkMark8 = false;
        bool checkMark9 = false;
        bool checkMark10 = false;
        bool clearRemark = false;
        bool checkMarkall = false;
        private string codeName;
        private bool isAppend;
        private bool isCover;
        DelegateCommand okCmd;
        DelegateCommand cancelCmd;
        /// <summary>
        /// Rows passed to InitData or InitDataClear; stays null until one of them gets a non-null
        /// list, and while null, OK only closes the dialog.
        /// </summary>
        IList<TickDeepLevelEntity> ticks;

        /// <summary>
        /// Created lazily, so the MarkN and Remark getters never see a null comment, even before
        /// InitData loads one.
        /// </summary>
        public CodeCommentEntity CodeComment
        {
            get
            {
                return codeComment ?? ( codeComment = new CodeCommentEntity() );
            }
            set
            {
                codeComment = value;
                RaisePropertyChanged( nameof(CodeComment) );
            }
        }

        /// <summary>
        /// Editing a mark also checks it, so a typed value is selected for saving without the user
        /// ticking its box; Mark2 to Mark10 follow the same pattern.
        /// </summary>
        public string Mark1
        {
            get { return CodeComment.GetMark( 1 ); }
            set
            {
                CodeComment.SetMark( 1, value );
                RaisePropertyChanged( nameof(Mark1) );
                CheckMark1 = true;
            }
        }

        public string Mark2
        {
            get { return CodeComment.GetMark( 2 ); }
            set
            {
                CodeComment.SetMark( 2, value );
                RaisePropertyChanged( nameof(Mark2) );
                CheckMark2 = true;
            }
        }

        public string Mark3
        {
            get { return CodeComment.GetMark( 3 ); }
            set
            {
                CodeComment.SetMark( 3, value );
                RaisePropertyChanged( nameof(Mark3) );
                CheckMark3 = true;
            }
        }

        public string Mark4
        {
            get { return CodeComment.GetMark( 4 ); }
            set
            {
                CodeComment.SetMark( 4, value );
                RaisePropertyChanged( nameof(Mark4) );
                CheckMark4 = true;
            }
        }

        public string Mark5
        {
            get { return CodeComment.GetMark( 5 ); }
            set
            {
                CodeComment.SetMark( 5, value );
                RaisePropertyChanged( nameof(Mark5) );
                CheckMark5 = true;
            }
        }

        public string Mark6
        {
            get { return CodeComment.GetMark( 6 ); }
            set
            {
                CodeComment.SetMark( 6, value );
                RaisePropertyChanged( nameof(Mark6) );
                CheckMark6 = true;
            }
        }

        public string Mark7
        {
            get { return CodeComment.GetMark( 7 ); }
            set
            {
                CodeComment.SetMark( 7, value );
                RaisePropertyChanged( nameof(Mark7) );
                CheckMark7 = true;
            }
        }

        public string Mark8
        {
            get { return CodeComment.GetMark( 8 ); }
            set
            {
                CodeComment.SetMark( 8, value );
                RaisePropertyChanged( nameof(Mark8) );
                CheckMark8 = true;
            }
        }

        public string Mark9
        {
            get { return CodeComment.GetMark( 9 ); }
            set
            {
                CodeComment.SetMark( 9, value );
                RaisePropertyChanged( nameof(Mark9) );
                CheckMark9 = true;
            }
        }

        public string Mark10
        {
            get { return CodeComment.GetMark( 10 ); }
            set
            {
                CodeComment.SetMark( 10, value );
                RaisePropertyChanged( nameof(Mark10) );
                CheckMark10 = true;
            }
        }

        public string Remark
        {
            get
            {
                return CodeComment.Remark;
            }
            set
            {
                CodeComment.Remark = value;
                RaisePropertyChanged( nameof(Remark) );
                // Only picks a mode when the user has chosen none: a multi-row selection defaults
                // to appending, while a single row or no rows defaults to replacing. For example,
                // with three rows an edit sets IsAppend.
                if (!isAppend && !isCover)
                {
                    if (ticks != null && ticks.Count > 1)
                        IsAppend = true;
                    else
                        IsCover = true;
                }
            }
        }

        /// <summary>
        /// Write-only; any value assigned here just selects every flag through CheckMarkAll, and
        /// the value itself is discarded.
        /// </summary>
        public string MarkAll
        {
            set
            {
                RaisePropertyChanged( nameof( MarkAll ) );
                CheckMarkAll = true;
            }
        }

        public bool CheckMark1
        {
            get { return checkMark1; }
            set
            {
                checkMark1 = value;
                // Keeps the dictionary in step before LoadCheckBox recomputes the select-all
                // field.
                dlistCheck["CheckMark1"] = value;
                // LoadCheckBox writes checkMarkall directly, so CheckMarkAll gets no change
                // notification from here.
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark1));
            }
        }

        public bool CheckMark2
        {
            get { return checkMark2; }
            set
            {
                checkMark2 = value;
                dlistCheck["CheckMark2"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark2));
            }
        }

        public bool CheckMark3
        {
            get { return checkMark3; }
            set
            {
                checkMark3 = value;
                dlistCheck["CheckMark3"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark3));
            }
        }

        public bool CheckMark4
        {
            get { return checkMark4; }
            set
            {
                checkMark4 = value;
                dlistCheck["CheckMark4"] = value;
                LoadCheckBox();
                    RaisePropertyChanged(nameof(CheckMark4));
            }
        }

        public bool CheckMark5
        {
            get { return checkMark5; }
            set
            {
                checkMark5 = value;
                dlistCheck["CheckMark5"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark5));
            }
        }

        public bool CheckMark6
        {
            get { return checkMark6; }
            set
            {
                checkMark6 = value;
                dlistCheck["CheckMark6"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark6));
            }
        }

        public bool CheckMark7
        {
            get { return checkMark7; }
            set
            {
                checkMark7 = value;
                dlistCheck["CheckMark7"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark7));
            }
        }

        public bool CheckMark8
        {
            get { return checkMark8; }
            set
            {
                checkMark8 = value;
                dlistCheck["CheckMark8"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark8));
            }
        }

        public bool CheckMark9
        {
            get { return checkMark9; }
            set
            {
                checkMark9 = value;
                dlistCheck["CheckMark9"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark9));
            }
        }

        public bool CheckMark10
        {
            get { return checkMark10; }
            set
            {
                checkMark10 = value;
                dlistCheck["CheckMark10"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(CheckMark10));
            }
        }

        public bool ClearRemark
        {
            get { return clearRemark; }
            set
            {
                clearRemark = value;
                dlistCheck["ClearRemark"] = value;
                LoadCheckBox();
                RaisePropertyChanged(nameof(ClearRemark));
            }
        }

        /// <summary>
        /// Setting true or false pushes the same value to all eleven flags; each of those setters
        /// reruns LoadCheckBox, which leaves checkMarkall equal to the value given.
        /// </summary>
        public bool CheckMarkAll
        {
            get { return checkMarkall; }
            set
            {
                checkMarkall = value;
                if (checkMarkall)
                {
                    ResetChecked( true );
                }
                else
                {
                    ResetChecked( false );
                }
                RaisePropertyChanged( nameof(CheckMarkAll) );
            }
        }

        public string CodeName
        {
            get { return codeName; }
            private set { codeName = value; RaisePropertyChanged( nameof( CodeName ) ); }
        }

        /// <summary>
        /// IsAppend and IsCover are kept opposite: setting either one also sets the other to its
        /// negation, and both raise notifications. For example, IsCover = false makes IsAppend
        /// true.
        /// </summary>
        public bool IsAppend
        {
            get { return isAppend; }
            set
            {
                isAppend = value;
                isCover = !value;
                RaisePropertyChanged(nameof(IsAppend));
                RaisePropertyChanged(nameof(IsCover));
            }
        }

        public bool IsCover
        {
            get { return isCover; }
            set
            {
                isCover = value;
                isAppend = !value;
                RaisePropertyChanged(nameof(IsCover));
                RaisePropertyChanged(nameof(IsAppend));
            }
        }
        /// <summary>
        /// Both commands are created once on first access and reused afterwards.
        /// </summary>
        public DelegateCommand OkCmd
        {
            get { return okCmd ?? ( okCmd = new DelegateCommand( OkCmdExecute ) ); }
        }

        public DelegateCommand CancelCmd
        {
            get { return cancelCmd ?? ( cancelCmd = new DelegateCommand( CancelCmdExecute ) ); }
        }

        public QuotesMarksViewModel()
        {
            CheckBoxInit();
        }
        /// <summary>
        /// A null list is ignored and leaves earlier state alone. One row starts with every flag
        /// checked, several rows with every flag cleared. CodeName is the single symbol name or all
        /// names joined with commas, e.g. "A,B". Only the first row's stored comment is loaded; if
        /// it is missing or has no marks, CodeComment keeps its current values.
        /// </summary>
        public void InitData( IList<TickDeepLevelEntity> ticks )
        {
            if ( ticks == null )
            {
                return;
            }
            this.ticks = ticks;
            // An empty list is still stored but changes no flags or names.
            if ( ticks.Count > 0 )
            {
                ResetChecked( ticks.Count == 1 );
                this.CodeName = ticks.Count == 1 ? ticks.First().StrSymbolName : string.Join( ",", ( ticks.Select( x => x.StrSymbolName ) ).ToArray() );
                var currentComment =
                CodeCommentManager.GetCodeComment( ticks.First().CodeID.id );
                if ( currentComment == null || currentComment.Marks == null )
                {
                    return;
                }
                // Assigns marks straight onto the entity rather than through the MarkN setters, so
                // loading does not tick any check flag; ToList gives the dialog its own list.
                this.CodeComment.Marks = currentComment.Marks.ToList();
                this.CodeComment.Remark = currentComment.Remark;
            }
        }

        /// <summary>
        /// Same loading as InitData, except CodeName is left unchanged.
        /// </summary>
        public void InitDataClear( IList<TickDeepLevelEntity> ticks )
        {
            if ( ticks == null )
            {
                return;
            }
            this.ticks = ticks;
            if ( ticks.Count > 0 )
            {
                ResetChecked( ticks.Count == 1 );
                var currentComment =
                CodeCommentManager.GetCodeComment( ticks.First().CodeID.id );
                if ( currentComment == null || currentComment.Marks == null )
                {
                    return;
                }
                this.CodeComment.Marks = currentComment.Marks.ToList();
                this.CodeComment.Remark = currentComment.Remark;
            }
        }

        /// <summary>
        /// All entries start true, so until a flag is cleared the scan in LoadCheckBox reports
        /// select-all as true.
        /// </summary>
        private void CheckBoxInit()
        {
            dlistCheck = new Dictionary<string, bool>
            {
                {"CheckMark1",true},
                {"CheckMark2",true},
                {"CheckMark3",true},
                {"CheckMark4",true},
                {"CheckMark5",true},
                {"CheckMark6",true},
                {"CheckMark7",true},
                {"CheckMark8",true},
                {"CheckMark9",true},
                {"CheckMark10",true},
                {"ClearRemark",true}
            };
        }

        /// <summary>
        /// Sets checkMarkall to false at the first false entry and stops; if every entry is true,
        /// it ends true. For example, with only ClearRemark false the result is false.
        /// </summary>
        public void LoadCheckBox()
        {
            foreach ( var item in dlistCheck )
            {
                if ( !item.Value )
                {
                    checkMarkall = false;
                    return;
                }
                else
                {
                    checkMarkall = true;
                }
            }
        }

        /// <summary>
        /// Assigns through the properties, not the fields, so each flag updates dlistCheck, reruns
        /// LoadCheckBox and raises its own notification.
        /// </summary>
        void ResetChecked( bool isChecked )
        {
            this.CheckMark1 = isChecked;
            this.CheckMark2 = isChecked;
            this.CheckMark3 = isChecked;
            this.CheckMark4 = isChecked;
            this.CheckMark5 = isChecked;
            this.CheckMark6 = isChecked;
            this.CheckMark7 = isChecked;
            this.CheckMark8 = isChecked;
            this.CheckMark9 = isChecked;
            this.CheckMark10 = isChecked;
            this.ClearRemark = isChecked;
        }

        void OkCmdExecute()
        {
            if ( this.ticks != null )
            {
                this.codeIDCommentList = new List<CodeCommentEntity>();
                // Eleven flags: positions 0 to 9 are the mark boxes, and position 10 is true when
                // any remark option is chosen.
                var ischecked = new List<bool>() {
                    this.CheckMark1,
                    this.CheckMark2,
                    this.CheckMark3,
                    this.CheckMark4,
                    this.CheckMark5,
                    this.CheckMark6,
                    this.CheckMark7,
                    this.CheckMark8,
                    this.CheckMark9,
                    this.CheckMark10,
                    this.IsAppend || this.IsCover || this.ClearRemark
                        };
                // With nothing selected, the user gets a warning box and the dialog stays open.
                if (ischecked.All(it => !it))
                {
                    ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "请勾选要修改的标记或备注方式");
                    return;
                }
                foreach (var item in this.ticks)
                {
                    // Remark handling happens inside GetOrCreateComment, before any marks are
                    // copied.
                    var currentComment = GetOrCreateComment(item.CodeID.id);
                    // Each checked position i copies mark i+1 from the edited comment. For
                    // example, CheckMark3 at index 2 copies mark 3 onto every row's comment.
                    for (int index = 0; index < ischecked.Count; index++)
                    {
                        if (ischecked[index])
                        {
                            int markIndex = index + 1;
                            currentComment.SetMark(markIndex, this.CodeComment.GetMark(markIndex));
                        }
                    }
                    this.codeIDCommentList.Add(currentComment);
                }
                // All rows are saved in one call after the loop, so the whole batch is built
                // first.
                BriviVik.Common.Quote.CodeMarkHelper.SaveCodeComments(this.codeIDCommentList);
            }
            // Also reached when ticks is null, so OK then closes with a true result without saving
            // anything.
            OnClosingRequest(new DialogEventArgs(true));
        }

        /// <summary>
        /// Closes with a false result; nothing is saved and stored comments are untouched.
        /// </summary>
        void CancelCmdExecute()
        {
            OnClosingRequest( new DialogEventArgs( false ) );
        }

        /// <summary>
        /// Looks up the stored comment for one row. When none exists, a new one takes the edited
        /// remark as is, with an empty mark list. When one exists, IsAppend adds the edited remark
        /// after the stored one (e.g. "old" plus "new" gives "oldnew"), IsCover replaces it, and
        /// with neither chosen the stored remark is kept.
        /// </summary>
        CodeCommentEntity GetOrCreateComment( long codeId )
        {
            var currentComment = CodeCommentManager.GetCodeComment(codeId);
            if (currentComment == null)
            {
                currentComment = new CodeCommentEntity()
                {
                    CodeID = codeId,
                    Marks = new List<string>(),
                    Remark = this.CodeComment.Remark
                };
            }
            else if (IsAppend || IsCover)
            {
                currentComment.Remark = IsAppend
                    ? currentComment.Remark + this.CodeComment.Remark
                    : this.CodeComment.Remark;
            }
            return currentComment;
        }
    }
}
