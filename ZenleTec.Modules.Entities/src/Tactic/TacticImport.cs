/*
 * Display models for the tactic export and import screens, all change-notifying. ExportModel holds
 * texts and enable flags for moving entries between the waiting and added lists. On import, each
 * CNativeStrategy becomes an ImportModel wrapped by a TacticImportTreeItemModel, and items are
 * grouped under TacticImportTreeCategoryModel nodes whose base holds a null ImportModel. Selection
 * flows both ways: checking a category sets every child, and a child change calls back through
 * SelectChanged so the category recomputes whether all children are selected.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using System.Drawing;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 导出的公式,由ViewModel转换而来,仅仅只为了显示给用户,
    /// 无复杂逻辑
    /// </summary>
    public class ExportModel : BindableBase
    {
        public ExportModel()
        {

        }
        /// <summary>
        /// 待选择内容
        /// </summary>
        public string WaitDesc
        {
            get { return GetProperty(() => WaitDesc); }
            set { SetProperty(() => WaitDesc, value); }
        }
        /// <summary>
        /// 已选择内容
        /// </summary>
        public string AddedDesc
        {
            get { return GetProperty(() => AddedDesc); }
            set { SetProperty(() => AddedDesc, value); }
        }
        /// <summary>
        /// 将选中公式追加至已选列表
        /// </summary>
        public bool EnableMoveToRight
        {
            get { return GetProperty(() => EnableMoveToRight); }
            set { SetProperty(() => EnableMoveToRight, value); }
        }
        /// <summary>
        /// 追加全部公式至已选
        /// </summary>
        public bool EnableMoveAllToRight
        {
            get { return GetProperty(() => EnableMoveAllToRight); }
            set { SetProperty(() => EnableMoveAllToRight, value); }
        }
        /// <summary>
        /// 移动选中至左
        /// </summary>
        public bool EnableMoveToLeft
        {
            get { return GetProperty(() => EnableMoveToLeft); }
            set { SetProperty(() => EnableMoveToLeft, value); }
        }
        /// <summary>
        /// 移动全部至左
        /// </summary>
        public bool EnableMoveAllToLeft
        {
            get { return GetProperty(() => EnableMoveAllToLeft); }
            set { SetProperty(() => EnableMoveAllToLeft, value); }
        }
        /// <summary>
        /// 指标,系统,首K
        /// </summary>
        public ETacticExportTacticType ExportTacticType
        {
            get { return GetProperty(() => ExportTacticType); }
            set { SetProperty(() => ExportTacticType, value); }
        }
    }

    /// <summary>
    /// 导入的公式,由ViewModel转换而来,仅仅只为了显示给用户,
    /// 无复杂逻辑
    /// </summary>
    public class ImportModel : BindableBase
    {
        public ImportModel(CNativeStrategy strategy)
        {
            Strategy = strategy;
            // GetID 1 sets ExistsSrcCode, 2 sets ExistsEmptyCode, and any other value leaves both
            // false, which makes Exists false and ShowColor black.
            ExistsSrcCode = (strategy.GetID() == 1);
            ExistsEmptyCode = (strategy.GetID() == 2);
            // Imported entries start selected.
            Selected = true;
            Code = strategy.GetCode();
            Name = strategy.GetName();
            IsCodeInvisible = strategy.IsInvisible();
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool Selected { get; set; }
        /// <summary>
        /// 公式代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 公式名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// EXISTS_SRC_STRATEGY_CODE,  //导入文件中公式代码在系统已经存在，文件公式代码不为空，系统中公式代码不为空，
        /// EXISTS_EMPTY_STRATEGY_CODE,//导入文件中公式代码在系统已经存在，文件公式代码不为空，系统中公式代码为空
        /// NOT_EXISTS_STRATEGY_CODE,  //导入文件中公式代码在系统不存在
        /// </summary>
        public bool Exists
        {
            // Derived, not stored; its own change is never announced, only ShowColor's.
            get { return ExistsSrcCode || ExistsEmptyCode; }
        }
        public bool ExistsSrcCode
        {
            get { return GetProperty(() => ExistsSrcCode); }
            set
            {
                SetProperty(() => ExistsSrcCode, value);
                // ShowColor depends on Exists, which this flag feeds, so the bound colour is told
                // to refresh.
                RaisePropertyChanged(() => ShowColor);
            }
        }
        public bool ExistsEmptyCode
        {
            get { return GetProperty(() => ExistsEmptyCode); }
            set
            {
                SetProperty(() => ExistsEmptyCode, value);
                RaisePropertyChanged(() => ShowColor);
            }
        }
        /// <summary>
        /// 公式代码是否为空
        /// </summary>
        public bool IsCodeInvisible { get; set; }
        /// <summary>
        /// 显示颜色(红,黑)
        /// </summary>
        public Color ShowColor
        {
            get
            {
                // Red marks an entry whose code already exists in either form; all others stay
                // black.
                if (!Exists)
                    return Color.Black;
                return Color.Red;
            }
        }

        public CNativeStrategy Strategy { get; set; }
    }
    /// <summary>
    /// 导入界面中,总的公式模型
    /// </summary>
    public class TacticImportBaseModel: BindableBase
    {
        /// <summary>
        /// Passing null makes a category node: bTactic turns false and every ImportModel-backed
        /// getter below falls back to false or an empty string.
        /// </summary>
        public TacticImportBaseModel(ImportModel item)
        {
            ImportModel = item;
        }


        public ImportModel ImportModel { get; private set; }


        /// <summary>
        /// 展开
        /// </summary>
        public bool Expand
        {
            get { return GetProperty(() => Expand); }
            set { SetProperty(() => Expand, value); }
        }

        /// <summary>
        /// 可见的子sheet
        /// </summary>
        public bool VisibChild { get { return bTactic; } }
        /// <summary>
        /// 可见的父sheet
        /// </summary>
        public bool VisibParent { get { return bTactic ? false : true; } }
    
        /// <summary>
        /// 子节点表示公式
        /// </summary>
        public bool bTactic 
        { 
            get 
            { 
                // True only for item nodes, which drives VisibChild and its inverse VisibParent.
                return (ImportModel != null);                
            } 
        }
        /// <summary>
        /// 公式是否被选中
        /// </summary>
        public bool bSelected 
        { 
            get 
            {
                return ImportModel != null && ImportModel.Selected;
            }
            set
            {
                // On a category node the value is dropped, but the notification and the callback
                // still run.
                if (ImportModel != null)
                    ImportModel.Selected = value;
                RaisePropertyChanged("bSelected");
                // SelectChanged is set by the category's AddChild, so each change makes the parent
                // recompute its check box.
                if (SelectChanged != null)
                    SelectChanged();
            }
        }
        /// <summary>
        /// 公式Code
        /// </summary>
        public string strCode 
        {
            get
            {
                if (ImportModel != null)
                    return ImportModel.Code;
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// 公式Name
        /// </summary>
        public string strName 
        {
            get
            {
                if (ImportModel != null)
                    return ImportModel.Name;
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// 公式Exists
        /// </summary>
        public bool Exists { get { return (ImportModel != null && ImportModel.Exists); } }
        /// <summary>
        /// EXISTS_SRC_STRATEGY_CODE,  //导入文件中公式代码在系统已经存在，文件公式代码不为空，系统中公式代码不为空，
        /// </summary>
        public bool ExistsSrcCode
        {
            get { return (ImportModel != null && ImportModel.ExistsSrcCode); }
            set
            {
                if (ImportModel != null)
                    ImportModel.ExistsSrcCode = value;
                // strExists is derived from these flags, so its bound text is refreshed; Exists
                // itself is not announced here.
                RaisePropertyChanged(() => strExists);
            } 
        }
        /// <summary>
        /// EXISTS_EMPTY_STRATEGY_CODE,//导入文件中公式代码在系统已经存在，文件公式代码不为空，系统中公式代码为空
        /// </summary>
        public bool ExistsEmptyCode
        {
            get { return (ImportModel != null && ImportModel.ExistsEmptyCode); }
            set
            {
                if (ImportModel != null)
                    ImportModel.ExistsEmptyCode = value;
                RaisePropertyChanged(() => strExists);
            }
        }
        /// <summary>
        /// 公式Invisible
        /// </summary>
        public bool IsCodeInvisible { get { return (ImportModel != null && ImportModel.IsCodeInvisible); } }
        /// <summary>
        /// 是否已存在(7,8)
        /// </summary>
        public string strExists 
        {
            get
            {
                if (ImportModel == null)
                    return string.Empty;
                // Category nodes show no text; items format Exists through GetBoolFlagString.
                return NormalCommon.GetBoolFlagString(Exists);
            }
        }
        /// <summary>
        /// 公式是否公式(6,7)
        /// </summary>
        public string strCodeInvisible
        {
            get
            {
                if (ImportModel == null)
                    return string.Empty;
                return NormalCommon.GetBoolFlagString(ImportModel.IsCodeInvisible);
            }
        }

        public Action SelectChanged { get; set; }
    }


    /// <summary>
    /// 第一级子节点,表示一种类型的公式
    /// </summary>
    public class TacticImportTreeCategoryModel : TacticImportBaseModel
    {
        /// <summary>
        /// Categories wrap no ImportModel and start expanded with no children.
        /// </summary>
        public TacticImportTreeCategoryModel(string category):base(null)
        {
            Expand = true;
            strCategory = category;
            Tactics = new ObservableCollection<TacticImportTreeItemModel>();
        }
        /// <summary>
        /// Starts false and is recomputed only when a child's bSelected is set, not when children
        /// are added.
        /// </summary>
        public bool bCategoryChecked
        {
            get { return GetProperty(() => bCategoryChecked); }
            set
            {
                SetProperty(() => bCategoryChecked, value);
                // IsSetting blocks re-entry: each child's bSelected setter calls RefreshChecked,
                // which returns at once while the flag is set, so the category is not recomputed
                // once per child.
                if (!IsSetting)
                {
                    IsSetting = true;
                    foreach (TacticImportTreeItemModel tactic in Tactics)
                    {
                        tactic.bSelected = value;
                    }
                    IsSetting = false;
                }
            }
        }
        public string strCategory
        {
            get { return GetProperty(() => strCategory); }
            set { SetProperty(() => strCategory, value); }
        }

        public ObservableCollection<TacticImportTreeItemModel> Tactics { get; set; }

        public bool IsSetting { get; set; }
        /// <summary>
        /// Plain flag, not read by this class.
        /// </summary>
        public bool IsFormulars { get; set; }

        public void AddChild(TacticImportTreeItemModel item)
        {
            Tactics.Add(item);
            // Overwrites any earlier SelectChanged on the item; only children added here report
            // back to this category.
            item.SelectChanged = RefreshChecked;
        }
        private void RefreshChecked()
        {
            // Ignored while the category is itself pushing a value down to its children.
            if (IsSetting)
                return;
            // Set so that the bCategoryChecked assignment below does not push the value back down
            // to every child.
            IsSetting = true;
            // Example: three children with one unchecked give false, and checking it again gives
            // true; an empty category counts as all selected.
            bool bAllSelected = true;
            foreach (TacticImportTreeItemModel item in Tactics)
            {
                if (!item.bSelected)
                {
                    bAllSelected = false;
                    break;
                }
            }
            bCategoryChecked  =bAllSelected;
            IsSetting = false;
            
        }
    }
    /// <summary>
    /// 第二级子节点,表示某一公式
    /// </summary>
    public class TacticImportTreeItemModel : TacticImportBaseModel
    {
        /// <summary>
        /// Item node for one imported formula; all its behaviour comes from the base with a
        /// non-null ImportModel.
        /// </summary>
        public TacticImportTreeItemModel(ImportModel item) : base(item)
        {

        }
    }
}
