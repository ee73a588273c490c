/*
 * Holds persisted filter-template lists and the runtime state of a read-tape view.
 * OptimizeRptFilterTemplateColllection reads and writes its template list as indented UTF-8 XML
 * under one static lock, returning null for a missing file and an empty collection when parsing
 * fails. QuantReadTapeConfig persists only its name, ID and reference IDs, and keeps unpersisted
 * per-column display settings whose setters fire callback hooks only on a real change.
 * QuantReadTapeRefreshData groups incoming data into batches tagged with a data version, drops
 * batches whose version differs from the current one, and hands them out one at a time through
 * CheckNext and GetCurrent, while a static registry gathers changed cells and finished data across
 * all instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using CyvaNix;
using CyvaNix.Log;

namespace ZenleTec.Modules.Entities.Rpt
{
  /// <summary>
  /// The root element name "root" must match the element both deserializers look for with
  /// ReadToFollowing.
  /// </summary>
  [Serializable, XmlRoot("root")]
  public class OptimizeRptFilterTemplateColllection
  {
    private List<OptimizeRptFilterTemplate> m_alInfo = new List<OptimizeRptFilterTemplate>();

    [XmlArray("Templates"), XmlArrayItem("Template")]
    public System.Collections.Generic.List<OptimizeRptFilterTemplate> Templates
    {
      get { return m_alInfo; }
    }

    /// <summary>
    /// Returns null when the file does not exist, otherwise the parsed collection, or a new empty
    /// collection when no "root" element is found or parsing throws. Unlike DeserializeTemplate it
    /// first calls TBRestoreBackFile, and its try block also covers ReadToFollowing, so malformed
    /// XML before the root yields an empty collection rather than an exception.
    /// </summary>
    public static OptimizeRptFilterTemplateColllection Deserialize(string templatePath)
    {
      String fileName = Path.Combine(templatePath);
      BriviVik.Common.FileCommon.TBRestoreBackFile(fileName);
      if (!File.Exists(fileName))
      {
        return null;
      }
      OptimizeRptFilterTemplateColllection info = null;
      XmlSerializer s = new XmlSerializer(typeof(OptimizeRptFilterTemplateColllection));
      // Reading takes the same lockText as Serializer and SerializerTemplate, so a read never
      // overlaps a write made through those methods.
      lock (lockText)
      {
        System.Xml.XmlTextReader xtRead = new System.Xml.XmlTextReader(new StreamReader(fileName, Encoding.UTF8));
        xtRead.XmlResolver = null;
        try
        {
          // ReadToFollowing leaves the reader on the root element so the serializer starts there;
          // without a root, info stays null and is replaced by an empty collection below.
          if (xtRead.ReadToFollowing("root"))
          {
            info = s.Deserialize(xtRead) as OptimizeRptFilterTemplateColllection;
          }
        }
        catch
        {
          info = null;
        }
        xtRead.Close();
      }
      if (info == null)
      {
        info = new OptimizeRptFilterTemplateColllection();
      }
      return info;
    }

    /// <summary>
    /// Same result rules as Deserialize, except that only the Deserialize call is inside the try,
    /// so an exception thrown by ReadToFollowing reaches the caller.
    /// </summary>
    public static OptimizeRptFilterTemplateColllection DeserializeTemplate(string fileName)
    { 
      if(!File.Exists(fileName))
      {
        return null;
      }
      OptimizeRptFilterTemplateColllection info = null;
      XmlSerializer s = new XmlSerializer(typeof(OptimizeRptFilterTemplateColllection));
      lock (lockText)
      {
        System.Xml.XmlTextReader xtRead = new System.Xml.XmlTextReader(new StreamReader(fileName, Encoding.UTF8));
        xtRead.XmlResolver = null;
        if(xtRead.ReadToFollowing("root"))
        {
          try
          {
            info = s.Deserialize(xtRead) as OptimizeRptFilterTemplateColllection;
          }
          catch
          {
            info = null;
          }
        }
        xtRead.Close();
      }
      if (info == null)
      {
        info = new OptimizeRptFilterTemplateColllection();
      }
      return info;
    }
    
    /// <summary>
    /// Writes to the fixed file name FilterTemplate.xml inside the folder filePath, holding
    /// lockText for the whole write.
    /// </summary>
    public static void Serializer(OptimizeRptFilterTemplateColllection instance, string filePath)
    {
      string fileName = Path.Combine(filePath, "FilterTemplate.xml");
      lock (lockText)
      {
        SerializerLocal(instance, fileName);
      }
    }

    /// <summary>
    /// Takes no lock itself; callers that need exclusion wrap it as Serializer does. Every
    /// exception is swallowed, so a failed write leaves no signal to the caller.
    /// </summary>
    public static void SerializerLocal(OptimizeRptFilterTemplateColllection instance, string fileName)
    {
      try
      {
        BriviVik.Common.FileCommon.FileIsExits(fileName);
        XmlSerializer s = new XmlSerializer(typeof(OptimizeRptFilterTemplateColllection));
        System.Xml.XmlTextWriter xtWrite = new System.Xml.XmlTextWriter(fileName, Encoding.UTF8);
        xtWrite.Formatting = System.Xml.Formatting.Indented;
        xtWrite.Indentation = 2;
        xtWrite.WriteStartDocument();
        s.Serialize(xtWrite, instance);
        xtWrite.WriteEndDocument();
        xtWrite.Close();
        if (string.IsNullOrEmpty(fileName))
        {
          File.Delete(fileName);
        }
      }
      catch { }
    }

    /// <summary>
    /// Same output format as SerializerLocal, but it holds lockText and reports the outcome: true
    /// after a full write, false on any exception.
    /// </summary>
    public static bool SerializerTemplate(OptimizeRptFilterTemplateColllection instance, string fileName)
    {
      lock(lockText)
      {
        try
        {
          XmlSerializer s = new XmlSerializer(typeof(OptimizeRptFilterTemplateColllection));
          System.Xml.XmlTextWriter xtWrite = new System.Xml.XmlTextWriter(fileName, Encoding.UTF8);
          xtWrite.Formatting = System.Xml.Formatting.Indented;
          xtWrite.Indentation = 2;
          xtWrite.WriteStartDocument();
          s.Serialize(xtWrite, instance);
          xtWrite.WriteEndDocument();
          xtWrite.Close();
          return true;
        }
        catch 
        {
          return false;
        }
      }
    }
    /// <summary>
    /// Static, so one lock serializes reads and writes across every instance and file handled by
    /// this class.
    /// </summary>
    private static object lockText = new object();
  }

  /// <summary>
  /// Only Name and ID (as attributes) and HsRefIDs are written to XML; every member marked
  /// XmlIgnore is runtime state rebuilt after loading.
  /// </summary>
  public class QuantReadTapeConfig
  {
    public QuantReadTapeConfig()
    {
      HsRefIDs = new HashSet<string>();
      RefreshData = new QuantReadTapeRefreshData();
    }

    #region 属性
    [XmlIgnore]
    public string WorkSpaceName { get; set; }

    [XmlIgnore]
    public string WorkSpaceAndName
    {
      // For example, WorkSpaceName "A" and Name "B" give "A--B".
      get { return this.WorkSpaceName + "--" + this.Name; }
    }

    [XmlAttribute]
    public string Name { get; set; }

    [XmlAttribute]
    public string ID { get; set; }

    [XmlArray("HsRefIDs"), XmlArrayItem("RefID")]
    public HashSet<string> HsRefIDs { get; set; }

    /// <summary>
    /// Reads through RefreshData, which only the constructor assigns because its setter is private.
    /// </summary>
    [XmlIgnore]
    public ulong DataVersion { get { return this.RefreshData.DataVersion; } }

    [XmlIgnore]
    public object ServiceObj { get; set; }

    [XmlIgnore]
    public string LimitWorkSpaceName { get; set; }

    [XmlIgnore]
    public Action<bool, string, bool> RstFstColVsbCapAction { get; set; }

    [XmlIgnore]
    public Action<string> RefreshTotalRowCountAction { get; set; }

    [XmlIgnore]
    public Action<Dictionary<string, Type>> AddColsAction { get; set; }

    [XmlIgnore]
    public Action<List<string>> RemoveColsAction { get; set; }

    [XmlIgnore]
    public Action CheckSortAction { get; set; }

    [XmlIgnore]
    public Action<CStrategyToolBarCtrl> AddToolBarAction { get; set; }

    [XmlIgnore]
    public Action<String> RemoveToolBarCsAction { get; set; }

    [XmlIgnore]
    public QuantReadTapeRefreshData RefreshData { get; private set; }

    [XmlIgnore]
    public Action<string, int> SetColIndexAction { get; set; }

    [XmlIgnore]
    public Action<string, int> SetColFontSizeAction { get; set; }

    [XmlIgnore]
    public Action<string, EStrategyQuoteColAlign> SetColAlignAction { get; set; }

    [XmlIgnore]
    public Action<string, int> SetColWidthAction { get; set; }

    [XmlIgnore]
    public Action<string, int> SetColDigitAction { get; set; }

    [XmlIgnore]
    public Action<string, bool> SetColHideAction { get; set; }
    #endregion

    #region PlotConfig
    /// <summary>
    /// Default of 2 decimal places, used by GetNumricColumnFormatStr when a column has no digit
    /// count of its own.
    /// </summary>
    [XmlIgnore]
    public QuantReadTapeConfigInt CiDigit { get; private set; } = new QuantReadTapeConfigInt(2);

    [XmlIgnore]
    public QuantReadTapeConfigInt CiWidth { get; private set; } = new QuantReadTapeConfigInt(100);

    /// <summary>
    /// KeyColumnInt holds the settings for the column addressed by a null or empty name;
    /// DtConfigColumns holds them for every named column.
    /// </summary>
    [XmlIgnore]
    public CStrategyQuotePlotColumn KeyColumnInt { get; private set; } = new CStrategyQuotePlotColumn();

    [XmlIgnore]
    public Dictionary<string, CStrategyQuotePlotColumn> DtConfigColumns { get; private set; } = new Dictionary<string, CStrategyQuotePlotColumn>();

    public void ClearPlotColumnConfigs()
    {
      KeyColumnInt.Reset();
      DtConfigColumns.Clear();
    }

    /// <summary>
    /// Builds a .NET numeric format string. A null or empty name reads KeyColumnInt, any other name
    /// reads its DtConfigColumns entry, and a negative Digit counts as unset and falls back to
    /// CiDigit.Value. With CiDigit at 2, a column "Px" whose Digit is 4 gives "N4", while an
    /// unknown column gives "N2".
    /// </summary>
    public string GetNumricColumnFormatStr(string colName)
    {
      int digit = CiDigit.Value;
      if(string.IsNullOrEmpty(colName))
      {
        if(KeyColumnInt.Digit>=0)
        {
          digit = KeyColumnInt.Digit;
        }
      }
      else
      {
        CStrategyQuotePlotColumn col;
        if(DtConfigColumns.TryGetValue(colName, out col) && col.Digit>=0)
        {
          digit = col.Digit;
        }
      }
      return string.Format("N{0}", digit);
    }

    /// <summary>
    /// Negative values are ignored, so the -1 that Reset uses as its unset marker never overwrites
    /// a stored value.
    /// </summary>
    public void CheckResetConfigIntValue(QuantReadTapeConfigInt ci, int value, bool bRaisChanged = true)
    {
      if(value < 0)
      {
        return;
      }
      ci.SetValue(value, bRaisChanged);
    }

    /// <summary>
    /// Merges src into the target column, creating an entry for an unknown name. Each property is
    /// copied only when src holds a set value (Index, Width or Digit at least 0, FontSize above 0,
    /// Align not none, IsHide with a value) and it differs from the stored one; the matching
    /// callback then fires with colName as given, null or empty for the key column, only when
    /// bRaisChanged is true.
    /// </summary>
    public void CheckResetColumnValue(string colName, CStrategyQuotePlotColumn src, bool bRaisChanged = true)
    {
      CStrategyQuotePlotColumn col = null;
      if(string.IsNullOrEmpty(colName))
      {
        col = KeyColumnInt;
      }
      else
      {
        if(!DtConfigColumns.TryGetValue(colName, out col))
        {
          // The assignment inside the call both stores the new entry and keeps a reference to it,
          // so the steps below edit the stored object.
          DtConfigColumns.Add(colName, col = new CStrategyQuotePlotColumn());
        }
      }
      #region 顺序、字号、列宽、小数位、对齐方式、隐藏
      if (src.Index >= 0 && col.Index != src.Index)
      {
        col.Index = src.Index;
        if (bRaisChanged)
        {
          SetColIndexAction?.Invoke(colName, src.Index);
        }
      }
      // FontSize 0 counts as unset here, while 0 is a valid Index, Width or Digit.
      if (src.FontSize > 0 && col.FontSize != src.FontSize)
      {
        col.FontSize = src.FontSize;
        if (bRaisChanged)
        {
          SetColFontSizeAction?.Invoke(colName, src.FontSize);
        }
      }
      if (src.Width >= 0 && col.Width != src.Width)
      {
        col.Width = src.Width;
        if (bRaisChanged)
        {
          SetColWidthAction?.Invoke(colName, src.Width);
        }
      }
      if (src.Digit >= 0 && col.Digit != src.Digit)
      {
        col.Digit = src.Digit;
        if (bRaisChanged)
        {
          SetColDigitAction?.Invoke(colName, src.Digit);
        }
      }
      if (src.Align != EStrategyQuoteColAlign.none && col.Align != src.Align)
      {
        col.Align = src.Align;
        if (bRaisChanged)
        {
          SetColAlignAction?.Invoke(colName, src.Align);
        }
      }
      // IsHide is nullable; the lifted comparison also treats a stored null as different from a
      // set value.
      if (src.IsHide.HasValue && col.IsHide != src.IsHide)
      {
        col.IsHide = src.IsHide;
        if (bRaisChanged)
        {
          SetColHideAction?.Invoke(colName, src.IsHide.Value);
        }
      }
      #endregion
    }
    #endregion

  }

  /// <summary>
  /// An int setting with an optional change callback; -1 means unset after the parameterless
  /// constructor or Reset.
  /// </summary>
  public class QuantReadTapeConfigInt
  {
    public QuantReadTapeConfigInt()
    {
      Reset();
    }

    public QuantReadTapeConfigInt(int value)
    {
      this.Value = value;
    }

    public void Reset()
    {
      this.Value = -1;
    }

    public int Value { get; set; }

    public Action<int> SetValueAction { get; set; }

    /// <summary>
    /// Returns early when the value is unchanged, so SetValueAction fires only on a real change and
    /// only when bRaisChanged is true. Writing Value directly skips the callback.
    /// </summary>
    public void SetValue(int value, bool bRaisChanged)
    {
      if (this.Value == value)
      {
        return;
      }
      this.Value = value;
      if (bRaisChanged)
      {
        SetValueAction?.Invoke(value);
      }
    }
  }
  
  /// <summary>
  /// AddNext fills batches in nextList, CheckNext moves the oldest batch with the current version
  /// into data, GetCurrent moves data into current, and CheckResetCurrent drops current once it is
  /// empty. ClearData raises the version, which makes every batch already queued stale.
  /// </summary>
  public class QuantReadTapeRefreshData
  {
    public ulong DataVersion { get; private set; }

    private List<CStrategyQuoteDtData> nextList = new List<CStrategyQuoteDtData>();

    public void ClearData()
    {
      // Removes nothing itself; stale batches are dropped later by CheckNext and GetCurrent
      // comparing versions.
      DataVersion++;
    }

    /// <summary>
    /// Reuses the last batch only if its version matches; otherwise appends a new one. With
    /// nextList holding one batch of version 3, a call with 3 returns that batch and a call with 4
    /// appends a new version-4 batch, so earlier batches are never extended.
    /// </summary>
    public CStrategyQuoteDtData GetNext(ulong dataVersion)
    {
      CStrategyQuoteDtData next = this.nextList.LastOrDefault();
      if (next == null || next.DataVersion != dataVersion)
      {
        this.nextList.Add(next = new CStrategyQuoteDtData(dataVersion));
      }
      return next;
    }

    public void CheckNext()
    {
      // Removes every batch whose version differs from the current DataVersion, whether older or
      // newer.
      this.nextList.RemoveAll((c) =>
      {
        return c.DataVersion != this.DataVersion;
      });
      // Moves at most one batch per call, the oldest, and only when the data slot is empty.
      if (this.data == null && this.nextList.Count > 0)
      {
        this.data = this.nextList.First();
        this.nextList.RemoveAt(0);
      }
    }

    public void AddNext<T>(ulong dataVersion, Dictionary<string, Dictionary<string, T>> dt)
    {
      GetNext(dataVersion).AddData(dt);
    }

    public void AddNext(ulong dataVersion, int sid, List<torsafen.Native2dKeyValue4Numeric> lsDatas)
    {
      GetNext(dataVersion).AddData(sid, lsDatas);
    }

    public void AddNext(ulong dataVersion, int sid, List<torsafen.Native2dKeyValue4String> lsDatas)
    {
      GetNext(dataVersion).AddData(sid, lsDatas);
    }

    /// <summary>
    /// When finishedData is set, only that is queued and plotItems is ignored. Otherwise each plot
    /// item is converted; items with a toolbar, or with no cached counterpart, are queued as they
    /// are, and the rest are merged with their cache entry and queued only when IsHaveRealData is
    /// true.
    /// </summary>
    public void AddNext(ulong dataVersion, CStrategyQuoteFinishedData finishedData, int sid, Dictionary<string, List<torsafen.NativeTBPlotItem>> plotItems, Func<CStrategyQuotePlotData, CStrategyQuotePlotData> GetSltStgCacheDataFunc, Action<CStrategyQuotePlotData> RemoveSltStgCacheDataAction)
    {
      CStrategyQuoteDtData next = GetNext(dataVersion);
      if (finishedData != null)
      {
        CyvaNix.Log.Logger.Debug("AddNext addFinishedData");
        next.PlotDatas.Enqueue(new CStrategyQuotePlotData(finishedData));
      }
      else
      {
        CStrategyQuotePlotData cacheData = null;
        foreach (var kv in plotItems)
        {
          foreach (var plotItem in kv.Value)
          {
            CStrategyQuotePlotData plotData = CStrategyQuotePlotData.GetPlotData(sid, kv.Key, plotItem);
            if (plotData != null)
            {
              if (plotData.ToolBarCtrl != null)
              {
                next.PlotDatas.Enqueue(plotData);
              }
              else
              {
                cacheData = GetSltStgCacheDataFunc(plotData);
                if (cacheData == null)
                {
                  CyvaNix.Log.Logger.Debug("AddNext null cache");
                  next.PlotDatas.Enqueue(plotData);
                }
                else
                {
                  next.MergeData(plotData, cacheData);
                  if (plotData.IsHaveRealData())
                  {
                    next.PlotDatas.Enqueue(plotData);
                    // A merged item carrying clear info closes the batch: it is stored as
                    // ClearPlotData and a fresh batch with the same version is appended, so
                    // GetNext and the following items use the new batch.
                    if (plotData.ClearInfo.Count > 0)
                    {
                      foreach (var clearSeq in plotData.ClearInfo)
                      {
                        // The cache entry is removed once, at the first clear range whose four
                        // bounds all pass IsNotSeq.
                        if (CStrategyQuotePlotClearSeq.IsNotSeq(clearSeq.BeginRowSeq)
                            && CStrategyQuotePlotClearSeq.IsNotSeq(clearSeq.EndRowSeq)
                            && CStrategyQuotePlotClearSeq.IsNotSeq(clearSeq.BeginColSeq)
                            && CStrategyQuotePlotClearSeq.IsNotSeq(clearSeq.EndColSeq))
                        {
                          RemoveSltStgCacheDataAction(plotData);
                          break;
                        }
                      }

                      next.ClearPlotData = plotData;
                      this.nextList.Add(next = new CStrategyQuoteDtData(dataVersion));
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// current is the batch being consumed; data is the next batch, placed by CheckNext and waiting
    /// for GetCurrent.
    /// </summary>
    private CStrategyQuoteDtData current;
    private CStrategyQuoteDtData data;

    #region cache
    /// <summary>
    /// Registry of instances that have accepted a change cell; shown code only ever stores true as
    /// the value.
    /// </summary>
    private static ConcurrentDictionary<QuantReadTapeRefreshData, bool> g_dtChangeCellDatas = new ConcurrentDictionary<QuantReadTapeRefreshData, bool>();

    /// <summary>
    /// Walks snapshots of every registered instance, returning each changed cell not taken before
    /// and marking it Geted, then drains that instance's FinishedDataQueue into the same list.
    /// </summary>
    public static List<CStrategyQuoteData> GetRefreshCellDatas()
    {
      var ret = new List<CStrategyQuoteData>();
      var lsTr = g_dtChangeCellDatas.Keys.ToList();
      CStrategyQuoteData data = null;
      foreach (var tr in lsTr)
      {
        foreach (var dt in tr.dtChangeCells.Values.ToList())
        {
          foreach (var data2 in dt.Values.ToList())
          {
            // An entry already returned by an earlier call is not returned again; its DtDatas is
            // cleared instead.
            if (data2.Geted)
            {
              data2.DtDatas = null;
              continue;
            }
            data2.Geted = true;
            ret.Add(data2);
          }
        }

        while (tr.FinishedDataQueue.TryDequeue(out data))
        {
          ret.Add(data);
        }
      }
      return ret;
    }

    /// <summary>
    /// Queues the data only when this instance is in the registry; otherwise FinishedOne is called
    /// at once, since nothing would drain the queue.
    /// </summary>
    public void TryAddFinishedData(CStrategyQuoteData data)
    {
      if (g_dtChangeCellDatas.ContainsKey(this))
      {
        this.FinishedDataQueue.Enqueue(data);
      }
      else
      {
        data.FinishedData.FinishedOne();
      }
    }

    public ConcurrentDictionary<string, ConcurrentDictionary<string, CStrategyQuoteData>> dtChangeCells = new ConcurrentDictionary<string, ConcurrentDictionary<string, CStrategyQuoteData>>();

    public ConcurrentQueue<CStrategyQuoteData> FinishedDataQueue = new ConcurrentQueue<CStrategyQuoteData>();

    /// <summary>
    /// Accepts only data whose DtDatas is a dictionary with exactly one entry whose items are all
    /// toolbar items with exactly three sub-items including "change-row", and whose first item has
    /// non-empty "change-row" and "change-col" contents. An icon item clears every stored cell and
    /// is rejected. Cells are keyed by row and then column, so newer data for the same cell
    /// replaces older, and acceptance registers this instance.
    /// </summary>
    public bool TryAddChangeCell(CStrategyQuoteData data)
    {
      var dtDatas = data?.DtDatas as Dictionary<string, List<torsafen.NativeTBPlotItem>>;
      if (dtDatas == null || dtDatas.Count != 1)
      {
        return false;
      }
      var lsPlotItems = dtDatas.Values.First();
      if (lsPlotItems.Count == 0)
      {
        return false;
      }
      if (lsPlotItems.Exists(c => c.nType == torsafen.NativeTBPlotItemType.PlotType_Icon))
      {
        this.dtChangeCells.Clear();
        return false;
      }
      if (lsPlotItems.Exists(c => c.nType != torsafen.NativeTBPlotItemType.PlotType_ToolBar || c.item == null || c.item.Count != 3 || !c.item.Exists(d => "change-row".Equals(d.name))))
      {
        return false;
      }
      var lstem = lsPlotItems.First();
      var lstemd1 = lstem.item.FirstOrDefault(c => c.name == "change-row");
      string slstemd1 = lstemd1?.content?.ToString();
      if (string.IsNullOrEmpty(slstemd1))
      {
        return false;
      }
      var lstemd2 = lstem.item.FirstOrDefault(c => c.name == "change-col");
      string slstemd2 = lstemd2?.content?.ToString();
      if (string.IsNullOrEmpty(slstemd2))
      {
        return false;
      }
      ConcurrentDictionary<string, CStrategyQuoteData> hsCells;
      if (!this.dtChangeCells.TryGetValue(slstemd1, out hsCells))
      {
        // GetOrAdd returns whichever dictionary ends up stored if another thread added the row
        // first.
        hsCells = this.dtChangeCells.GetOrAdd(slstemd1, new ConcurrentDictionary<string, CStrategyQuoteData>());
      }
      hsCells[slstemd2] = data;
      g_dtChangeCellDatas[this] = true;
      return true;
    }
    #endregion

    /// <summary>
    /// Takes the waiting batch when nothing is current and drops a current batch with a stale
    /// version, looping while nothing is current and a batch waits. With a current batch of version
    /// 2, DataVersion 3 and a waiting batch of version 3, the first pass drops the old batch and
    /// the second returns the new one; with nothing waiting it returns null.
    /// </summary>
    public CStrategyQuoteDtData GetCurrent()
    {
      do
      {
        if (this.current == null)
        {
          this.current = this.data;
          if (this.current != null)
          {
            this.data = null;
          }
        }

        if (this.current != null && this.current.DataVersion != this.DataVersion)
        {
          this.current = null;
        }
      } while (this.current == null && this.data != null);
      return this.current;
    }

    /// <summary>
    /// Dropping an empty current batch lets the next GetCurrent take the batch CheckNext has
    /// promoted.
    /// </summary>
    public void CheckResetCurrent()
    {
      if (this.current.IsEmpty())
      {
        this.current = null;
      }
    }
  }
}
