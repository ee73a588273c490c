/*
 * Keeps the list of finished optimization tasks for a research unit, each task stored as an ID and
 * workspace pair, and serializes it to XML as a Tasks array of T items carrying attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    /// <summary>
    /// Add appends an entry without checking for duplicates.
    /// </summary>
    public class ResearchUnitOptTaskCollection
    {
        private List<ResearchUnitOptTaskItem> listFinishedTaskId = new List<ResearchUnitOptTaskItem>();

        public ResearchUnitOptTaskCollection()
        {
        }

        /// <summary>
        /// Each entry becomes a new item object, so changing an entry in one collection does not
        /// affect the other.
        /// </summary>
        public ResearchUnitOptTaskCollection(ResearchUnitOptTaskCollection src)
        {
            foreach (var item in src.ListFinishedTaskId)
            {
                listFinishedTaskId.Add(new ResearchUnitOptTaskItem()
                {
                    ID = item.ID
                    , WorkSpace = item.WorkSpace
                });
            }
        }

        [XmlArray("Tasks")]
        [XmlArrayItem("T")]
        public List<ResearchUnitOptTaskItem> ListFinishedTaskId
        {
            get { return listFinishedTaskId; }
            set { listFinishedTaskId = value; }
        }

        public void Add(string taskid, string workspace)
        {
            ListFinishedTaskId.Add(new ResearchUnitOptTaskItem()
            {
                ID = taskid,
                WorkSpace = workspace,
            });
        }
    }

    /// <summary>
    /// Both values are written as XML attributes on each T element.
    /// </summary>
    public class ResearchUnitOptTaskItem
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string WorkSpace { get; set; }
    }
}
