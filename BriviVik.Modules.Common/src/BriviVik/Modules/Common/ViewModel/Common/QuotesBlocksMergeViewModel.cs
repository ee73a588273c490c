using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    /// <summary>
    /// 板块计算：按序号列出参与计算的板块，用公式（序号与 & * + - / \ 及括号，自左向右）算出合约，
    /// 追加或覆盖到目标自定义板块。
    /// </summary>
    public class QuotesBlocksMergeViewModel : ViewModelCore
    {
        private readonly IQuotesBlocksMerge mergeView;

        public QuotesBlocksMergeViewModel(IQuotesBlocksMerge view, QuotesType initQuotesType, QuotesType targetQuotesType)
            : base(view as IUserControl)
        {
            mergeView = view;
            TargetQuotesType = targetQuotesType ?? initQuotesType;
            if (initQuotesType != null)
            {
                AddMergeBlocks(new List<QuotesType> { initQuotesType });
            }
            SelectQuotesTypeCmd = new DelegateCommand<bool>(SelectQuotesType);
            ModifyMergeItemCmd = new DelegateCommand<MergeBlock>(ModifyMergeItem);
            DelMergeItemCmd = new DelegateCommand<MergeBlock>(DelMergeItem);
            MoveUpCmd = new DelegateCommand(() => Move(-1));
            MoveDownCmd = new DelegateCommand(() => Move(1));
            MergeBlocksCmd = new DelegateCommand<bool>(Merge);
        }

        public BindingList<MergeBlock> MergeBlocks { get; } = new BindingList<MergeBlock>();

        private QuotesType targetQuotesType;
        public QuotesType TargetQuotesType
        {
            get { return targetQuotesType; }
            set { SetProperty(ref targetQuotesType, value); }
        }

        public string Expression { get; set; }

        private MergeBlock selectedMergeBlock;
        public MergeBlock SelectedMergeBlock
        {
            get { return selectedMergeBlock; }
            set
            {
                selectedMergeBlock = value;
                RaisePropertiesChanged("SelectedMergeBlock", "IsCanMoveUp", "IsCanMoveDown");
            }
        }

        public bool IsCanMoveUp
        {
            get { return SelectedMergeBlock != null && MergeBlocks.IndexOf(SelectedMergeBlock) > 0; }
        }

        public bool IsCanMoveDown
        {
            get { return SelectedMergeBlock != null && MergeBlocks.IndexOf(SelectedMergeBlock) < MergeBlocks.Count - 1; }
        }

        /// <summary>
        /// true 选目标自定义板块，false 添加参与计算的板块
        /// </summary>
        public DelegateCommand<bool> SelectQuotesTypeCmd { get; private set; }
        public DelegateCommand<MergeBlock> ModifyMergeItemCmd { get; private set; }
        public DelegateCommand<MergeBlock> DelMergeItemCmd { get; private set; }
        public DelegateCommand MoveUpCmd { get; private set; }
        public DelegateCommand MoveDownCmd { get; private set; }
        /// <summary>
        /// true 追加到目标板块，false 覆盖目标板块
        /// </summary>
        public DelegateCommand<bool> MergeBlocksCmd { get; private set; }

        private void SelectQuotesType(bool isTarget)
        {
            var uc = isTarget ? new QuotesBlocksUC(true, false, false) : new QuotesBlocksUC(true, true);
            if (!ShowBlocksDialog(uc))
            {
                return;
            }
            if (isTarget)
            {
                TargetQuotesType = uc.SelectedQuotesType;
                return;
            }
            AddMergeBlocks(uc.CheckedQuotesTypes);
        }

        private void ModifyMergeItem(MergeBlock item)
        {
            var uc = new QuotesBlocksUC(true, false);
            if (item == null || !ShowBlocksDialog(uc) || uc.SelectedQuotesType == null)
            {
                return;
            }
            item.QuotesType = uc.SelectedQuotesType;
            MergeBlocks.ResetItem(MergeBlocks.IndexOf(item));
        }

        private void DelMergeItem(MergeBlock item)
        {
            if (item == null || !MergeBlocks.Remove(item))
            {
                return;
            }
            Renumber();
            SelectedMergeBlock = null;
        }

        private void Move(int offset)
        {
            var index = SelectedMergeBlock == null ? -1 : MergeBlocks.IndexOf(SelectedMergeBlock);
            if (index < 0 || index + offset < 0 || index + offset >= MergeBlocks.Count)
            {
                return;
            }
            var item = SelectedMergeBlock;
            MergeBlocks.RemoveAt(index);
            MergeBlocks.Insert(index + offset, item);
            Renumber();
            mergeView?.SelectMergeBlock(index + offset);
        }

        /// <summary>
        /// 新加板块接在列表后，其序号以并集接到公式后。
        /// </summary>
        private void AddMergeBlocks(List<QuotesType> quotesTypes)
        {
            var seqs = new List<string>();
            foreach (var quotesType in quotesTypes)
            {
                MergeBlocks.Add(new MergeBlock { Seq = MergeBlocks.Count + 1, QuotesType = quotesType });
                seqs.Add(MergeBlocks.Count.ToString());
            }
            if (seqs.Count == 0)
            {
                return;
            }
            Expression = string.IsNullOrWhiteSpace(Expression) ? string.Join("&", seqs) : Expression + "&" + string.Join("&", seqs);
            mergeView?.SetMergeExpression(Expression);
            mergeView?.SelectMergeBlock(MergeBlocks.Count - 1);
        }

        private void Renumber()
        {
            for (int i = 0; i < MergeBlocks.Count; i++)
            {
                MergeBlocks[i].Seq = i + 1;
            }
            MergeBlocks.ResetBindings();
        }

        private void Merge(bool isAppend)
        {
            if (TargetQuotesType == null || !TargetQuotesType.IsCustom)
            {
                ShowWarning("请选择目标板块。");
                return;
            }
            string error;
            var codeIDs = Calculate(Expression, out error);
            if (codeIDs == null)
            {
                ShowWarning(error);
                return;
            }
            CustomQuoteHelper.AddToCustomQuoteGroup(TargetQuotesType.CustomQuotesID, codeIDs, !isAppend);
            mergeView?.Close();
        }

        /// <summary>
        /// 计算公式; 出错时返回 null 并给出原因。
        /// </summary>
        public List<NativeCodeID> Calculate(string expression, out string error)
        {
            error = null;
            var tokens = (expression ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToList();
            if (tokens.Count == 0)
            {
                error = "请输入计算公式。";
                return null;
            }
            int pos = 0;
            var result = ParseExpr(tokens, ref pos, ref error);
            if (result != null && pos < tokens.Count)
            {
                error = string.Format("公式第{0}个字符“{1}”有误。", pos + 1, tokens[pos]);
                result = null;
            }
            return result;
        }

        private List<NativeCodeID> ParseExpr(List<char> tokens, ref int pos, ref string error)
        {
            var left = ParseTerm(tokens, ref pos, ref error);
            while (left != null && pos < tokens.Count && tokens[pos] != ')')
            {
                SetOperators op;
                switch (tokens[pos])
                {
                    case '&':
                    case '+':
                        op = SetOperators.Union;
                        break;
                    case '*':
                        op = SetOperators.Intersect;
                        break;
                    case '-':
                        op = SetOperators.Diff;
                        break;
                    case '/':
                        op = SetOperators.InverseIntersect;
                        break;
                    case '\\':
                        op = SetOperators.InverseDiff;
                        break;
                    default:
                        error = string.Format("公式第{0}个字符“{1}”有误。", pos + 1, tokens[pos]);
                        return null;
                }
                pos++;
                var right = ParseTerm(tokens, ref pos, ref error);
                left = right == null ? null : Apply(op, left, right);
            }
            return left;
        }

        private List<NativeCodeID> ParseTerm(List<char> tokens, ref int pos, ref string error)
        {
            if (pos >= tokens.Count)
            {
                error = "公式不完整。";
                return null;
            }
            if (tokens[pos] == '(')
            {
                pos++;
                var inner = ParseExpr(tokens, ref pos, ref error);
                if (inner != null && (pos >= tokens.Count || tokens[pos] != ')'))
                {
                    error = "公式括号不匹配。";
                    return null;
                }
                pos++;
                return inner;
            }
            int start = pos;
            while (pos < tokens.Count && char.IsDigit(tokens[pos]))
            {
                pos++;
            }
            if (pos == start)
            {
                error = string.Format("公式第{0}个字符“{1}”有误。", pos + 1, tokens[pos]);
                return null;
            }
            var seq = int.Parse(new string(tokens.GetRange(start, pos - start).ToArray()));
            var block = MergeBlocks.FirstOrDefault(it => it.Seq == seq);
            if (block == null)
            {
                error = string.Format("序号为{0}的板块不存在。", seq);
                return null;
            }
            return QuotesTypeDatas.GetCodeIDsByQuotesType(block.QuotesType, null);
        }

        private static List<NativeCodeID> Apply(SetOperators op, List<NativeCodeID> left, List<NativeCodeID> right)
        {
            switch (op)
            {
                case SetOperators.Intersect:
                    return left.Where(right.Contains).ToList();
                case SetOperators.Diff:
                    return left.Where(it => !right.Contains(it)).ToList();
                case SetOperators.InverseIntersect:
                    return left.Where(it => !right.Contains(it)).Concat(right.Where(it => !left.Contains(it))).ToList();
                case SetOperators.InverseDiff:
                    return right.Where(it => !left.Contains(it)).ToList();
                default:
                    return left.Union(right).ToList();
            }
        }

        private static bool ShowBlocksDialog(QuotesBlocksUC uc)
        {
            var options = new FormOptions(uc.Text)
            {
                ShowDialog = true,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                MininumSize = uc.MinimumSize,
                FormSize = uc.Size
            };
            return ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, options) == DialogResult.OK;
        }

        private static void ShowWarning(string msg)
        {
            ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, msg);
        }
    }
}
