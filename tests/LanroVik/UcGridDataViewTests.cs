using System.Collections.Generic;
using System.Windows.Forms;
using global::LanroVik;
using Xunit;

namespace Tests.LanroVik
{
    public class UcGridDataViewTests
    {
        [Fact]
        public void LoadDataAsksForThePageFromTheStartWhenTheIndexIsOutsideTheData()
        {
            var grid = new ucGridDataView { Size = new System.Drawing.Size(300, 200) };
            ControlHelper.LoadUcGridDataViewColuns(grid, new List<CDGVColumnAddInfos>
            {
                new CDGVColumnAddInfos("No", 40, true, true, DataGridViewColumnSortMode.Programmatic, DataGridViewContentAlignment.MiddleCenter)
            });
            var asked = new List<int>();
            grid.LoadData += (s, e) => { asked.Add(e.DataIndex); Assert.IsAssignableFrom<DataGridView>(s); };

            grid.DataRowCount = 25;
            grid.VisibleDataIndex = 30;
            grid.FireLoadData();

            Assert.Equal(new[] { 0 }, asked);
            Assert.Single(grid.Columns);
        }
    }
}
