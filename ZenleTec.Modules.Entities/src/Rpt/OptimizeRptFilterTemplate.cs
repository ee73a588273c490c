/*
 * Represents a named filter template with its save time and a bindable list of screening layers.
 * The constructor adds the caller's layer objects to a new list by reference. CopyFrom instead
 * stores a copy of each layer made through the ScreeningLayer copy constructor. In XML the list
 * appears as a ScreeningLayer element with one Layer item per entry.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Rpt
{
    [Serializable]
    public class OptimizeRptFilterTemplate : BindableBase
    {

        public OptimizeRptFilterTemplate()
        {

        }

        /// <summary>
        /// The list is new but its items are the caller's objects, so changing a layer here also
        /// changes it in the caller's list. A null screeningLayer throws in the foreach.
        /// </summary>
        public OptimizeRptFilterTemplate(string name, List<ScreeningLayer> screeningLayer, string saveTime)
        {
            strTemplateName = name;
            ScreeningLayers = new System.ComponentModel.BindingList<ScreeningLayer>();
            foreach (ScreeningLayer screenLayer in screeningLayer)
            {
                ScreeningLayers.Add(screenLayer);
            }
            strSaveTime = saveTime;
        }

        /// <summary>
        /// Replaces ScreeningLayers with a new list of copies instead of editing the old one, so
        /// holders of the old list keep the old layers.
        /// </summary>
        public void CopyFrom(OptimizeRptFilterTemplate src)
        {
            strTemplateName = src.strTemplateName;
            ScreeningLayers = new System.ComponentModel.BindingList<ScreeningLayer>();
            foreach (ScreeningLayer screenLayer in src.ScreeningLayers)
            {
                ScreeningLayers.Add(new ScreeningLayer(screenLayer));
            }

            strSaveTime = src.strSaveTime;

        }

        [XmlAttribute]
        /// <summary>
        /// 模板名称
        /// </summary>
        public string strTemplateName
        {
            get { return GetProperty(() => strTemplateName); }
            set { SetProperty(() => strTemplateName, value); }
        }

        [XmlAttribute]
        /// <summary>
        /// 模板创建时间
        /// </summary>
        public string strSaveTime
        {
            // A plain auto-property, so unlike strTemplateName, changing it raises no
            // property-change notification.
            get;
            set;
        }

        [XmlArray("ScreeningLayer")]
        [XmlArrayItem("Layer")]
        public System.ComponentModel.BindingList<ScreeningLayer> ScreeningLayers
        {
            get;
            set;
        }
    }
}
