using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;

namespace ZenleTec.Modules.Rpt.Views.StockSelect
{
    /// <summary>
    /// 表达式编辑: 确定时由解析器检查, 通过后 ResultStr 为所输入的表达式
    /// </summary>
    public abstract class StockSelectParseUCBase : TradeUnitDialogUC
    {
        protected readonly TextBox tbExpression = new TextBox { Dock = DockStyle.Top, Multiline = true, Height = 80, ScrollBars = ScrollBars.Vertical };

        protected StockSelectParseUCBase(string expression)
        {
            Size = new Size(520, 360);
            MinimumSize = new Size(400, 240);
            tbExpression.Text = expression;
            Controls.Add(tbExpression);
            CheckOkFunc = () =>
            {
                torsafen.NativeSelectResult result = Parse(tbExpression.Text.Trim());
                if (result != null && !result.blSuccess)
                {
                    MessageBox.Show(result.strErrorInfo, "表达式错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                ResultStr = tbExpression.Text.Trim();
                return true;
            };
        }

        public string ResultStr { get; private set; }

        protected abstract torsafen.NativeSelectResult Parse(string expression);
    }

    /// <summary>
    /// 分组板块计算表达式(按分组序号)
    /// </summary>
    public class StockSelectGroupParseUC : StockSelectParseUCBase
    {
        private readonly torsafen.CNativePickSetParser m_parser;

        public StockSelectGroupParseUC(torsafen.CNativePickSetParser parser, string expression) : base(expression)
        {
            m_parser = parser;
            m_Grid.Visible = false;
        }

        protected override torsafen.NativeSelectResult Parse(string expression)
        {
            string[] conditionNos = null;
            return m_parser.Parse(expression, ref conditionNos);
        }
    }

    /// <summary>
    /// 选股表达式(按指标条件序号), 下方列出用例
    /// </summary>
    public class StockSelectExpressionParseUC : StockSelectParseUCBase
    {
        private readonly torsafen.CNativePickParser m_parser;

        public StockSelectExpressionParseUC(torsafen.CNativePickParser parser, string expression) : base(expression)
        {
            m_parser = parser;
            m_Grid.SelectedObject = null;
            var lvDemos = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            lvDemos.Columns.Add("用例", 120);
            lvDemos.Columns.Add("条件", 160);
            lvDemos.Columns.Add("表达式", 80);
            lvDemos.Columns.Add("说明", 300);
            lvDemos.Items.AddRange(StockSelectExpressionDemo.GetDemos().Select(c => new ListViewItem(new[] { c.Name, c.Condition, c.Expression, c.Desc })).ToArray());
            m_Grid.Visible = false;
            Controls.Add(lvDemos);
            lvDemos.BringToFront();
        }

        protected override torsafen.NativeSelectResult Parse(string expression)
        {
            return m_parser.Parse(expression);
        }
    }
}
