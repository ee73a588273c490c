/*
 * Root object for the read-tape manager settings: only ConfigItems is written to XML, one
 * ConfigItem element per QuantReadTapeConfig. The four string-keyed concurrent dictionaries are
 * runtime lookups, created empty by the constructor and not filled by anything here.
 */
using DevExpress.Mvvm.DataAnnotations;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Serialization;
using BriviVik.Common;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Rpt
{
  [Serializable, XmlRoot("QuantReadTapeManagerConfig")]
  public class QuantReadTapeManagerConfig
  {
    public QuantReadTapeManagerConfig()
    {
      this.ConfigItems = new List<QuantReadTapeConfig>();
      this.DtIdConfigs = new ConcurrentDictionary<string, QuantReadTapeConfig>();
      this.DtNameConfigs = new ConcurrentDictionary<string, QuantReadTapeConfig>();
      this.DtModuleConfigs = new ConcurrentDictionary<string, QuantReadTapeConfig>();
      this.DtRefKeyConfigs = new ConcurrentDictionary<string, QuantReadTapeConfig>();
    }

    [XmlArray("ConfigItems"), XmlArrayItem("ConfigItem")]
    public List<QuantReadTapeConfig> ConfigItems { get; set; }

    /// <summary>
    /// Being XmlIgnore, these lookups are empty after deserialization until something fills them
    /// from ConfigItems.
    /// </summary>
    [XmlIgnore]
    public ConcurrentDictionary<string, QuantReadTapeConfig> DtIdConfigs { get; set; }

    [XmlIgnore]
    public ConcurrentDictionary<string, QuantReadTapeConfig> DtNameConfigs { get; set; }

    [XmlIgnore]
    public ConcurrentDictionary<string, QuantReadTapeConfig> DtModuleConfigs { get; set; }

    [XmlIgnore]
    public ConcurrentDictionary<string, QuantReadTapeConfig> DtRefKeyConfigs { get; set; }
  }
}
