namespace BriviVik.Modules.Smart.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BriviVik.Modules.Smart.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AllWorkspaceMustClosedBackupString {
            get {
                return ResourceManager.GetString("AllWorkspaceMustClosedBackupString", resourceCulture);
            }
        }
        
        internal static string AllWorkspaceMustClosedExportString {
            get {
                return ResourceManager.GetString("AllWorkspaceMustClosedExportString", resourceCulture);
            }
        }
        
        internal static string AllWorkspaceMustClosedRestoreString {
            get {
                return ResourceManager.GetString("AllWorkspaceMustClosedRestoreString", resourceCulture);
            }
        }
        
        internal static string AskRestartAfterRestoreString {
            get {
                return ResourceManager.GetString("AskRestartAfterRestoreString", resourceCulture);
            }
        }
        
        internal static string AuthInfoString {
            get {
                return ResourceManager.GetString("AuthInfoString", resourceCulture);
            }
        }
        
        internal static string BackupDialogTitleString {
            get {
                return ResourceManager.GetString("BackupDialogTitleString", resourceCulture);
            }
        }
        
        internal static string BackupDirChooseString {
            get {
                return ResourceManager.GetString("BackupDirChooseString", resourceCulture);
            }
        }
        
        internal static string BackupFileFilterString {
            get {
                return ResourceManager.GetString("BackupFileFilterString", resourceCulture);
            }
        }
        
        internal static string BackupFileLockFailFormatString {
            get {
                return ResourceManager.GetString("BackupFileLockFailFormatString", resourceCulture);
            }
        }
        
        internal static string BackupFileLockFormatString {
            get {
                return ResourceManager.GetString("BackupFileLockFormatString", resourceCulture);
            }
        }
        
        internal static string BackupFileLockWriteSucceedString {
            get {
                return ResourceManager.GetString("BackupFileLockWriteSucceedString", resourceCulture);
            }
        }
        
        internal static string BackupFileLockWriteTempString {
            get {
                return ResourceManager.GetString("BackupFileLockWriteTempString", resourceCulture);
            }
        }
        
        internal static string BackupFileLockWriteZipString {
            get {
                return ResourceManager.GetString("BackupFileLockWriteZipString", resourceCulture);
            }
        }
        
        internal static string BackupingFormat2String {
            get {
                return ResourceManager.GetString("BackupingFormat2String", resourceCulture);
            }
        }
        
        internal static string BackupingFormatString {
            get {
                return ResourceManager.GetString("BackupingFormatString", resourceCulture);
            }
        }
        
        internal static string BackupString {
            get {
                return ResourceManager.GetString("BackupString", resourceCulture);
            }
        }
        
        internal static string BackupSucceedFormatString {
            get {
                return ResourceManager.GetString("BackupSucceedFormatString", resourceCulture);
            }
        }
        
        internal static string ChooseBackupItemsFirstString {
            get {
                return ResourceManager.GetString("ChooseBackupItemsFirstString", resourceCulture);
            }
        }
        
        internal static string ChooseBackupPathString {
            get {
                return ResourceManager.GetString("ChooseBackupPathString", resourceCulture);
            }
        }
        
        internal static string ChooseExportItemsFirstString {
            get {
                return ResourceManager.GetString("ChooseExportItemsFirstString", resourceCulture);
            }
        }
        
        internal static string ChooseExportPathString {
            get {
                return ResourceManager.GetString("ChooseExportPathString", resourceCulture);
            }
        }
        
        internal static string ChooseRestoreFilePathString {
            get {
                return ResourceManager.GetString("ChooseRestoreFilePathString", resourceCulture);
            }
        }
        
        internal static string ChooseZipFileString {
            get {
                return ResourceManager.GetString("ChooseZipFileString", resourceCulture);
            }
        }
        
        internal static string ClientDmpString {
            get {
                return ResourceManager.GetString("ClientDmpString", resourceCulture);
            }
        }
        
        internal static string ClientLogGroupString {
            get {
                return ResourceManager.GetString("ClientLogGroupString", resourceCulture);
            }
        }
        
        internal static string ClientLogString {
            get {
                return ResourceManager.GetString("ClientLogString", resourceCulture);
            }
        }
        
        internal static string ClientMessageString {
            get {
                return ResourceManager.GetString("ClientMessageString", resourceCulture);
            }
        }
        
        internal static string CloudLogGroupString {
            get {
                return ResourceManager.GetString("CloudLogGroupString", resourceCulture);
            }
        }
        
        internal static string CloudLogString {
            get {
                return ResourceManager.GetString("CloudLogString", resourceCulture);
            }
        }
        
        internal static string CompressingString {
            get {
                return ResourceManager.GetString("CompressingString", resourceCulture);
            }
        }
        
        internal static string CompressSucceedString {
            get {
                return ResourceManager.GetString("CompressSucceedString", resourceCulture);
            }
        }
        
        internal static string CurrentProgressFormat2String {
            get {
                return ResourceManager.GetString("CurrentProgressFormat2String", resourceCulture);
            }
        }
        
        internal static string CurrentProgressFormat3String {
            get {
                return ResourceManager.GetString("CurrentProgressFormat3String", resourceCulture);
            }
        }
        
        internal static string CurrentProgressFormatString {
            get {
                return ResourceManager.GetString("CurrentProgressFormatString", resourceCulture);
            }
        }
        
        internal static string DataCenterFundamentalString {
            get {
                return ResourceManager.GetString("DataCenterFundamentalString", resourceCulture);
            }
        }
        
        internal static string DataCenterFundamentalString_SimpleCodeProperty {
            get {
                return ResourceManager.GetString("DataCenterFundamentalString_SimpleCodeProperty", resourceCulture);
            }
        }
        
        internal static string DataCenterFundamentalString_System {
            get {
                return ResourceManager.GetString("DataCenterFundamentalString_System", resourceCulture);
            }
        }
        
        internal static string DataCenterFundamentalString_User {
            get {
                return ResourceManager.GetString("DataCenterFundamentalString_User", resourceCulture);
            }
        }
        
        internal static string DataCenterKLineString {
            get {
                return ResourceManager.GetString("DataCenterKLineString", resourceCulture);
            }
        }
        
        internal static string DataCenterLogGroupString {
            get {
                return ResourceManager.GetString("DataCenterLogGroupString", resourceCulture);
            }
        }
        
        internal static string DataCenterLogString {
            get {
                return ResourceManager.GetString("DataCenterLogString", resourceCulture);
            }
        }
        
        internal static string DataCenterTradeString {
            get {
                return ResourceManager.GetString("DataCenterTradeString", resourceCulture);
            }
        }
        
        internal static string DataCenterVersionString {
            get {
                return ResourceManager.GetString("DataCenterVersionString", resourceCulture);
            }
        }
        
        internal static string DcDmpString {
            get {
                return ResourceManager.GetString("DcDmpString", resourceCulture);
            }
        }
        
        internal static string DetailFormatString {
            get {
                return ResourceManager.GetString("DetailFormatString", resourceCulture);
            }
        }
        
        internal static string DmpGroupString {
            get {
                return ResourceManager.GetString("DmpGroupString", resourceCulture);
            }
        }
        
        internal static string ErrorWhenOperationFormatString {
            get {
                return ResourceManager.GetString("ErrorWhenOperationFormatString", resourceCulture);
            }
        }
        
        internal static string ExportDialogTitleString {
            get {
                return ResourceManager.GetString("ExportDialogTitleString", resourceCulture);
            }
        }
        
        internal static string ExportDirChooseString {
            get {
                return ResourceManager.GetString("ExportDirChooseString", resourceCulture);
            }
        }
        
        internal static string ExportFileHeaderString {
            get {
                return ResourceManager.GetString("ExportFileHeaderString", resourceCulture);
            }
        }
        
        internal static string ExportFileLockFailFormatString {
            get {
                return ResourceManager.GetString("ExportFileLockFailFormatString", resourceCulture);
            }
        }
        
        internal static string ExportFileLockFormatString {
            get {
                return ResourceManager.GetString("ExportFileLockFormatString", resourceCulture);
            }
        }
        
        internal static string ExportFileLockWriteSucceedString {
            get {
                return ResourceManager.GetString("ExportFileLockWriteSucceedString", resourceCulture);
            }
        }
        
        internal static string ExportFileLockWriteTempString {
            get {
                return ResourceManager.GetString("ExportFileLockWriteTempString", resourceCulture);
            }
        }
        
        internal static string ExportFileLockWriteZipString {
            get {
                return ResourceManager.GetString("ExportFileLockWriteZipString", resourceCulture);
            }
        }
        
        internal static string ExportingFormat2String {
            get {
                return ResourceManager.GetString("ExportingFormat2String", resourceCulture);
            }
        }
        
        internal static string ExportingFormatString {
            get {
                return ResourceManager.GetString("ExportingFormatString", resourceCulture);
            }
        }
        
        internal static string ExportLogFileLifeTimeFormatString {
            get {
                return ResourceManager.GetString("ExportLogFileLifeTimeFormatString", resourceCulture);
            }
        }
        
        internal static string ExportString {
            get {
                return ResourceManager.GetString("ExportString", resourceCulture);
            }
        }
        
        internal static string ExportSucceedFormatString {
            get {
                return ResourceManager.GetString("ExportSucceedFormatString", resourceCulture);
            }
        }
        
        internal static string ExtractingString {
            get {
                return ResourceManager.GetString("ExtractingString", resourceCulture);
            }
        }
        
        internal static string ExtractSucceedString {
            get {
                return ResourceManager.GetString("ExtractSucceedString", resourceCulture);
            }
        }
        
        internal static string FormulaBackupString {
            get {
                return ResourceManager.GetString("FormulaBackupString", resourceCulture);
            }
        }
        
        internal static string FormulaDatasString {
            get {
                return ResourceManager.GetString("FormulaDatasString", resourceCulture);
            }
        }
        
        internal static string FormulaString {
            get {
                return ResourceManager.GetString("FormulaString", resourceCulture);
            }
        }
        
        internal static string FundamentalDatasString {
            get {
                return ResourceManager.GetString("FundamentalDatasString", resourceCulture);
            }
        }
        
        internal static string FundamentalDatasString_Custom {
            get {
                return ResourceManager.GetString("FundamentalDatasString_Custom", resourceCulture);
            }
        }
        
        internal static string FundamentalDatasString_System {
            get {
                return ResourceManager.GetString("FundamentalDatasString_System", resourceCulture);
            }
        }
        
        internal static string GeneralEventKeyValueString {
            get {
                return ResourceManager.GetString("GeneralEventKeyValueString", resourceCulture);
            }
        }
        
        internal static string IDEUserDesktopString {
            get {
                return ResourceManager.GetString("IDEUserDesktopString", resourceCulture);
            }
        }
        
        internal static string IllegalBackupFileFormatException2String {
            get {
                return ResourceManager.GetString("IllegalBackupFileFormatException2String", resourceCulture);
            }
        }
        
        internal static string IllegalBackupFileFormatExceptionString {
            get {
                return ResourceManager.GetString("IllegalBackupFileFormatExceptionString", resourceCulture);
            }
        }
        
        internal static string KLineDatasString {
            get {
                return ResourceManager.GetString("KLineDatasString", resourceCulture);
            }
        }
        
        internal static string MarketTypeString {
            get {
                return ResourceManager.GetString("MarketTypeString", resourceCulture);
            }
        }
        
        internal static string MiscDatasString {
            get {
                return ResourceManager.GetString("MiscDatasString", resourceCulture);
            }
        }
        
        internal static string MonitoresSaveInfoString {
            get {
                return ResourceManager.GetString("MonitoresSaveInfoString", resourceCulture);
            }
        }
        
        internal static string NotCurrentUserFormatString {
            get {
                return ResourceManager.GetString("NotCurrentUserFormatString", resourceCulture);
            }
        }
        
        internal static string OperationErrorPromptFormatString {
            get {
                return ResourceManager.GetString("OperationErrorPromptFormatString", resourceCulture);
            }
        }
        
        internal static string OptimizeString {
            get {
                return ResourceManager.GetString("OptimizeString", resourceCulture);
            }
        }
        
        internal static string PatternString {
            get {
                return ResourceManager.GetString("PatternString", resourceCulture);
            }
        }
        
        internal static string PhoneCodeCheckConfigString {
            get {
                return ResourceManager.GetString("PhoneCodeCheckConfigString", resourceCulture);
            }
        }
        
        internal static string PositionMonitorString {
            get {
                return ResourceManager.GetString("PositionMonitorString", resourceCulture);
            }
        }
        
        internal static string PositionWeightString {
            get {
                return ResourceManager.GetString("PositionWeightString", resourceCulture);
            }
        }
        
        internal static string QuantReadTapeManagerConfigString {
            get {
                return ResourceManager.GetString("QuantReadTapeManagerConfigString", resourceCulture);
            }
        }
        
        internal static string RestoreDialogTitleString {
            get {
                return ResourceManager.GetString("RestoreDialogTitleString", resourceCulture);
            }
        }
        
        internal static string RestoreFileLockFailFormatString {
            get {
                return ResourceManager.GetString("RestoreFileLockFailFormatString", resourceCulture);
            }
        }
        
        internal static string RestoreFileLockFormatString {
            get {
                return ResourceManager.GetString("RestoreFileLockFormatString", resourceCulture);
            }
        }
        
        internal static string RestoreFileLockWriteSucceedString {
            get {
                return ResourceManager.GetString("RestoreFileLockWriteSucceedString", resourceCulture);
            }
        }
        
        internal static string RestoreFileLockWriteTempString {
            get {
                return ResourceManager.GetString("RestoreFileLockWriteTempString", resourceCulture);
            }
        }
        
        internal static string RestoreFileLockWriteZipString {
            get {
                return ResourceManager.GetString("RestoreFileLockWriteZipString", resourceCulture);
            }
        }
        
        internal static string RestoreString {
            get {
                return ResourceManager.GetString("RestoreString", resourceCulture);
            }
        }
        
        internal static string RestoreSucceedString {
            get {
                return ResourceManager.GetString("RestoreSucceedString", resourceCulture);
            }
        }
        
        internal static string RestoringFormat2String {
            get {
                return ResourceManager.GetString("RestoringFormat2String", resourceCulture);
            }
        }
        
        internal static string RestoringFormatString {
            get {
                return ResourceManager.GetString("RestoringFormatString", resourceCulture);
            }
        }
        
        internal static string RestoringString {
            get {
                return ResourceManager.GetString("RestoringString", resourceCulture);
            }
        }
        
        internal static string StopString {
            get {
                return ResourceManager.GetString("StopString", resourceCulture);
            }
        }
        
        internal static string SystemSettingString {
            get {
                return ResourceManager.GetString("SystemSettingString", resourceCulture);
            }
        }
        
        internal static string TBSysSettingString {
            get {
                return ResourceManager.GetString("TBSysSettingString", resourceCulture);
            }
        }
        
        internal static string TBTradeAssistantConfigString {
            get {
                return ResourceManager.GetString("TBTradeAssistantConfigString", resourceCulture);
            }
        }
        
        internal static string TemplateString {
            get {
                return ResourceManager.GetString("TemplateString", resourceCulture);
            }
        }
        
        internal static string TradeDatasString {
            get {
                return ResourceManager.GetString("TradeDatasString", resourceCulture);
            }
        }
        
        internal static string TradeString {
            get {
                return ResourceManager.GetString("TradeString", resourceCulture);
            }
        }
        
        internal static string UiDataString {
            get {
                return ResourceManager.GetString("UiDataString", resourceCulture);
            }
        }
        
        internal static string UserAuthCodeString {
            get {
                return ResourceManager.GetString("UserAuthCodeString", resourceCulture);
            }
        }
        
        internal static string UserDatasString {
            get {
                return ResourceManager.GetString("UserDatasString", resourceCulture);
            }
        }
        
        internal static string UserStopOperationString {
            get {
                return ResourceManager.GetString("UserStopOperationString", resourceCulture);
            }
        }
        
        internal static string WorkRoomString {
            get {
                return ResourceManager.GetString("WorkRoomString", resourceCulture);
            }
        }
        
        internal static string WorkSpaceString {
            get {
                return ResourceManager.GetString("WorkSpaceString", resourceCulture);
            }
        }
        
        internal static string WritingMetadataString {
            get {
                return ResourceManager.GetString("WritingMetadataString", resourceCulture);
            }
        }
        
        internal static string ZipFileHeadString {
            get {
                return ResourceManager.GetString("ZipFileHeadString", resourceCulture);
            }
        }
    }
}
