using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.Rpt
{
    public class SetParamRangeTests
    {
        // 优化参数设置 at its designed size shows 最小值, 最大值 and 步长 on one row.
        [Fact]
        public void RangeRowShowsStepBesideMinAndMax()
        {
            var uc = new SetParamRangeUC { ViewModel = new SetParamRangeViewModel() };
            using (var form = new Form { ClientSize = uc.Size })
            {
                form.Controls.Add(uc);
                form.Show();
                Application.DoEvents();
                var edits = uc.Controls.Find("edtMin", true).Concat(uc.Controls.Find("edtStep", true)).ToList();
                Assert.Equal(edits[0].Top, edits[1].Top);
            }
        }
    }
}
