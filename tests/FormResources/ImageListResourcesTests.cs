using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Xunit;
using ZenleTec.Modules.Rpt.Views.DataCenter;

namespace Tests.FormResources
{
    /// <summary>
    /// A form's designer code takes its image list from the form's .resx ("imgMain.ImageStream") and then names
    /// each image (SetKeyName): the stream must reach the form under Mono with an image for every key.
    /// </summary>
    public class ImageListResourcesTests
    {
        [Fact]
        public void FormImageListComesFromItsResx()
        {
            using (var view = new BasicDataQueryResultUC())
            {
                var images = (ImageList)view.Controls.OfType<TreeList>().Single().ColumnsImageList;
                Assert.Equal(new[] { "Collapse.png", "Expand.png" }, images.Images.Keys.Cast<string>());
            }
        }
    }
}
