using System.Windows.Forms;
using CyvaNix.Common;
using Xunit;

namespace Tests.CyvaNix
{
    public class FormExtentionsTests
    {
        // The views' refresh timers ask on every tick whether their form is active; one never shown is not.
        [Fact]
        public void FormNeverShownIsNotActive()
        {
            using (var form = new Form())
            {
                Assert.False(form.IsActive());
            }
        }
    }
}
