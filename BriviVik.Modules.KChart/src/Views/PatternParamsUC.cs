  /*
   * Edits the parameters of a pattern's tactic settings in three areas: rows of radio buttons for
   * direction parameters, a panel of grouped parameters, and a grid for the rest. In each group, a
   * radio button picks an item and inline editors set that item's options. Init copies each kept
   * parameter into m_dtNewOldParams, pairing a working copy with its original, and every control
   * in the view edits only the copies. Load wires the grid and checkbox events once and triggers
   * the first build; CkbShowAllParam_CheckedChanged then rebuilds all three areas from the
   * dictionary whenever Init, the checkbox, RefreshParams or an import asks. SetOK copies working
   * values back onto the originals, SaveAsDefault hands them to the pattern creator service, and
   * Import/Export move them through CSV files.
   */
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;
  using DevExpress.Utils;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Controls;
  using DevExpress.XtraEditors.Repository;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;
  using BriviVik.Common;
  using BriviVik.Common.Interface;
  using BriviVik.Modules.Common;
  using ZenleTec.Modules.Entities.StrategyCreator;
  using ZenleTec.Modules.Entities.Tactic;
  using ZenleTec.Modules.Entities.TradeUnit;
  using ZenleTec.Modules.Interfaces.StrategyCreator;
  using ZenleTec.Services.Tactic;
  using torsafen;
  using BriviVik.Modules.Entities;
  using CyvaNix.Common;
  using Microsoft.Practices.ServiceLocation;
  using ZenleTec.Modules.Entities.Insert;
  using ZenleTec.Modules.Interfaces.Insert;
  
  namespace BriviVik.Modules.KChart.Views
  {
      public partial class PatternParamsUC : UserControl
      {
          /// <summary>
          /// Source pattern passed to Init; SaveAsDefault reads its StrategyName and Author to load
          /// the stored rule property.
          /// </summary>
          private CPatternItem m_SrcPatternItem = null;
          /// <summary>
          /// Optional unit model from Init; when it reports RunStatuComplete, SetOK refuses to
          /// apply edits.
          /// </summary>
          private PatternUnitModel m_SrcUnitModel = null;
          /// <summary>
          /// Parameter waiting for a symbol from the goods picker opened by ShowEditor;
          /// HandleSymbolEdit writes the first picked symbol into it and then clears it, so later
          /// callbacks have no effect.
          /// </summary>
          private CTacticsParameter currentEditParameter;
          /// <summary>
          /// Grid data source, assigned in Load. The rebuild clears and refills this same
          /// collection instead of replacing it, so the grid binding stays valid across rebuilds.
          /// </summary>
          public ObservableCollection<CTacticsParameter> PatternParams { get; set; } = new ObservableCollection<CTacticsParameter>();
          /// <summary>
          /// Lookup editor that GvParams_CustomRowCellEditForEditing swaps into the Value cell for
          /// enum parameters; its items come from cmbDataList.
          /// </summary>
          private RepositoryItemLookUpEdit cmbRepositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
          /// <summary>
          /// Shared list behind cmbRepositoryItem, refilled with the focused row's enum values each
          /// time a cell editor is requested.
          /// </summary>
          private BindingList<string> cmbDataList = new BindingList<string>();
          /// <summary>
          /// Tactic settings from Init, never null after Init; grid popups search it for the
          /// setting that owns an original parameter to get its StrategyCode.
          /// </summary>
          private List<CTacticSetting> m_lsSettings = new List<CTacticSetting>();
          /// <summary>
          /// Direction parameters currently shown as radio rows; replaced by each rebuild and read
          /// by ResetTradeSideTableLayout.
          /// </summary>
          private List<CParamDescInfo> listTradeSideParam = new List<CParamDescInfo>();
          /// <summary>
          /// Group parameters currently shown; the rebuild replaces it only when it rebuilds the
          /// group controls, and compares its OptionsCount against the next build's count.
          /// </summary>
          private CGroupParameterManager groupParameterManager = new CGroupParameterManager();
  
          /// <summary>
          /// Maps each working copy (key) to a CParamDescInfo holding the original parameter with
          /// its tactic code and author. UI edits change only the keys; originals change only in
          /// SetOK.
          /// </summary>
          private Dictionary<CTacticsParameter, CParamDescInfo> m_dtNewOldParams = new Dictionary<CTacticsParameter, CParamDescInfo>();
          /// <summary>
          /// Controls built per direction parameter (its LinkLabel, then its radio buttons), kept
          /// so the next rebuild can detach their handlers and clear their tags.
          /// </summary>
          private Dictionary<CParamDescInfo, List<Control>> cacheSideParamControlDic = new Dictionary<CParamDescInfo, List<Control>>();
          /// <summary>
          /// Same bookkeeping for the group panel, keyed by group name; Dictionary.Add throws if
          /// two groups in one build share a name.
          /// </summary>
          private Dictionary<string, List<Control>> cacheGroupParamControlDic = new Dictionary<string, List<Control>>();
  
          /// <summary>
          /// Unscaled row height in pixels for direction rows and label sizes; it is always
          /// multiplied by ScaleY before use.
          /// </summary>
          private const int ROWHEIGHT = 21;
  
          public PatternParamsUC()
          {
              InitializeComponent();
  
              // Overrides the designer's AutoScroll setting for the direction table.
              this.tlpTradeSide.AutoScroll = false;
  
              // Grid and checkbox wiring waits for Load.
              Load += PatternParamSettingUC_Load;
  
              // DPI factors are read once here; every runtime size below multiplies by them.
              ScaleX = Win32Helper.ScaleX;
              ScaleY = Win32Helper.ScaleY;
  
              this.cmbRepositoryItem.DataSource = this.cmbDataList;
              this.cmbRepositoryItem.BestFitMode = BestFitMode.BestFitResizePopup;
              // Hides the in-place lookup editor as soon as a value is chosen from it.
              this.cmbRepositoryItem.EditValueChanged += (obj, args) =>
              {
                  ((obj as LookUpEdit)).Visible = false;
              };
          }
  
          #region 属性定义
          /// <summary>
          /// Public and settable, so a caller may replace the Win32Helper factors before any
          /// controls are built.
          /// </summary>
          public float ScaleX { get; set; }
          public float ScaleY { get; set; }
  
          /// <summary>
          /// 是否只读
          /// </summary>
          public bool IsReadOnly { get; private set; } = false;
          /// <summary>
          /// 描述参数是否无法选择涨或跌
          /// </summary>
          public bool IsSideReadOnly { get; private set; } = false;
          /// <summary>
          /// 是否涨跌参数无需显示并考虑方向
          /// </summary>
          public bool IsSideHide { get; private set; } = false;
          /// <summary>
          /// 编辑系统运行的模型
          /// </summary>
          public bool IsRunningParam { get; private set; } = false;
          /// <summary>
          /// 系统运行模型是否可以编辑，即动态参数，由控件加载时候的参数决定，本变量只是为保存变量的方便
          /// </summary>
          public bool IsDynamicModify { get; private set; } = false;
          #endregion
  
          #region 参数初始化接口
          /// <summary>
          /// Loads a pattern's settings and builds the view. Parameters CPatternItem flags as
          /// default-hidden are skipped, and default volume parameters are skipped unless
          /// showVolumeParam is true. bReadOnly also makes the direction radios read-only and
          /// forces IsRunningParam to false, so a read-only view never counts as running.
          /// </summary>
          public void Init(CPatternItem patternItem, List<CTacticSetting> lsSettings, bool ShowAllParam, bool bReadOnly = false, bool bSideReadOnly = false, bool bRunning = false, bool showVolumeParam = false, PatternUnitModel uintModel = null, bool bSideHide = false)
          {
              m_SrcPatternItem = patternItem;
              m_SrcUnitModel = uintModel;
              //不可编辑的
              IsReadOnly = bReadOnly;
              //描述参数是否可以选择涨跌
              IsSideReadOnly = IsReadOnly || bSideReadOnly;
              //涨跌描述参数是否不显示有关方向判断
              IsSideHide = bSideHide;
              //是否是可编辑系统运行的模型
              IsRunningParam = bReadOnly ? false : bRunning;
              // Clearing first lets Init be called again; copies from an earlier call, with any
              // edits not yet applied by SetOK, are dropped.
              m_dtNewOldParams.Clear();
              this.m_lsSettings = lsSettings ?? new List<CTacticSetting>();
              // Null settings and settings with a null parameter list are skipped by the
              // null-conditional calls.
              m_lsSettings?.ForEach(item => item?.Parameters?.ForEach(x =>
              {
                  if (!CPatternItem.IsDefaultHideParam(x))
                  {
                      if (showVolumeParam || !CPatternItem.IsDefaultVolumeParam(x.DataType, x.Name, ETraderVolumeRule.UserDefVolume))
                        this.m_dtNewOldParams.Add(new CTacticsParameter(x), new CParamDescInfo() { Parameter = x, TacitcCode = item.StrategyCode, Author = item.Master?.Author });
                      
                  }
              }));
              if (ShowAllParam)
              {
                  // An unchecked box refreshes through the CheckedChanged handler, but only once
                  // Load has attached it. An already checked box is refreshed directly. Load also
                  // refreshes unconditionally.
                  if (this.ckbShowAllParam.Checked)
                      this.RefreshParams();
                  else
                      this.ckbShowAllParam.Checked = true;
              }
              else
              {
                  // With ShowAllParam false the checkbox is left untouched, so a box checked by an
                  // earlier Init keeps listing all parameters.
                  this.RefreshParams();
              }
          }
          #endregion
  
          //参数的展示刷新
          public void RefreshParams()
          {
              // Reuses the checkbox handler with a null sender; the handler ignores its arguments
              // and reads ckbShowAllParam.Checked, so this rebuilds with the box's current state.
              this.CkbShowAllParam_CheckedChanged(null, EventArgs.Empty);
          }
  
  
          #region 界面事件
          /// <summary>
          /// Runs once: the handler removes itself first, so a later Load would not attach the grid
          /// events a second time.
          /// </summary>
          private void PatternParamSettingUC_Load(object sender, EventArgs e)
          {
              Load -= PatternParamSettingUC_Load;
              DevWfHelper.InitGridControl(this.gcParams, false, string.Empty, string.Empty, false, true);
              gvParams.BorderStyle = BorderStyles.NoBorder;
              gvParams.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
              gvParams.OptionsView.ShowFooter = false;
              gvParams.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.False;
              gvParams.OptionsView.ColumnAutoWidth = true;
  
              // The grid becomes editable only here, and only when the view is neither read-only
              // nor running; SetIsDynamicModify can switch it later.
              if (!IsReadOnly && !IsRunningParam)
              {
                  gvParams.OptionsBehavior.Editable = true;
                  gvParams.OptionsBehavior.ReadOnly = false;
              }
  
              // Double-click opens the full popup for a row, while ShowingEditor decides per row
              // whether the cell may be edited in place.
              this.gcParams.MouseDoubleClick += GcParams_MouseDoubleClick;
              this.gvParams.ShowingEditor += GvParams_ShowingEditor;
              this.gvParams.CustomRowCellEditForEditing += GvParams_CustomRowCellEditForEditing;
              this.gvParams.CustomDrawCell += GvParams_CustomDrawCell;
              // Cell editors open on the first mouse press, which is also when ShowingEditor
              // launches its dialog-based editors.
              gvParams.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
  
              this.ckbShowAllParam.CheckedChanged += CkbShowAllParam_CheckedChanged;
  
              this.RefreshParams();
              // Assigned after the first rebuild, so the grid binds to an already filled
              // collection.
              this.gcParams.DataSource = this.PatternParams;
              this.repositoryItemTextEdit1.EditValueChanged += RepositoryItemTextEdit1_EditValueChanged;
          }
  
          /// <summary>
          /// Rebuilds all three areas from m_dtNewOldParams: the direction panel, the group panel
          /// and the grid rows. The locals below shadow the fields of the same name and replace
          /// them whenever the matching area is rebuilt.
          /// </summary>
          private void CkbShowAllParam_CheckedChanged(object sender, EventArgs e)
          {
              PatternParams.Clear();
              //是否显示全部参数
              var checked_changed = ckbShowAllParam.Checked;
              //参数字典
              Dictionary<string, CTacticsParameter> KeyParams = new Dictionary<string, CTacticsParameter>();
              // KeyParams starts with every ordinary parameter and later loses those claimed by
              // groups; GroupParams keeps all of them to drive the manager's Remove and
              // SetGroupParamter calls. Both are keyed "Name@Key" from the working copy's name and
              // the description info's Key.
              Dictionary<string, CTacticsParameter> GroupParams = new Dictionary<string, CTacticsParameter>();
              //多空参数
              List<CParamDescInfo> listTradeSideParam = new List<CParamDescInfo>();
              //组参数管理
              CGroupParameterManager groupParameterManager = new CGroupParameterManager();
              // Each parameter lands in one area: direction when it is a default side parameter
              // with enum values, group when its working copy has group attributes, otherwise the
              // ordinary lists.
              foreach (var param in m_dtNewOldParams)
              {
                  if (CPatternItem.IsDefaultSideParam(param.Value.Parameter.DataType, param.Value.Parameter.Name) && param.Value.Parameter.Enums.Count > 0)
                  {
                      // A direction parameter is listed when all parameters are shown or it is
                      // required, and never when it is a default hidden or volume parameter.
                      if ((checked_changed || param.Value.Parameter.IsMust) && !CPatternItem.IsDefaultHideOrVolumeParam(param.Value.Parameter, ETraderVolumeRule.UserDefVolume))
                      {
                          // The new CParamDescInfo points at the working copy (param.Key), so
                          // radio choices change the copy and not the original.
                          listTradeSideParam.Add(new CParamDescInfo() { Parameter = param.Key, TacitcCode = param.Value.TacitcCode, Author = param.Value.Author });
                      }
                  }
                  else if (param.Key.GroupAttrs.Count > 0)
                  {
                      //如果是组参数
                      foreach (var item in param.Key.GroupAttrs)
                      {
                          // A parameter with several group attributes is registered once per
                          // attribute, under the enum name and value that attribute gives.
                          groupParameterManager.Add(param.Value.Key, item.strEnumName, item.strEnumValue, new CParamDescInfo() { Parameter = param.Key, TacitcCode = param.Value.TacitcCode, Author = param.Value.Author });
                      }
  
                  }
                  else
                  {
                      //正常的参数显示，（是否是自定义参数）
                      string key = $"{param.Key.Name}@{param.Value.Key}";
                      // Dictionary.Add throws ArgumentException when two parameters produce the
                      // same "Name@Key" string.
                      KeyParams.Add(key, param.Key);
                      GroupParams.Add(key, param.Key);
                  }
              }
              //移除组参数中已经存在指定key的值，如果这部分不处理，本组参数将一直显示
              foreach (CGroupParameter item in groupParameterManager)
              {
                  // A parameter whose key is a group key or an option key is shown by the group
                  // panel, so it is taken out of the grid list. Example: if group G has key
                  // "Mode@k1" and lists "Len@k1" as an option, neither reaches the grid.
                  if (KeyParams.ContainsKey(item.GroupKey))
                  {
                      KeyParams.Remove(item.GroupKey);
                  }
                  foreach (CGroupItemParameter param in item.Items)
                  {
                      foreach (var option in param.OptionsList)
                      {
                          if (KeyParams.ContainsKey(option.ParamKey))
                          {
                              KeyParams.Remove(option.ParamKey);
                          }
                      }
                  }
              }
  
              //根据配置的参数增加界面参数
              foreach (var param in KeyParams)
              {
                  // A parameter reaches the grid when all are shown or it is required, and not
                  // when it is a default hidden or volume parameter.
                  if (checked_changed || param.Value.IsMust)
                  {
                      //过滤掉隐藏的参数和和手数参数，（除整手外）
                      if (!CPatternItem.IsDefaultHideOrVolumeParam(param.Value, ETraderVolumeRule.UserDefVolume))
                      {
                          PatternParams.Add(param.Value);
                      }
  
                  }
              }
  
              //根据配置的参数增加组参数
              if (!checked_changed)
              {
                  // Without show-all, Remove is called with the key of every optional ordinary
                  // parameter and SetGroupParamter with every required one.
                  foreach (var param in GroupParams)
                  {
                      if (!param.Value.IsMust)
                      {
                          groupParameterManager.Remove(param.Key);
                      }
                      else
                      {
                          groupParameterManager.SetGroupParamter(param.Key, param.Value);
                      }
                  }
              }
              else
              {
                  // With show-all, every ordinary parameter is passed to SetGroupParamter.
                  foreach (var param in GroupParams)
                  {
                      groupParameterManager.SetGroupParamter(param.Key, param.Value);
                  }
              }
              //plTradeSide必填，isSideHide隐藏涨跌判断的参数，listTradeSideParam.count==0 无参数时候无需显示
              if (this.IsSideHide || listTradeSideParam.Count == 0)
              {
                  // Hiding clears the field list but leaves the previously built radio controls in
                  // the table, invisible.
                  this.plTradeSide.Visible = false;
                  this.lblDirect.Visible = false;
                  this.listTradeSideParam.Clear();
              }
              else
              {
                  // Rebuilt every time so the controls bind to the current parameter objects.
                  this.listTradeSideParam = listTradeSideParam;
                  // Rebuilt every time so the radios bind to the current working copies.
                  this.ResetTradeSideTableLayout();
              }
              // Group controls are rebuilt whenever there are options or the option count
              // changed. When both counts are zero, the panel is only hidden.
              if (groupParameterManager.OptionsCount != this.groupParameterManager.OptionsCount || groupParameterManager.OptionsCount > 0)
              {
                  // Example: previous build had 3 options and this one 0, so the counts differ,
                  // the empty manager is stored and ResetGroupTableLayout hides the panel; with 0
                  // and 0 the field is kept and the panel is only hidden.
                  this.groupParameterManager = groupParameterManager;
                  this.ResetGroupTableLayout();
              }
              else
              {
                  if (groupParameterManager.OptionsCount == 0)
                  {
                      this.plGroup.Visible = false;
                  }
              }
          }
  
          /// <summary>
          /// 方向参数设置SideChange事件响应
          /// </summary>
          public Action SideChangeAction { get; set; }
  
          /// <summary>
          /// 创建Side参数控件
          /// </summary>
          /// <param name="paramDescInfo"></param>
          /// <param name="tabindex"></param>
          /// <param name="row"></param>
          private void CreateSideParamControl(CParamDescInfo paramDescInfo, int tabindex, int row)
          {
              // Builds one direction row: a LinkLabel with the description in column 0, and a
              // FlowLayoutPanel with one radio per enum value in column 1.
              LinkLabel lblDesc = new LinkLabel();
              lblDesc.Click += Lbl_Click;
              lblDesc.AutoSize = true;
              lblDesc.Location = new Point(0, 0);
              lblDesc.Margin = new Padding(3, 3, 0, 0);
              lblDesc.Size = new Size((int)(20 * ScaleX), (int)(ROWHEIGHT * ScaleY));
              lblDesc.TabIndex = tabindex;
              lblDesc.Text = $"{paramDescInfo.Parameter.Desc}：";
              lblDesc.TextAlign = ContentAlignment.MiddleLeft;
              lblDesc.Tag = paramDescInfo;
              // Column 0 widens to the label's preferred width plus 13 scaled pixels and never
              // narrows, so the widest label sets it.
              if (tlpTradeSide.ColumnStyles[0].Width < lblDesc.PreferredSize.Width + (int)(13 * ScaleX))
              {
                  tlpTradeSide.ColumnStyles[0].Width = lblDesc.PreferredSize.Width + (int)(13 * ScaleX);
              }
  
              FlowLayoutPanel flow = new FlowLayoutPanel();
              flow.AutoSize = true;
              flow.Location = new Point(0, 0);
              flow.Margin = new Padding(0);
              flow.TabIndex = tabindex + 1;
              flow.Size = new Size((int)(65 * ScaleX), (int)(ROWHEIGHT * ScaleY));
  
              //创建界面的所有控件数量
              List<Control> values = new List<Control>();
              values.Add(lblDesc);
              foreach (var item in paramDescInfo.Parameter.Enums)
              {
                  var radioBtn = new RadioButton();
                  radioBtn.CheckedChanged += RadioButton_CheckedChanged;
                  radioBtn.AutoSize = true;
                  radioBtn.Text = item;
                  radioBtn.Tag = paramDescInfo;
  
                  // With side read-only the radios show the value but can't be changed; the
                  // LinkLabel still opens the popup, in read-only mode.
                  radioBtn.Enabled = !IsSideReadOnly;
  
                  // All radios of one parameter share this FlowLayoutPanel; WinForms makes
                  // auto-check radio buttons in one container mutually exclusive, so each
                  // parameter keeps a single choice.
                  flow.Controls.Add(radioBtn);
                  values.Add(radioBtn);
              }
              // Example at ScaleX 1 with a 400-pixel panel and column 1 at 250: a 300-pixel flow
              // gives 340, not above 380, so the column becomes 300; a 370-pixel flow gives 410,
              // above 380, so the column becomes 410.
              int radioButton = flow.PreferredSize.Width + (int)(40 * ScaleX);
              if (tlpTradeSide.ColumnStyles[1].Width < radioButton)
              {
                  if (radioButton > plTradeSide.Width - (int)(20 * ScaleX))
                  {
                      tlpTradeSide.ColumnStyles[1].Width = radioButton;
                  }
                  else
                  {
                      tlpTradeSide.ColumnStyles[1].Width = flow.PreferredSize.Width;
                  }
              }
              this.tlpTradeSide.Controls.Add(lblDesc, 0, row);
              this.tlpTradeSide.Controls.Add(flow, 1, row);
              this.cacheSideParamControlDic.Add(paramDescInfo, values);
              // Runs after the CheckedChanged handler is attached, so checking the matching radio
              // raises RadioButton_CheckedChanged, rewrites the same value and invokes
              // SideChangeAction during every rebuild.
              this.SetRadioButtonStatus(paramDescInfo);
          }
  
          /// <summary>
          /// 选择涨和跌数量达到两个及以上时候的Radio的控件的回调函数，该回调函数程序内部调用
          /// </summary>
          /// <param name="sender"></param>
          /// <param name="e"></param>
          private void RadioButton_CheckedChanged(object sender, EventArgs e)
          {
              // Only the radio being checked acts; the one being unchecked in the same group also
              // raises the event and is ignored. Its text becomes the working copy's value before
              // SideChangeAction runs.
              if (sender is RadioButton button)
              {
                  if (button.Checked)
                  {
                      (button.Tag as CParamDescInfo).Parameter.Value = button.Text;
                      this.SideChangeAction?.Invoke();
                  }
  
              }
          }
  
          /// <summary>
          /// Opens the shared popup for the direction parameter whose LinkLabel was clicked.
          /// </summary>
          private void Lbl_Click(object sender, EventArgs e)
          {
              var lbl = sender as LinkLabel;
              var paramDescInfo = lbl.Tag as CParamDescInfo;
              var param = paramDescInfo.Parameter;
  
              // The popup gets the tactic code, name, type, notes, current value and enum values,
              // and is opened read-only when the direction is side read-only.
              CTacticParamPopSettingResult result = ServiceLocator.Current.GetInstance<IModuleService>()
                  .ShowTacticParamPopSetting(paramDescInfo.TacitcCode, param.Name, param.DataType, param.Notes,
                      param.Value, param.GetEnumValues(), IsSideReadOnly);
              if (!result.IsOk)
                  return;
              if (IsSideReadOnly)
                  return;
              param.Value = result.Value;
              // Re-syncs the radios to the popup's value; if that value matches no radio text, the
              // previously checked radio stays checked.
              this.SetRadioButtonStatus(paramDescInfo);
          }
  
          /// <summary>
          /// Checks the radio whose text equals the parameter value.
          /// </summary>
          private void SetRadioButtonStatus(CParamDescInfo paramDescInfo)
          {
              if (!this.cacheSideParamControlDic.ContainsKey(paramDescInfo))
                  return;
              foreach (var item in this.cacheSideParamControlDic[paramDescInfo])
              {
                  if (item is RadioButton radioBtn)
                  {
                      // Case-sensitive comparison that stops at the first match; a parameter with
                      // no cached controls, or a value matching no radio, leaves the radios as
                      // they are.
                      if (string.Compare(radioBtn.Text, paramDescInfo.Parameter.Value) == 0)
                      {
                          radioBtn.Checked = true;
                          return;
                      }
                  }
              }
          }
  
          /// <summary>
          /// Replaces all direction rows with new ones built from listTradeSideParam and sizes the
          /// panel for them.
          /// </summary>
          private void ResetTradeSideTableLayout()
          {
              this.plTradeSide.SuspendLayout();
              this.tlpTradeSide.SuspendLayout();
              // The direction heading appears only with two or more direction parameters; a single
              // one shows its row without the heading.
              this.lblDirect.Visible = listTradeSideParam.Count > 1;
              this.plTradeSide.Visible = listTradeSideParam.Count > 0;
              //数量大于5时调整到固定高度让滚动条生效
              if (this.listTradeSideParam.Count > 5)
              {
                  // Example at ScaleY 1.25: 3 parameters give (int)(21 * 1.25 * 3) = 78 pixels; 7
                  // parameters are capped at five rows, (int)(21 * 5 * 1.25) = 131.
                  this.plTradeSide.Height = (int)(ROWHEIGHT * 5 * ScaleY);
              }
              else
              {
                  this.plTradeSide.Height = (int)(ROWHEIGHT * ScaleY * listTradeSideParam.Count);
              }
              // Column 1 restarts at 250 pixels, then CreateSideParamControl adjusts it row by
              // row.
              this.tlpTradeSide.ColumnStyles[1].Width = 250;
              foreach (var item in this.cacheSideParamControlDic)
              {
                  foreach (var control in item.Value)
                  {
                      if (control is RadioButton radioBtn)
                      {
                          // Detaching handlers and clearing tags drops the old controls'
                          // references to their CParamDescInfo objects before the controls are
                          // removed.
                          radioBtn.CheckedChanged -= RadioButton_CheckedChanged;
  
                      }
                      else if (control is LinkLabel lbl)
                      {
                          lbl.Click -= Lbl_Click;
                      }
                      control.Tag = null;
                  }
              }
              this.cacheSideParamControlDic.Clear();
              this.tlpTradeSide.Controls.Clear();
              this.tlpTradeSide.RowCount = listTradeSideParam.Count;
              this.tlpTradeSide.RowStyles.Clear();
              //add controls
              for (int i = 0; i < listTradeSideParam.Count; i++)
              {
                  this.tlpTradeSide.RowStyles.Add(new RowStyle(SizeType.Absolute, 20 * ScaleY));
              }
              this.tlpTradeSide.Height = (int)(listTradeSideParam.Count * ROWHEIGHT * ScaleY);
              // Each row uses two tab indexes, label then flow, so row i starts at 1 + 2i.
              int tabindex = 1;
              for (int i = 0; i < listTradeSideParam.Count; i++)
              {
                  var paramDescInfo = listTradeSideParam[i];
                  this.CreateSideParamControl(paramDescInfo, tabindex, i);
                  tabindex += 2;
              }
              // More rows than the panel shows: a table wider than the panel is widened by a
              // further 20 scaled pixels, otherwise it is set 10 pixels under its preferred width.
              if (this.tlpTradeSide.PreferredSize.Height > this.plTradeSide.Height)
              {
                  if (this.tlpTradeSide.PreferredSize.Width > this.plTradeSide.Width)
                  {
                      this.tlpTradeSide.Width = this.tlpTradeSide.PreferredSize.Width + (int)(20 * ScaleX);
                  }
                  else
                  {
                      this.tlpTradeSide.Width = this.tlpTradeSide.PreferredSize.Width - 10;
                  }
              }
              else
              {
                  // All rows fit: a table wider than the panel makes the panel one row taller, as
                  // long as it stays within 100 scaled pixels. At ScaleY 1, 3 rows give 63 + 21 =
                  // 84, allowed; 4 rows give 84 + 21 = 105, refused.
                  if (this.tlpTradeSide.PreferredSize.Width > this.plTradeSide.Width)
                  {
                      if (this.plTradeSide.Height + (int)(ROWHEIGHT * ScaleY) <= (int)(100 * ScaleY))
                      {
                          this.plTradeSide.Height = this.plTradeSide.Height + (int)(ROWHEIGHT * ScaleY);
                      }
                  }
                  this.tlpTradeSide.Width = this.tlpTradeSide.PreferredSize.Width;
              }
              this.tlpTradeSide.ResumeLayout();
              this.plTradeSide.ResumeLayout();
          }
  
          /// <summary>
          /// 创建通用组参数控件极其对应的Item控件
          /// </summary>
          /// <param name="groupParameter"></param>
          private TableLayoutPanel CreateGroupParamControl(Graphics graphic, CGroupParameter groupParameter, int tabindex)
          {
              // Builds one group's table: the group parameter's description in column 0 of the
              // first row, then one row per item with a radio in column 1 and its option editors
              // in column 2. Example: 3 items at ScaleY 1.25 give a height of (int)(101.25 + 0.5)
              // = 101.
              int rowHeight = 27;
              TableLayoutPanel tableLayout = new TableLayoutPanel();
              tableLayout.SuspendLayout();
              tableLayout.ColumnCount = 3;
              // Starting widths; columns 0 and 1 are widened below to fit the label and the widest
              // radio.
              tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60));
              tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60));
              tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 340));
              tableLayout.Dock = DockStyle.Fill;
              tableLayout.Location = new Point(0, 0);
              tableLayout.Margin = new Padding(0);
              tableLayout.Name = $"tlpG_{groupParameter.GroupName}";
              tableLayout.RowCount = groupParameter.Items.ItemCount;
              for (int i = 0; i < groupParameter.Items.ItemCount; i++)
              {
                  tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight * ScaleY));
              }
              tableLayout.Size = new Size(this.tplGroup.Width, (int)(rowHeight * groupParameter.Items.ItemCount * ScaleY + 0.5));
              tableLayout.TabIndex = tabindex;
              List<Control> values = new List<Control>();
              int row = 0;
              //Label 参数描述
              Label lblDesc = new Label();
              lblDesc.AutoSize = true;
              lblDesc.Location = new Point(0, 0);
              lblDesc.Margin = new Padding(3, 6, 0, 0);
              lblDesc.Size = new Size((int)(20 * ScaleX), (int)(ROWHEIGHT * ScaleY));
              lblDesc.TabIndex = tabindex;
              lblDesc.Text = $"{groupParameter.Parameter.Desc}：";
              lblDesc.TextAlign = ContentAlignment.MiddleLeft;
              // Unlike the option editors, the label and radios carry the group's
              // CTacticsParameter in their Tag.
              lblDesc.Tag = groupParameter.Parameter;
              values.Add(lblDesc);
              tableLayout.Controls.Add(lblDesc, 0, 0);
              if (tableLayout.ColumnStyles[0].Width < lblDesc.PreferredSize.Width + (int)(6 * ScaleX))
              {
                  tableLayout.ColumnStyles[0].Width = lblDesc.PreferredSize.Width + (int)(6 * ScaleX);
              }
              //子项
              foreach (CGroupItemParameter item in groupParameter.Items)
              {
                  RadioButton radioBtn = new RadioButton();
                  radioBtn.CheckedChanged += GroupRadioButton_CheckedChanged;
                  radioBtn.AutoSize = true;
                  radioBtn.Location = new Point(0, 0);
                  radioBtn.Margin = new Padding(3, 3, 0, 0);
                  radioBtn.Size = new Size((int)(60 * ScaleX), (int)(ROWHEIGHT * ScaleY));
                  radioBtn.Text = item.ItemName;
                  radioBtn.Tag = groupParameter.Parameter;
                  // A radio starts checked when its item name equals the group parameter's value
                  // ignoring case; the handler is already attached, so this writes the item name
                  // back to the parameter.
                  radioBtn.Checked = (string.Compare(item.ItemName, groupParameter.Parameter.Value, true) == 0);
                  values.Add(radioBtn);
                  FlowLayoutPanel flow = new FlowLayoutPanel();
                  flow.AutoSize = true;
                  flow.Location = new Point(0, 0);
                  flow.Margin = new Padding(0);
                  flow.TabIndex = tabindex + 1;
                  flow.Size = new Size((int)(65 * ScaleX), (int)(rowHeight * ScaleY));
                  // Binding Enabled to the radio's Checked enables only the chosen item's editors;
                  // switching radios enables the new flow and disables the old one together.
                  flow.DataBindings.Add("Enabled", radioBtn, "Checked", false, DataSourceUpdateMode.OnPropertyChanged);
                  foreach (var param in item.OptionsList)
                  {
                      var tacticParam = param.Parameter;
                      if (param.Parameter.Enums.Count > 0)
                      {
                          //Combox
                          ComboBox boxValue = new ComboBox();
                          boxValue.SelectedValueChanged += ComboBox_SelectedValueChanged;
                          boxValue.AutoSize = false;
                          boxValue.Location = new Point(0, 0);
                          boxValue.Margin = new Padding(3, 2, 2, 0);
                          // The combo width comes from its widest enum entry; its height is 19
                          // scaled pixels.
                          boxValue.Size = new Size(MeasureComboxWidth(graphic, param.Parameter.Enums), (int)(19 * ScaleY));
                          boxValue.DropDownStyle = ComboBoxStyle.DropDownList;
                          boxValue.Items.AddRange(param.Parameter.Enums.ToArray());
                          boxValue.Tag = param;
                          // Tag is set before SelectedIndex, so the change handler already sees
                          // it; when the value matches no entry, index 0 is selected and the first
                          // entry is written to the parameter.
                          boxValue.SelectedIndex = MeasureComboxSelectedIndex(param.Parameter.Value, param.Parameter.Enums);
                          this.toolTip1.SetToolTip(boxValue, param.Parameter.Desc);
                          flow.Controls.Add(boxValue);
                          //cache values
                          values.Add(boxValue);
                      }
                      else
                      {
                          //TextBox 桥接
                          TextBox txtValue = new TextBox();
                          txtValue.Location = new Point(0, 0);
                          txtValue.Margin = new Padding(3, 3, 2, 2);
                          txtValue.Size = new Size(MeasureTextWidth(graphic, tacticParam.Value), (int)(21 * ScaleY));
                          txtValue.TextChanged += TextBox_TextChanged;
                          txtValue.Enter += TextBox_Enter;
                          txtValue.Tag = param;
                          // Types with a dialog (see IsShowEditor) get a read-only box; their
                          // value changes through ShowEditor, which runs when the box gains focus.
                          if (this.IsShowEditor(param))
                          {
                              txtValue.BackColor = SystemColors.HighlightText;
                              txtValue.ReadOnly = true;
                          }
                          // Set after TextChanged is attached, so the same value is written back
                          // to the parameter once.
                          txtValue.Text = param.Parameter.Value;
                          this.toolTip1.SetToolTip(txtValue, param.Parameter.Desc);
                          flow.Controls.Add(txtValue);
                          //cache values
                          values.Add(txtValue);
                      }
                  }
                  tableLayout.Controls.Add(radioBtn, 1, row);
                  tableLayout.Controls.Add(flow, 2, row);
                  row++;
                  // Column 1 widens to the widest radio plus 13 scaled pixels, and column 2 takes
                  // the rest of the table width. Example at ScaleX 1: table 400, column 0 at 76,
                  // radio preferred 50 gives column 1 = 63 and column 2 = 400 - 63 - 76 = 261.
                  if (tableLayout.ColumnStyles[1].Width < radioBtn.PreferredSize.Width + (int)(13 * ScaleX))
                  {
                      tableLayout.ColumnStyles[1].Width = radioBtn.PreferredSize.Width + (int)(13 * ScaleX);
                      tableLayout.ColumnStyles[2].Width = tableLayout.Width - tableLayout.ColumnStyles[1].Width - tableLayout.ColumnStyles[0].Width;
                  }
              }
              // Cached so ResetGroupTableLayout can detach these handlers on the next rebuild.
              this.cacheGroupParamControlDic.Add(groupParameter.GroupName, values);
  
              tableLayout.ResumeLayout();
              return tableLayout;
          }
  
          /// <summary>
          /// Only the newly checked radio acts: its item name becomes the value of the group
          /// parameter in its Tag; a null tag is ignored.
          /// </summary>
          private void GroupRadioButton_CheckedChanged(object sender, EventArgs e)
          {
              if (sender is RadioButton button)
              {
                  if (button.Checked == true)
                  {
                      CTacticsParameter param = button.Tag as CTacticsParameter;
                      if (param != null)
                      {
                          param.Value = button.Text;
                      }
                  }
              }
          }
  
          /// <summary>
          /// Entering a group text box opens the matching dialog at once; for types without a
          /// dialog ShowEditor does nothing and the box is typed into directly.
          /// </summary>
          private void TextBox_Enter(object sender, EventArgs e)
          {
              var txt = sender as TextBox;
              if (txt != null)
              {
                  CParamDescInfo paramDesc = txt.Tag as CParamDescInfo;
                  if (paramDesc != null)
                  {
                      this.ShowEditor(paramDesc, txt);
                  }
              }
          }
  
          /// <summary>
          /// Dispatches on parameter type in the same order as IsShowEditor: date or datetime
          /// popup, symbol picker, industry code dialog, industry board-ID dialog, basic-data key
          /// dialog. Each dialog writes its result to both the working copy and the text box; a
          /// cancelled dialog changes nothing.
          /// </summary>
          private void ShowEditor(CParamDescInfo paramDescInfo, TextBox textBox)
          {
              CTacticsParameter param = paramDescInfo.Parameter;
              if (CPatternItem.IsDefaultDateParam(param.DataType, param.Name) || CPatternItem.IsDefaultDateTimeParam(param.DataType, param.Name))
              {
                  // The popup receives the parameter's Desc where the grid passes Notes, and is
                  // never read-only here.
                  CTacticParamPopSettingResult resultDate = ServiceLocator.Current.GetInstance<IModuleService>()
                      .ShowTacticParamPopSetting(paramDescInfo.TacitcCode, param.Name, param.DataType, param.Desc,
                          param.Value, param.GetEnumValues(), false);
                  if (resultDate.IsOk)
                  {
                      param.Value = resultDate.Value;
                      textBox.Text = resultDate.Value;
                  }
              }
              else if (CPatternItem.IsDefaultSymbolParam(param.DataType, param.Name))
              {
                  // The picker reports back through HandleSymbolEdit, which writes into
                  // currentEditParameter; the text box is refreshed from param.Value once this
                  // call returns.
                  this.currentEditParameter = param;
                  ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods, HandleSymbolEdit, true, true, true);
                  textBox.Text = param.Value;
              }
              else if (CPatternItem.IsDefaultIndustryParam(param.DataType, param.Name))
              {
                  string result;
                  // GoodsCode result mode; the industry-ID branch below uses BoardID mode with the
                  // same dialog.
                  if (ServiceLocator.Current.GetInstance<IModuleService>().ShowQuotesTypesDialog(this.FindForm(), QuotesTypeResultMode.QuotesTypeResultMode_GoodsCode, textBox.Text, out result))
                  {
                      param.Value = result;
                      textBox.Text = result;
                      return;
                  }
              }
              else if (CPatternItem.IsDefaultIndustryIDParam(param.DataType, param.Name))
              {
                  string result;
                  if (ServiceLocator.Current.GetInstance<IModuleService>().ShowQuotesTypesDialog(this.FindForm(), QuotesTypeResultMode.QuotesTypeResultMode_BoardID, textBox.Text, out result))
                  {
                      param.Value = result;
                      textBox.Text = result;
                      return;
                  }
              }
              else if (CPatternItem.IsDefaultBasicDataKeyParam(param.DataType, param.Name))
              {
                  string basicKey;
                  if (ServiceLocator.Current.GetInstance<IModuleService>().ShowBasicDataSelectDialog(this.FindForm(), textBox.Text, out basicKey))
                  {
                      param.Value = basicKey;
                      textBox.Text = basicKey;
                  }
              }
          }
  
          /// <summary>
          /// Must check the same types as ShowEditor, because its result decides which group text
          /// boxes are made read-only.
          /// </summary>
          private bool IsShowEditor(CParamDescInfo paramDescInfo)
          {
              CTacticsParameter param = paramDescInfo.Parameter;
              if (CPatternItem.IsDefaultDateParam(param.DataType, param.Name) || CPatternItem.IsDefaultDateTimeParam(param.DataType, param.Name))
              {
                  return true;
              }
              else if (CPatternItem.IsDefaultSymbolParam(param.DataType, param.Name))
              {
                  return true;
              }
              else if (CPatternItem.IsDefaultIndustryParam(param.DataType, param.Name))
              {
                  return true;
              }
              else if (CPatternItem.IsDefaultIndustryIDParam(param.DataType, param.Name))
              {
                  return true;
              }
              else if (CPatternItem.IsDefaultBasicDataKeyParam(param.DataType, param.Name))
              {
                  return true;
              }
              return false;
          }
  
          /// <summary>
          /// Ignores empty selections and callbacks with no pending parameter; only the first
          /// inserted item's GoodsEx is used.
          /// </summary>
          private void HandleSymbolEdit(object sender, InsertedEventArgs e)
          {
              if ((e.InsertGoodsItems != null) && (e.InsertGoodsItems.Count >= 1) && (this.currentEditParameter != null))
              {
                  string result = e.InsertGoodsItems.First().CodeID.GoodsEx;
                  this.currentEditParameter.Value = result;
                  this.currentEditParameter = null;
              }
          }
  
          /// <summary>
          /// Each text change goes straight to the option's working copy; unlike the grid's text
          /// editor, no data-type conversion is applied.
          /// </summary>
          private void TextBox_TextChanged(object sender, EventArgs e)
          {
              var txt = sender as TextBox;
  
              if (txt != null)
              {
                  CParamDescInfo paramDesc = txt.Tag as CParamDescInfo;
                  if (paramDesc != null)
                  {
                      paramDesc.Parameter.Value = txt.Text;
                  }
              }
          }
  
          /// <summary>
          /// Measured text width plus 8, held between 60 and 120 and scaled. At ScaleX 1: empty
          /// gives 60, a 50-pixel string gives 58 and returns 60, 100 gives 108, 200 gives 208 and
          /// is cut to 120. At ScaleX 1.5, 108 is above 90 and under 180 and returns (int)(162 +
          /// 0.5) = 162.
          /// </summary>
          private int MeasureTextWidth(Graphics graphic, string str)
          {
              float newWidth = 60;
              if (string.IsNullOrEmpty(str))
              {
                  return (int)(newWidth * ScaleX + 0.5);
              }
              newWidth = graphic.MeasureString(str, this.tplGroup.Font).Width + 8;
              if (newWidth > 60 * ScaleX)
              {
                  if (newWidth > 120 * ScaleX)
                  {
                      newWidth = 120;
                  }
                  return (int)(newWidth * ScaleX + 0.5);
              }
              return (int)(60 * ScaleX + 0.5);
          }
  
          /// <summary>
          /// Widest entry in tplGroup's font plus 24, scaled and rounded. At ScaleX 1 a widest
          /// entry of 70.3 gives (int)(94.3 + 0.5) = 94; an empty list gives 24 scaled.
          /// </summary>
          private int MeasureComboxWidth(Graphics graphic, List<string> listText)
          {
              float width = 0;
              foreach (var item in listText)
              {
                  SizeF size = graphic.MeasureString(item, this.tplGroup.Font);
                  if (width < size.Width)
                  {
                      width = size.Width;
                  }
              }
              return (int)((width + 24) * ScaleX + 0.5);
          }
  
          /// <summary>
          /// Case-insensitive match, first match wins; no match and an empty list both give 0.
          /// </summary>
          private int MeasureComboxSelectedIndex(string selectedValue, List<string> listText)
          {
              int selectedIndex = 0;
              for (int i = 0; i < listText.Count; i++)
              {
                  if (string.Compare(listText[i], selectedValue, true) == 0)
                  {
                      selectedIndex = i;
                      break;
                  }
              }
              return selectedIndex;
          }
  
          /// <summary>
          /// A null selection is ignored; otherwise the selected text becomes the option's value.
          /// </summary>
          private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
          {
              var cbx = sender as ComboBox;
              if (cbx != null)
              {
                  if (cbx.SelectedItem != null)
                  {
                      CParamDescInfo paramDesc = cbx.Tag as CParamDescInfo;
                      if (paramDesc != null)
                      {
                          paramDesc.Parameter.Value = cbx.SelectedItem as string;
                      }
                  }
              }
          }
  
          /// <summary>
          /// Rebuilds the group panel from the groupParameterManager field, so callers assign the
          /// new manager before calling.
          /// </summary>
          private void ResetGroupTableLayout()
          {
              this.plGroup.SuspendLayout();
              this.tplGroup.SuspendLayout();
              int rowHeight = 27;
              int groupCount = this.groupParameterManager.OptionsCount;
              this.plGroup.Visible = groupCount > 0;
  
              // Row 2 of the outer layout becomes absolute: up to five option rows of 27 scaled
              // pixels plus 6. At ScaleY 1, 3 options give 87 pixels and 8 options are capped at
              // 141.
              this.tableLayoutPanel1.RowStyles[2].SizeType = SizeType.Absolute;
              if (groupCount > 5)
              {
                  this.tableLayoutPanel1.RowStyles[2].Height = (int)(rowHeight * 5 * ScaleY) + 6;
              }
              else
              {
                  this.tableLayoutPanel1.RowStyles[2].Height = (int)(rowHeight * ScaleY * groupCount) + 6;
              }
              foreach (var item in this.cacheGroupParamControlDic)
              {
                  foreach (var ig in item.Value)
                  {
                      if (ig is ComboBox cbx)
                      {
                          cbx.SelectedValueChanged -= ComboBox_SelectedValueChanged;
                      }
                      else if (ig is TextBox txt)
                      {
                          txt.TextChanged -= TextBox_TextChanged;
                          txt.Enter -= TextBox_Enter;
                      }
                      else if (ig is RadioButton radioBtn)
                      {
                          radioBtn.CheckedChanged -= GroupRadioButton_CheckedChanged;
                      }
                      ig.Tag = null;
                  }
              }
              this.cacheGroupParamControlDic.Clear();
              //add controls
              this.tplGroup.Controls.Clear();
              // tplGroup gets one row per group, each as tall as the table built for it, while the
              // outer row above is sized by option count.
              this.tplGroup.RowCount = groupParameterManager.GroupCount;
              this.tplGroup.RowStyles.Clear();
              int tabindex = 1;
              int i = 0;
              int totalHeight = 0;
              // A Graphics from tplGroup measures text for editor widths; the using block disposes
              // it after every group is built.
              using (Graphics graph = this.tplGroup.CreateGraphics())
              {
                  foreach (CGroupParameter item in groupParameterManager)
                  {
                      TableLayoutPanel panel = this.CreateGroupParamControl(graph, item, tabindex);
                      totalHeight += panel.Height;
                      this.tplGroup.RowStyles.Add(new RowStyle(SizeType.Absolute, panel.Height));
                      this.tplGroup.Controls.Add(panel, 0, i++);
                  }
              }
              // The inner table's height is the sum of all group tables.
              this.tplGroup.Height = totalHeight;
              this.tplGroup.ResumeLayout();
              this.plGroup.ResumeLayout();
          }
  
          #endregion
  
          #region 模式参数的控件操作
          /// <summary>
          /// Marks Value cells of enum parameters with a triangle; other columns and rows draw
          /// normally.
          /// </summary>
          private void GvParams_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
          {
              if (string.Compare(e.Column.FieldName, "Value") != 0)
                  return;
              CTacticsParameter param = gvParams.GetRow(e.RowHandle) as CTacticsParameter;
              if (param == null || param.GetEnumValues().Count == 0)
                  return;
              ClientHelper.DrawTriangle(e);
          }
  
          /// <summary>
          /// Uses the focused row, not e.RowHandle. For enum parameters the shared list is refilled
          /// with change notifications off and the lookup replaces the default text editor; other
          /// rows keep the text editor.
          /// </summary>
          private void GvParams_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
          {
              CTacticsParameter focusedPresentation = gvParams.GetFocusedRow() as CTacticsParameter;
              if (focusedPresentation == null) return;
              var enumValue = focusedPresentation.GetEnumValues();
              if (enumValue.Count == 0) return;
              cmbDataList.RaiseListChangedEvents = false;
              cmbDataList.Clear();
              foreach (var item in enumValue)
              {
                  cmbDataList.Add(item);
              }
              cmbDataList.RaiseListChangedEvents = true;
              e.RepositoryItem = cmbRepositoryItem;
          }
  
          /// <summary>
          /// Price parameters are never edited in the cell and enum parameters use the lookup.
          /// Date, symbol, industry, industry-ID and basic-data key parameters cancel the inline
          /// editor and open a dialog; all others get the plain text editor.
          /// </summary>
          private void GvParams_ShowingEditor(object sender, CancelEventArgs e)
          {
              CTacticsParameter focusedPresentation = gvParams.GetFocusedRow() as CTacticsParameter;
              if (focusedPresentation == null)
              {
                  e.Cancel = true;
                  return;
              }
              if (CPatternItem.IsDefaultPriceParam(focusedPresentation.DataType, focusedPresentation.Name))
              {
                  e.Cancel = true;
                  return;
              }
  
              if (focusedPresentation.GetEnumValues().Count > 0)
                  return;
              if (CPatternItem.IsDefaultDateParam(focusedPresentation.DataType, focusedPresentation.Name) || CPatternItem.IsDefaultDateTimeParam(focusedPresentation.DataType, focusedPresentation.Name))
              {
                  e.Cancel = true;
  
                  // Grid rows are working copies, so the indexer yields the original; First then
                  // finds the setting whose parameters contain it for the StrategyCode, and throws
                  // if none does.
                  CTacticsParameter oldParam = this.m_dtNewOldParams[focusedPresentation].Parameter;
  
                  CTacticParamPopSettingResult result = ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticParamPopSetting(this.m_lsSettings.First(c => c.Parameters.Contains(oldParam)).StrategyCode, focusedPresentation.Name, focusedPresentation.DataType, focusedPresentation.Notes,
                          focusedPresentation.Value, focusedPresentation.GetEnumValues(), false);
                  if (result.IsOk)
                  {
                      // Written to both the cell and the object so the display and the working
                      // copy agree.
                      gvParams.SetFocusedRowCellValue("Value", result.Value);
                      focusedPresentation.Value = result.Value;
                  }
              }
              else if (CPatternItem.IsDefaultSymbolParam(focusedPresentation.DataType, focusedPresentation.Name))
              {
                  e.Cancel = true;
                  // The inline editor is cancelled; the picked symbol arrives later in
                  // InsertGoodsService_Inserted.
                  ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods, InsertGoodsService_Inserted, true, true, true);
              }
              else if (CPatternItem.IsDefaultIndustryParam(focusedPresentation.DataType, focusedPresentation.Name))
              {
                  e.Cancel = true;
                  string result;
                  if (ServiceLocator.Current.GetInstance<IModuleService>().ShowQuotesTypesDialog(this.FindForm(), QuotesTypeResultMode.QuotesTypeResultMode_GoodsCode, focusedPresentation.Value, out result))
                  {
                      gvParams.SetFocusedRowCellValue("Value", result);
                      focusedPresentation.Value = result;
                      return;
                  }
              }
              else if (CPatternItem.IsDefaultIndustryIDParam(focusedPresentation.DataType, focusedPresentation.Name))
              {
                  e.Cancel = true;
                  string result;
                  if (ServiceLocator.Current.GetInstance<IModuleService>().ShowQuotesTypesDialog(this.FindForm(), QuotesTypeResultMode.QuotesTypeResultMode_BoardID, focusedPresentation.Value, out result))
                  {
                      gvParams.SetFocusedRowCellValue("Value", result);
                      focusedPresentation.Value = result;
                      return;
                  }
              }
              else if (CPatternItem.IsDefaultBasicDataKeyParam(focusedPresentation.DataType, focusedPresentation.Name))
              {
                  e.Cancel = true;
                  string basicKey;
                  if (ServiceLocator.Current.GetInstance<IModuleService>().ShowBasicDataSelectDialog(this.FindForm(), focusedPresentation.Value, out basicKey))
                  {
                      gvParams.SetFocusedRowCellValue("Value", basicKey);
                      focusedPresentation.Value = basicKey;
                  }
              }
          }
  
          /// <summary>
          /// Applies the first picked symbol to whichever row is focused when the callback runs.
          /// </summary>
          private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
          {
              if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count >= 1)
              {
                  string result = e.InsertGoodsItems.First().CodeID.GoodsEx;
                  var focusedPresentation = gvParams.GetFocusedRow() as CTacticsParameter;
                  if (focusedPresentation != null)
                  {
                      gvParams.SetFocusedRowCellValue("Value", result);
                      focusedPresentation.Value = result;
                  }
              }
          }
  
          /// <summary>
          /// A left double-click on a row, with no cell editor open, opens the full popup for the
          /// focused row.
          /// </summary>
          private void GcParams_MouseDoubleClick(object sender, MouseEventArgs e)
          {
              if (gvParams.IsEditing)
                  return;
              if (e.Button != MouseButtons.Left)
                  return;
              GridHitInfo hitInfo = gvParams.CalcHitInfo(e.Location);
              if (hitInfo.HitTest == GridHitTest.Row || hitInfo.HitTest == GridHitTest.RowCell)
              {
                  var presetation = gvParams.GetFocusedRow() as CTacticsParameter;
                  if (presetation == null)
                      return;
                  CTacticsParameter oldParam = this.m_dtNewOldParams[presetation].Parameter;
                  // The popup is read-only for read-only views, running views without dynamic
                  // modification, and price parameters.
                  CTacticParamPopSettingResult result = ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticParamPopSetting(this.m_lsSettings.First(c => c.Parameters.Contains(oldParam)).StrategyCode, presetation.Name, presetation.DataType, presetation.Notes,
                          presetation.Value, presetation.GetEnumValues(),
                          IsReadOnly
                          || (IsRunningParam && !IsDynamicModify)
                          || CPatternItem.IsDefaultPriceParam(presetation.DataType, presetation.Name)
                          );
                  if (!result.IsOk)
                      return;
                  // An OK result is still dropped for read-only views and for running views
                  // without dynamic modification.
                  if (IsReadOnly)
                      return;
                  if (IsRunningParam)
                  {
                      if (!IsDynamicModify)
                          return;
                  }
                  gvParams.SetFocusedRowCellValue("Value", result.Value);
                  presetation.Value = result.Value;
              }
          }
  
          /// <summary>
          /// Converts the typed text with GetValueWithDataType for the row's data type. Converted
          /// text that differs is pushed back into the editor, which raises this handler again; the
          /// working copy always receives the converted value.
          /// </summary>
          private void RepositoryItemTextEdit1_EditValueChanged(object sender, EventArgs e)
          {
              var presentation = gvParams.GetFocusedRow() as CTacticsParameter;
              if (presentation == null)
                  return;
              var textEdit = sender as TextEdit;
              if (textEdit == null)
                  return;
              var value = COptimizeParameter.GetValueWithDataType(textEdit.EditValue as string, presentation.DataType);
              if (!value.Equals(textEdit.EditValue as string))
              {
                  textEdit.EditValue = value;
              }
              presentation.Value = value;
          }
          #endregion
          /// <summary>
          /// Returns false and changes nothing when read-only, running without dynamic
          /// modification, or when the unit model's run is complete. Otherwise copies each working
          /// value onto its original and returns true; the copies remain editable.
          /// </summary>
          public bool SetOK()
          {
              if (IsReadOnly || (IsRunningParam && !IsDynamicModify) || (m_SrcUnitModel != null && m_SrcUnitModel.RunStatuComplete))
                  return false;
  
              foreach (var item in this.m_dtNewOldParams)
              {
                  item.Value.Parameter.Value = item.Key.Value;
              }
              return true;
          }
  
          /// <summary>
          /// 函数 SaveAsDefault()将模式修改后的新值，通过代理写入本地的策略文件并保存
          /// </summary>
          public void SaveAsDefault()
          {
              // 获取本地的模式原型
              CNativeTradeRuleProperty srcNativeTradeRuleProperty = TacticService.Instance.GetTradeRuleProerty(m_SrcPatternItem.StrategyName, true, m_SrcPatternItem.Author);
              // A missing local rule property or creator item ends the save without a message.
              if (srcNativeTradeRuleProperty == null)
                  return;
              // 用原型实例化出使用于模式操作代理里的对象类型值
              CPatternItem srcPatternItem = new CPatternItem(srcNativeTradeRuleProperty);
              // 使用原型绑定的代理，尝试获得原型原型
              IPatternCreatorService svrPatternCreator = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
              CPatternCreatorItem tgtPatternCreatorItem = svrPatternCreator.GetStrategyItem(srcPatternItem, srcPatternItem.StrategyName, srcPatternItem.Author);
              if (tgtPatternCreatorItem == null)
                  return;
              // 循环修改原型
              foreach (KeyValuePair<CTacticsParameter, CParamDescInfo> entry in this.m_dtNewOldParams)
              {
                  // 查找原型的战法设置项
                  var srctacticset = tgtPatternCreatorItem.PatternSet.TacticSettings.FirstOrDefault(pattern => pattern.TacticSetting.Master?.Key.Equals(entry.Value.Key) ?? false);
                  // Settings are matched by Master key against the description info's Key,
                  // parameters by EqualTypeAndCode against the original; unmatched ones are
                  // skipped. Values come from the working copies, so SetOK is not needed first.
                  if (srctacticset != null)
                  {
                      var objecttacts = srctacticset.TacticSetting.Parameters.FirstOrDefault(x => x.EqualTypeAndCode(entry.Value.Parameter));
                      if (objecttacts != null)
                      {
                          // 把修改读回原型的战法参数项
                          objecttacts.Value = entry.Key.Value;
                      }
                  }
              }
              // 更新修改过的模式时间
              tgtPatternCreatorItem.PatternSet.ModifyTime = DateTime.Now;
              // 调用模式修改服务，回写修改
              svrPatternCreator.AddOrUpdate(tgtPatternCreatorItem, srcPatternItem);
          }
  
          /// <summary>
          /// Lets the user pick one CSV, stores its folder as the last workspace directory even
          /// when the import then fails, and shows an error or success message.
          /// </summary>
          public void Import()
          {
              var dialog = new OpenFileDialog { Multiselect = false };
              dialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
              dialog.Title = "导入模式参数";
              dialog.Filter = "csv file|*.csv";
              if (dialog.ShowDialog() != DialogResult.OK)
                  return;
              DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dialog.FileName);
              string strError = ImportPatternParams(dialog.FileName);
              if (!string.IsNullOrEmpty(strError))
              {
                  // 读取失败，显示提示信息
                  ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, strError);
                  return;
              }
              else
              {
                  // 读取成功，显示成功信息                
                  ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Prompt, "符合匹配原则:名称，描述，值类型，值的参数导入成功！");
              }
          }
  
          private string ImportPatternParams(string strFilePath)
          {
              string strError;
              List<List<string>> csvData;
              // Uses the same header text that ExportPatternParams writes.
              if (!CsvHelper.ReadCsvFile(strFilePath, "名称,说明,类型,值", out strError, out csvData))
              {
                  return strError;
              }
              try
              {
                  // Each row updates the first working copy whose name, description and type text
                  // equal its first three fields. An enum parameter takes the fourth field only if
                  // it is one of its enum values; rows matching nothing are ignored.
                  foreach (var data in csvData)
                  {
                      foreach (var item in this.m_dtNewOldParams.Keys)
                      {
                          if (item.Name == data[0] && (item.Desc == data[1] && item.DataTypeDesc == data[2]))
                          {
                              if (item.Enums.Count > 0)
                              {
                                  if (item.Enums.Contains(data[3]))
                                  {
                                      item.Value = data[3];
                                  }
                                  break;
                              }
                              else
                              {
                                  item.Value = data[3];
                                  break;
                              }
                          }
                      }
                  }
                  // Rebuilds so the grid and panels show the imported values.
                  this.RefreshParams();
              }
              catch
              {
                  // Any exception, such as a row with fewer than four fields, yields this message;
                  // values already set by earlier rows keep their new values.
                  strError = "导入过程中遇到问题，导入失败!";
              }
              return strError;
          }
  
          /// <summary>
          /// Refuses an empty parameter list before any dialog appears; otherwise writes to the
          /// chosen path and reports success.
          /// </summary>
          public void Export()
          {
              var dialog = new SaveFileDialog();
              dialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
              if (this.m_dtNewOldParams.Count < 1)
              {
                  ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Error, "参数列表为空！");
                  return;
              }
              dialog.DefaultExt = "*.csv";
              dialog.FileName = "导出模式参数";
              dialog.Filter = "CSV(*.csv)|*.csv";
              dialog.Title = "导出模式参数";
              if (dialog.ShowDialog() != DialogResult.OK)
                  return;
              DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dialog.FileName);
              ExportPatternParams(dialog.FileName);
              ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Prompt, "导出成功！");
          }
  
          private void ExportPatternParams(string strFilePath)
          {
              FileCommon.FileIsExits(strFilePath);
  
              // FileMode.Truncate opens an existing file and empties it, and throws if the file
              // does not exist.
              using (var fs = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read))
              {
                  using (var sw = new StreamWriter(fs, Encoding.Default))
                  {
                      sw.WriteLine("名称,说明,类型,值");
  
                      foreach (var presentation in this.m_dtNewOldParams.Keys)
                      {
                          // Description and value are wrapped in double quotes; name and type text
                          // are written bare, one row per working copy.
                          sw.WriteLine($"{presentation.Name},\"{presentation.Desc}\",{presentation.DataTypeDesc},\"{presentation.Value}\"");
                      }
                  }
              }
          }
  
          /// <summary>
          /// Records whether a running model may be edited and turns the grid's in-cell editing on
          /// or off to match; SetOK and the double-click popup also read the flag.
          /// </summary>
          public void SetIsDynamicModify(bool isDynamic)
          {
              IsDynamicModify = isDynamic;
              if (IsDynamicModify)
              {
                  gvParams.OptionsBehavior.Editable = true;
                  gvParams.OptionsBehavior.ReadOnly = false;
              }
              else
              {
                  gvParams.OptionsBehavior.Editable = false;
                  gvParams.OptionsBehavior.ReadOnly = true;
              }
          }
      }
  }
