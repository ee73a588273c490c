/*
 * Wraps a ScreenTacticsGroup for display in a tree. Its description, condition text and sequence
 * number are copied into bindable string properties, so the view is notified when they change.
 * Assigning TacticsGroup forces Expand to true, pushes that down into the group, and then calls
 * RefreshTacticInfo. Nothing here watches the group itself, so RefreshTacticInfo must be called
 * again if the group's own fields change later. StockGoodsSeqModel is a separate bindable holder
 * of one integer sequence that has a copy constructor.
 */
using DevExpress.Mvvm;
using BriviVik.Modules.Model;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 市场交易单元的公式组合项
    /// 因为是放到树对象中展示的，所以需要实现属性改变的通知
    /// </summary>
    public class StockTreeTacticsGroupModel : BindableBase
    {
        /// <summary>
        /// Plain backing field. Changing TacticsGroup raises no notification of its own; only the
        /// derived string properties do.
        /// </summary>
        ScreenTacticsGroup m_TacticsGroup;
        /// <summary>
        /// 交易单元制定公式组合
        /// </summary>
        /// <param name="tacticsgroup"></param>
        public StockTreeTacticsGroupModel(ScreenTacticsGroup tacticsgroup)
            : this(null, tacticsgroup)
        {

        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="tacticsgroup"></param>
        public StockTreeTacticsGroupModel(StockUnitModel tradeunit, ScreenTacticsGroup tacticsgroup)
        {
            // DataObject may be null, as the one-argument constructor passes. A null tacticsgroup
            // skips the setter, so Expand stays false and the three display strings stay null
            // rather than empty.
            DataObject = tradeunit;
            if (tacticsgroup != null)
                TacticsGroup = tacticsgroup;
        }


        /// <summary>
        /// 公式组合
        /// </summary>
        public ScreenTacticsGroup TacticsGroup
        {
            get { return m_TacticsGroup; }
            set
            {
                m_TacticsGroup = value;
                // Order matters: m_TacticsGroup already holds the new group, so this also writes
                // true into that group's Expand. Any expansion state the group had is overwritten
                // before its text is copied.
                Expand = true;

                RefreshTacticInfo();
            }
        }

        /// <summary>
        /// 刷新公式组合的信息
        /// </summary>
        public void RefreshTacticInfo()
        {
            // A null group clears all three display strings to empty. This is reached when
            // TacticsGroup is assigned null.
            if (m_TacticsGroup == null)
            {

                FormularCodeDesc = string.Empty;
                FormularSeq = string.Empty;


                FormularConditionDesc = string.Empty;
                return;
            }


            FormularCodeDesc = m_TacticsGroup.Desc;
            FormularConditionDesc = m_TacticsGroup.ConditionDesc;

            // The sequence is shown as plain text; for example, a Seq of 3 displays as "3".
            FormularSeq = m_TacticsGroup.Seq.ToString();
        }


        /// <summary>
        /// 交易主单元
        /// </summary>
        public StockUnitModel DataObject { get; private set; }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool Expand
        {
            get { return GetProperty<bool>(() => Expand); }
            set
            {
                SetProperty<bool>(() => Expand, value);
                // The expansion state is mirrored into the wrapped group so it stays with that
                // object. With no group, only this model's value changes.
                if (m_TacticsGroup != null)
                    m_TacticsGroup.Expand = value;
            }
        }

        /// <summary>
        /// 公式标签
        /// </summary>
        public string FormularSeq
        {
            get { return GetProperty<string>(() => FormularSeq); }
            set { SetProperty<string>(() => FormularSeq, value); }
        }


        /// <summary>
        /// 数据组
        /// </summary>
        public string DataSourceGroup
        {
            // RefreshTacticInfo never fills this value; it changes only when set from outside.
            get { return GetProperty<string>(() => DataSourceGroup); }
            set { SetProperty<string>(() => DataSourceGroup, value); }
        }

        /// <summary>
        /// 代码+周期
        /// </summary>
        public string FormularCodeDesc
        {
            get { return GetProperty<string>(() => FormularCodeDesc); }
            set { SetProperty<string>(() => FormularCodeDesc, value); }
        }

        public string FormularConditionDesc
        {
            get { return GetProperty<string>(() => FormularConditionDesc); }
            set { SetProperty<string>(() => FormularConditionDesc, value); }
        }
    }

    public class StockGoodsSeqModel : BindableBase
    {
        public StockGoodsSeqModel()
        {


        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="src"></param>
        public StockGoodsSeqModel(StockGoodsSeqModel src)
        {
            // src must be non-null. Only Seq is copied.
            Seq = src.Seq;
        }


        public int Seq
        {
            get { return GetProperty<int>(() => Seq); }
            set { SetProperty<int>(() => Seq, value); }
        }
    }
}
