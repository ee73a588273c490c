/*
 * Carries the context of one PDF export: catalogue level, progress reporting, a logged status
 * name, a cancellation token and a list of spreadsheet attachments. Workers call CompletePayload
 * to record a step's name and progress, ThrowIfCancellationRequested to stop early, and Attach to
 * register files that are then exposed through Attachments.
 */
using System.Collections.Generic;
using System.Threading;
using BriviVik.Base;
using CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// Logs a line only when Name actually changes, so repeating the same step name writes nothing.
    /// </summary>
    public class ExportStatus
    {
        private string name;
        public string Name
        {
            get => name;
            set
            {
                if(name != value)
                {
                    name = value;
                    Logger.Info("打印pdf：正在执行 `" + name + "` 中...");
                }
            }
        }
    }

    public class DocInfo
    {
        public DocInfo(
            int catalogueLevel,
            ProgressHelper progressHelper,
            ExportStatus exportStatus,
            CancellationToken token)
        {
            CatalogueLevel = catalogueLevel;
            ProgressHelper = progressHelper;
            this.ExportStatus = exportStatus;
            Token = token;
        }

        public int CatalogueLevel { get; }

        public CancellationToken Token { get; }
        public ProgressHelper ProgressHelper { get; }
        public ExportStatus ExportStatus { get; }

        public void ThrowIfCancellationRequested()
        {
            Token.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// The status is updated first, so the log names the step before its progress is reported.
        /// </summary>
        public void CompletePayload(object worker, double partPayload, string statusName)
        {
            this.ExportStatus.Name = statusName;
            ProgressHelper.CompletePayload(worker, partPayload);
        }




        /// <summary>
        /// Created on the first Attach; until then Attachments is null and HasAttachment is false.
        /// </summary>
        private List<AttachmentTempObject> attachments;
        public IEnumerable<AttachmentTempObject> Attachments => attachments;
        public AttachmentTempObject Attach(string filePath, string description)
        {
            if (attachments == null)
                attachments = new List<AttachmentTempObject>();

            // Every attachment gets the .xls extension whatever filePath holds; a description of
            // Trades gives the Name Trades.xls.
            var attachment = new AttachmentTempObject(filePath, description, ".xls");

            attachments.Add(attachment);

            return attachment;
        }
        public bool HasAttachment => attachments != null && attachments.Count > 0;

        public class AttachmentTempObject
        {
            public AttachmentTempObject(string path, string description, string ext)
            {
                Path = path;
                Description = description;
                Ext = ext;
            }
            
            public string Path { get; }
            public string Description { get; }
            public string Ext { get; }
            public string Name => Description + Ext;
        }
    }
}
