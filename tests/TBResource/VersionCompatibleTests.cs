using System.IO;
using System.Text;
using TBResource;
using Xunit;

namespace Tests.TBResource
{
    public class VersionCompatibleTests
    {
        [Fact]
        public void SerializedRelationsReadBack()
        {
            var all = new VersionCompatibleColllection();
            var main = new CMainVersion { SoftVersion = "5.2.1", DBVersion = "12" };
            main.CompatibleVersions.Add(new CCompatibleVersion { SoftVersion = "5.1.0", DBVersion = "11" });
            all.VersionRelations.Add(main);
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            VersionCompatibleColllection.Serialize(all, file);

            VersionCompatibleColllection back;
            using (var stream = File.OpenRead(file))
                back = VersionCompatibleColllection.Deserialize(stream);
            File.Delete(file);

            var relation = Assert.Single(back.VersionRelations);
            Assert.Equal("12", relation.DBVersion);
            Assert.Equal("5.1.0", Assert.Single(relation.CompatibleVersions).SoftVersion);
        }

        [Theory]
        [InlineData("<other/>")]
        [InlineData("<a></b><root/>")]
        public void DocumentWithoutRootGivesEmptyCollection(string xml)
        {
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            Assert.Empty(VersionCompatibleColllection.Deserialize(stream).VersionRelations);
        }
    }
}
