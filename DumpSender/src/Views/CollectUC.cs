/*
 * A user control that lists dump files in a grid and passes a chosen subset to UploaderWrapper,
 * which writes to the save path that ExtraData supplies. At construction the list is filled from
 * the setting: each line of the file at JsonPath, then Main, then Second, where each entry is
 * either a .dmp file or a directory scanned for .dmp files. Add and Delete edit the bound
 * DumpFiles list, and Delete also passes each removed path to EnsureFileDeleted. The upload button
 * moves WorkStatus through NotWorking, Working and Cancelling, and every assignment re-runs
 * RefreshButtonStatus and raises WorkStatusChanged. The field cts is shared by the click that
 * starts a run and the later click that cancels it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DumpSender.Create;
using DumpSender.Settings;
using log4net;
using System.Windows.Forms.Controls;

namespace DumpSender.Views {
    /// <summary>
    /// Panel state lives in three places: the bound DumpFiles list, the grid selection and
    /// WorkStatus, and RefreshButtonStatus derives every button's state from them.
    /// </summary>
    internal class CollectUC : UserControl {
        readonly ArgCollectSetting setting;
        readonly ExtraData extraData;
        readonly IProgressControl progress;

        /// <summary>
        /// Null until the first run. WorkStatus turns Working before cts is assigned, but both
        /// happen before the first await, so a cancel click handled on the UI thread finds it set.
        /// </summary>
        CancellationTokenSource? cts;
        WorkStatus workStatus;

        /// <summary>
        /// One pattern serves three uses: the directory search, IsDumpFile's extension check and
        /// the Add dialog's DefaultExt.
        /// </summary>
        const string DumpParttern = "*.dmp";

        public CollectUC(ArgCollectSetting setting, ExtraData extraData, IProgressControl progress) {
            InitializeComponent();

            this.setting = setting;
            this.extraData = extraData;
            // Changes to ExtraData can make the save path blank or non-blank, so they re-run the
            // enable check for the upload button.
            this.extraData.PropertyChanged += ExtraData_PropertyChanged;

            this.progress = progress;

            // Must run before InitDataSource, because AutoGenerateColumns has to be off before
            // DataSource is assigned, or the grid would generate its own columns.
            InitGid();

            // The list must exist before InitDataSource fills and binds it.
            DumpFiles = new KeyBindingList<DumpFile>();
            InitDataSource();

            InitButtons();

            // Sets the first button state from the current workStatus and whatever files were
            // loaded.
            RefreshButtonStatus();
        }

        void ExtraData_PropertyChanged(object? sender, PropertyChangedEventArgs e) {
            RefreshButtonStatus();
        }

        void InitGid() {
            dgvFile.MultiSelect = true;
            dgvFile.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvFile.AutoGenerateColumns = false;
            dgvFile.SelectionChanged += DgvFile_SelectionChanged;

            // These names must match DumpFile properties; AutoGenerateColumns is off, so only
            // these four columns show.
            colLocation.DataPropertyName = "Dir";
            colFile.DataPropertyName = "Name";
            colSize.DataPropertyName = "Size";
            colCreateTime.DataPropertyName = "CreateTime";
        }

        private void DgvFile_SelectionChanged(object? sender, EventArgs e) {
            RefreshButtonStatus();
        }

        void InitButtons() {
            btnAdd.Click += BtnAdd_Click;
            btnDelete.Click += BtnDelete_Click;
            btnUpload.Click += BtnUpload_Click;
        }

        /// <summary>
        /// Shared by every instance; only upload errors are logged.
        /// </summary>
        static readonly ILog logger = LogManager.GetLogger(typeof(CollectUC));

        async void BtnUpload_Click(object? sender, EventArgs e) {
            switch (WorkStatus) {
                case WorkStatus.NotWorking:
                    // The selection is snapshotted before the grid is disabled, so this run
                    // uploads exactly these rows.
                    var files = GetSelectedFiles();
                    if (files.IsNullOrEmpty()) return;

                    // Setting Working before the await disables the grid and Add/Delete, and turns
                    // this button into Cancel.
                    WorkStatus = WorkStatus.Working;

                    try {
                        // Only the previous run's source is disposed here; the latest one stays
                        // alive until the next run.
                        cts?.Dispose();
                        cts = new CancellationTokenSource();
                        // Dumps on the created info is replaced by the selected paths.
                        var info = extraData.Create();

                        info.Dumps = files.Select(x => new DumpOne(x.FullPath)).ToArray();

                        await ToUpload(info);
                    } catch when (cts.Token.IsCancellationRequested) {
                        // Any exception thrown after a cancel request lands here, not only a
                        // cancellation exception, so it is reported as a user cancel and is not
                        // logged.
                        OnTaskCancel();
                    } catch (Exception ex) {
                        // Other failures are logged in full, and progress is reset with an error
                        // message.
                        logger.Fatal(ex.ToString());
                        progress.ZeroApply("运行过程发生错误");
                    } finally {
                        // The setter re-enables the grid and buttons, so every path out of a run,
                        // including a cancel, returns the panel to NotWorking.
                        WorkStatus = WorkStatus.NotWorking;
                    }

                    break;
                // A second click during a run only requests cancellation; the first click's
                // handler, still awaiting ToUpload, does the catch and reset.
                case WorkStatus.Working:
                    // Switching to Cancelling first disables the button, so further clicks cannot
                    // cancel twice.
                    WorkStatus = WorkStatus.Cancelling;
                    await CancellingTask();
                    break;
                // Already cancelling, and the button is disabled in this state, so any click that
                // arrives is ignored.
                case WorkStatus.Cancelling:
                    break;
                default:
                    break;
            }
        }

        public event EventHandler<WorkStatus>? WorkStatusChanged;
        /// <summary>
        /// Public to read, set only inside this control.
        /// </summary>
        public WorkStatus WorkStatus {
            get => workStatus;

            // Refreshes buttons and raises the event on every assignment, even when the value is
            // unchanged.
            private set {
                workStatus = value;
                RefreshButtonStatus();
                WorkStatusChanged?.Invoke(this, value);
            }
        }

        void OnTaskCancel() {
            progress.ZeroApply("用户取消运行");
        }

        async Task ToUpload(DumpInfo info) {
            progress.ZeroApply("准备打包中...");
            // The save path and token are read once here, so later edits to ExtraData do not
            // affect a run already in progress.
            var uploader = new UploaderWrapper(info, ZipFilePath, progress, cts!.Token);
            await uploader.RunAsync();
        }

        Task CancellingTask() {
            progress.StayApply("正在取消中...");
            // Cancel only signals the token. The Working click stays in its await until ToUpload
            // returns or throws, and its finally clause then resets the status.
            cts!.Cancel();

            // Everything above runs synchronously, so the awaiting click resumes at once.
            return TaskEx.CompletedTask;
        }

        string ZipFilePath => extraData.ZipSavePath;

        void RefreshButtonStatus() {
            // A value matching no case leaves every control as it was.
            switch (WorkStatus) {
                case WorkStatus.NotWorking:
                    btnUpload.Text = "打包";
                    // Needs both a selection and a non-blank save path; selection and ExtraData
                    // change events re-run this check.
                    btnUpload.Enabled = !GetSelectedFiles().IsNullOrEmpty()
                                        && !string.IsNullOrWhiteSpace(ZipFilePath);

                    dgvFile.Enabled = true;

                    btnAdd.Enabled = true;
                    btnDelete.Enabled = true;
                    break;
                case WorkStatus.Working:
                    btnUpload.Text = "取消";
                    btnUpload.Enabled = true;

                    // Disabling the grid freezes the selection while the run uses the snapshot.
                    dgvFile.Enabled = false;

                    btnAdd.Enabled = false;
                    btnDelete.Enabled = false;
                    break;
                case WorkStatus.Cancelling:
                    btnUpload.Text = "取消中...";
                    btnUpload.Enabled = false;

                    dgvFile.Enabled = false;

                    btnAdd.Enabled = false;
                    btnDelete.Enabled = false;
                    break;
            }
        }

        void InitDataSource() {
            // With no setting, the grid never gets its DataSource.
            if (setting == null) {
                return;
            }

            List<DumpFile> files = new();

            // Files are gathered in a local list first, so they can all be added inside one
            // BatchUpdate.
            void DoWithFile(DumpFile x) => DumpFiles.Add(x);

            void InitList() {
                // Each line of this file is treated as one path, and blank lines are skipped in
                // DealRawPath.
                var path = setting.JsonPath;

                // A missing list file is not an error; Main and Second are still read.
                if (!File.Exists(path)) return;

                File.ReadAllLines(path)
                    .ForEach(DealRawPath);
            }

            void DealRawPath(string rawPath) {
                if (string.IsNullOrWhiteSpace(rawPath)) {
                    return;
                }

                var path = ToFullPath(rawPath);

                // An explicit file is taken only with a .dmp extension; a directory is scanned at
                // its top level only. A path listed more than once adds its files once per
                // listing.
                if (File.Exists(path) && IsDumpFile(path)) {
                    files.Add(new DumpFile(path));
                } else if (Directory.Exists(path)) {
                    Directory.GetFiles(path, DumpParttern, SearchOption.TopDirectoryOnly)
                        .ForEach(x => files.Add(new DumpFile(x)));
                }
            }

            InitList();

            // A null or blank Main or Second is skipped by the whitespace check. Grid order
            // follows read order: list file, then Main, then Second.
            DealRawPath(setting.Main);
            DealRawPath(setting.Second);

            if (files.IsNotEmpty()) {
                using (DumpFiles.BatchUpdate()) {
                    files.ForEach(DoWithFile);
                }
            }

            // The list is bound only after the batch completes, so the grid starts from the full
            // set.
            dgvFile.DataSource = DumpFiles;
        }

        /// <summary>
        /// Drops the leading "*" to get ".dmp" and ignores case, so "a.DMP" matches.
        /// </summary>
        static bool IsDumpFile(string path) => path.EndsWith(DumpParttern.Substring(1), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Trims spaces and semicolons at both ends, e.g. " C:\dumps;" becomes "C:\dumps". A
        /// relative path resolves against the current directory.
        /// </summary>
        static string ToFullPath(string p) => Path.GetFullPath(p.Trim(' ', ';'));

        /// <summary>
        /// The grid's data source, created in the constructor. When setting is null it stays empty
        /// and unbound.
        /// </summary>
        public KeyBindingList<DumpFile> DumpFiles { get; }

        /// <summary>
        /// ToArray takes a snapshot, so callers can remove rows from DumpFiles while iterating
        /// without the selection shifting underneath them.
        /// </summary>
        public IEnumerable<DumpFile> GetSelectedFiles() => dgvFile.SelectedRows.Cast<DataGridViewRow>()
                                           .Select(x => x.DataBoundItem)
                                           .Cast<DumpFile>()
                                           .ToArray();

        void BtnDelete_Click(object? sender, EventArgs e) {
            var files = GetSelectedFiles();
            // The snapshot is an array, so a click with no selection stops here.
            if (files.IsEmpty()) {
                return;
            }

            using (DumpFiles.BatchUpdate()) {
                // All rows are removed and files deleted inside a single batch, one item at a
                // time.
                files.ForEach(x => {
                    DumpFiles.Remove(x);
                    // Besides dropping the row, this calls EnsureFileDeleted on the dump's path.
                    x.FullPath.EnsureFileDeleted();
                });
            }
        }

        /// <summary>
        /// Chosen files are appended with no duplicate check, so the same file can appear twice.
        /// </summary>
        void BtnAdd_Click(object? sender, EventArgs e) {
            var dlg = new OpenFileDialog() {
                Title = "选择Dump文件",
                Multiselect = true,
                Filter = "dump文件|*.dmp",
                DefaultExt = DumpParttern,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
            };

            // A cancelled dialog leaves the list unchanged.
            if (dlg.ShowDialog() != DialogResult.OK) {
                return;
            }

            using (DumpFiles.BatchUpdate()) {
                dlg.FileNames.ForEach(x => DumpFiles.Add(new DumpFile(x)));
            }
        }

        IContainer? components = null;
        TableLayoutPanel tableLayoutPanel1;
        DataGridView dgvFile;
        TableLayoutPanel tableLayoutPanel2;
        Button btnDelete;
        Button btnAdd;
        Button btnUpload;
        DataGridViewTextBoxColumn colCreateTime;
        DataGridViewTextBoxColumn colFile;
        DataGridViewTextBoxColumn colLocation;
        DataGridViewTextBoxColumn colSize;

        /// <summary>
        /// Releases the designer container when disposing explicitly, then lets the base class
        /// dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout has two columns: the grid fills the left column, and a fixed 80-pixel right
        /// column stacks Add and Delete at the top. A stretching empty row sits between them and
        /// Upload, which stays at the bottom. The Name, Dir, Size and CreateTime columns are
        /// read-only and bound in InitGid.
        /// </summary>
        void InitializeComponent() {
            tableLayoutPanel1 = new TableLayoutPanel();
            dgvFile = new DataGridView();
            tableLayoutPanel2 = new TableLayoutPanel();
            btnDelete = new Button();
            btnAdd = new Button();
            btnUpload = new Button();
            colCreateTime = new DataGridViewTextBoxColumn();
            colFile = new DataGridViewTextBoxColumn();
            colLocation = new DataGridViewTextBoxColumn();
            colSize = new DataGridViewTextBoxColumn();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)dgvFile).BeginInit();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();

            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            tableLayoutPanel1.Controls.Add(dgvFile, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(533, 228);
            tableLayoutPanel1.TabIndex = 0;

            dgvFile.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvFile.Columns.AddRange(new DataGridViewColumn[] { colCreateTime, colFile, colLocation, colSize });
            dgvFile.Dock = DockStyle.Fill;
            dgvFile.Location = new Point(3, 3);
            dgvFile.Name = "dgvFile";
            dgvFile.RowTemplate.Height = 23;
            dgvFile.Size = new Size(447, 222);
            dgvFile.TabIndex = 0;

            tableLayoutPanel2.AutoSize = true;
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(btnDelete, 0, 1);
            tableLayoutPanel2.Controls.Add(btnAdd, 0, 0);
            tableLayoutPanel2.Controls.Add(btnUpload, 0, 3);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(453, 0);
            tableLayoutPanel2.Margin = new Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 4;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel2.Size = new Size(80, 228);
            tableLayoutPanel2.TabIndex = 1;

            btnDelete.Location = new Point(3, 33);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(74, 23);
            btnDelete.TabIndex = 0;
            btnDelete.Text = "删除";
            btnDelete.UseVisualStyleBackColor = true;

            btnAdd.Location = new Point(3, 3);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(74, 23);
            btnAdd.TabIndex = 1;
            btnAdd.Text = "添加...";
            btnAdd.UseVisualStyleBackColor = true;

            btnUpload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnUpload.Location = new Point(3, 201);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new Size(74, 23);
            btnUpload.TabIndex = 3;
            btnUpload.Text = "打包";
            btnUpload.UseVisualStyleBackColor = true;

            colCreateTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colCreateTime.HeaderText = "创建时间";
            colCreateTime.Name = "colCreateTime";
            colCreateTime.ReadOnly = true;
            colCreateTime.Width = 78;

            colFile.HeaderText = "文件";
            colFile.Name = "colFile";
            colFile.ReadOnly = true;
            colFile.Width = 215;

            colLocation.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colLocation.HeaderText = "位置";
            colLocation.Name = "colLocation";
            colLocation.ReadOnly = true;
            colLocation.Width = 54;

            colSize.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colSize.HeaderText = "大小";
            colSize.Name = "colSize";
            colSize.ReadOnly = true;
            colSize.Width = 54;

            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanel1);
            Margin = new Padding(0);
            Name = "CollectUC";
            Size = new Size(533, 228);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)dgvFile).EndInit();
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
