/*
 * Declares the data passed to the OnShowDialog callbacks and the records for a dialog's result.
 * NativeShowDialogProperty names the strategy and dialog and lists its controls and options.
 * NativeShowDialogResult carries a result type and the per-button data.
 */
using System;
using System.Security;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torsafen
{
    public class NativeShowDialogPro
    {
        public string btnName;
        public string type;
        public Int64 row;
        public Int64 col;
        public Int64 crossRow;
        public Int64 crossCol;
        public NativeAnyData data;
    }
    
    public class NativeShowDialogOption
    {
        public Int64 optKey;
        public Int64 optValue;
    }
    
    public class NativeShowDialogProperty
    {
        public string strategyName;
        public string dialogName;
        public List<NativeShowDialogPro> dialogProperty;
        public List<NativeShowDialogOption> dialogOptions;
    }
    
    public class NativeShowDialogRet
    {
        public string btnName;
        public NativeAnyData data;
    }
    
    public class NativeShowDialogResult
    {
        public NativeShowDialogRetType type;
        public NativeShowDialogRet[] dialogRet;
    }
    
}
