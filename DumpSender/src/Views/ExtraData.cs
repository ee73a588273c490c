/*
 * Holds four settable values (a mark, a zip save path, a set of log paths and a log day count),
 * each written through the base class SetProperty along with its property name.
 */
using System.Collections.Generic;
using System.ComponentModel;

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
    /// <summary>
    /// The field stores the sequence reference it is given, so later changes inside that collection
    /// do not go through SetProperty.
    /// </summary>
    private IEnumerable<string> logPaths;
    public IEnumerable<string> LogPaths {
      get { return logPaths; }
      set { SetProperty(ref logPaths, value, "LogPaths"); }
    }
    private double logDays;
    public double LogDays {
      get { return logDays; }
      set { SetProperty(ref logDays, value, "LogDays"); }
    }
  }
}
