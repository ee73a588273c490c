using DumpSender.Create;

using Newtonsoft.Json;

namespace DumpSender.Views {
  class ExtraData: BindableBase2 {
    private string mark;
    public string Mark {
      get { return mark; }
      set { SetProperty(ref mark, value, "Mark"); }
    }
    private string zipSavePath;
    public string ZipSavePath {
      get { return zipSavePath; }
      set { SetProperty(ref zipSavePath, value, "ZipSavePath"); }
    }
  }

  static class ExtraDataExtensions {
    /// <summary>
    /// Only Mark is copied; ZipSavePath is not part of the returned DumpInfo, and metadata is read
    /// fresh on each call.
    /// </summary>
    public static DumpInfo Create(this ExtraData extraData) {
      return new DumpInfo() { Metadata = MetadataManager.GetMetadata(), Mark = extraData.Mark };
    }
  }
}
