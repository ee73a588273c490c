/*
 * Prepares the label and visibility state for a setting view about one big category. A caller gets
 * a fresh instance, because the export is non-shared, and then calls Init with the category. The
 * properties keep their values in the base class's store through GetProperty and SetProperty, so
 * bound views see each change.
 */
using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using LanroVik;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using torsafen;

namespace BriviVik.Modules.KChart.Views {
    /// <summary>
    /// 大类设置标识
    /// </summary>
    [Export(typeof(CategorySetFlagSettingViewModel))]//不要共享这个ViewMode导出
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CategorySetFlagSettingViewModel : TBViewModel {
        /// <summary>
        /// 依赖注入
        /// </summary>
        [ImportingConstructor]
        public CategorySetFlagSettingViewModel() {
        }
        public void Init(NativeCategory category) {
            // The description puts the category's display text from ConvertToDescription inside
            // the big-category label and parentheses.
            BigCategoryDesc = string.Format("大类({0})", CNativeEnumConvert.ConvertToDescription(category));
            // CategoryVisible follows whether the goods-property service reports that this big
            // category contains categories, so a view bound to it can hide category choices when
            // there are none.
            if (GoodsPropertyService.Instance.IsBigCategoryHaveCategory(category)) {
                CategoryVisible = true;
                SetFlag = ESetCategoryTradeSettingFlag.Category;
            } else {
                CategoryVisible = false;
                SetFlag = ESetCategoryTradeSettingFlag.Category;
            }
        }
        /// <summary>
        /// 大类描述
        /// </summary>
        public string BigCategoryDesc {
            get {
                // The value is read from the base class's store under the property named in the
                // expression; SetProperty on the same key stores a new value and notifies
                // bindings.
                return GetProperty(() => BigCategoryDesc);
            }
            set {
                SetProperty(() => BigCategoryDesc, value);
            }
        }

        /// <summary>
        /// 大类设置标识
        /// </summary>
        public ESetCategoryTradeSettingFlag SetFlag {
            get {
                return GetProperty(() => SetFlag);
            }
            set {
                SetProperty(() => SetFlag, value);
            }
        }

        /// <summary>
        /// 大类下是否有分类
        /// </summary>
        public bool CategoryVisible {
            get {
                return GetProperty(() => CategoryVisible);
            }
            set {
                SetProperty(() => CategoryVisible, value);
            }
        }

    }
}
