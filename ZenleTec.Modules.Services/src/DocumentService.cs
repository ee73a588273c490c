/*
 * Keeps a registry of navigation items keyed by their Info.Key and turns requests for documents
 * into Created events that carry one of those items. Callers register items first with
 * RegistorDocument. CreateDocument, the tactic methods and LoadWorkSpace then look items up and
 * raise Created, and they do nothing when the needed key was never registered. The tactic and
 * workspace paths reuse one shared registered item and set its fields just before raising the
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces;

namespace ZenleTec.Modules.Services
{
    [Export(typeof(IDocumentService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DocumentService : IDocumentService
    {
        /// <summary>
        /// Naming state per view-model type: the caption from the first registered item, a running
        /// counter, and whether the type allows only one instance.
        /// </summary>
        private class CNameInfo
        {
            public string FixedCaption { get; set; } //固定文档名
            public int Seq { get; set; } //生成文档名
            public bool Fixed { get; set; } //文档是否是固定的
        }
        private Dictionary<Type, CNameInfo> m_htTypes = new Dictionary<Type, CNameInfo>();
        private Dictionary<string, INavigationItem> m_htDocuments = new Dictionary<string, INavigationItem>();
        private Dictionary<string, INavigationItem> m_htInstances = new Dictionary<string, INavigationItem>();

        public event EventHandler<INavigationItem> Created;

        #region --IDocumentService 成员--
        /// <summary>
        /// The first registration for a type or a key wins; later calls with the same type or key
        /// change nothing.
        /// </summary>
        public void RegistorDocument(Type vmtype, INavigationItem doc)
        {
            if (!m_htTypes.ContainsKey(vmtype))
            {
                m_htTypes.Add(vmtype, new CNameInfo(){ FixedCaption = doc.Info.Caption, Seq = 0,  Fixed = !doc.Info.MultiInstance});
            }
            
            if(!m_htDocuments.ContainsKey(doc.Info.Key))
            {
                m_htDocuments.Add(doc.Info.Key, doc);
            }
        }

        public string GenericDocumentName(Type vmtype)
        {
            if (m_htTypes.ContainsKey(vmtype))
            {
                CNameInfo nameinfo = m_htTypes[vmtype];
                if(nameinfo.Fixed)
                {
                    return nameinfo.FixedCaption;
                }
                else
                {
                    // A multi-instance type returns its plain caption the first time and numbered
                    // captions after that. With caption C the calls give C, C_1, C_2, because Seq
                    // goes from 0 to 1 and is then post-incremented.
                    if(nameinfo.Seq == 0)
                    {
                        nameinfo.Seq += 1;
                        return nameinfo.FixedCaption;
                    }
                    else
                    {
                        return string.Format("{0}_{1}", nameinfo.FixedCaption, nameinfo.Seq++);
                    }
                }
            }

            return "Document";
        }

        public void CreateDocument(string dockey)
        {
            if (!m_htDocuments.ContainsKey(dockey))
                return;

            INavigationItem info = m_htDocuments[dockey];
            if (Created != null)
                Created(this, info);
        }

        //创建策略
        public void CreateTacticDocumentSync(ZenleTec.Modules.Entities.Tactic.CFuncModel func)
        {
            if (func.IsSrcCodeEmpty || func.IsSrcCodeInvisible)
                return;

            // Fetches the source text on the calling thread before raising Created, so the caller
            // waits for GetContent.
            func.SrcText = ZenleTec.Services.Tactic.TacticService.Instance.GetContent(func.NativeStrategyKey);

            CreateTacticDocumentWithFuncModel(func);
        }
        public void CreateTacticDocument(ZenleTec.Modules.Entities.Tactic.CFuncModel func)
        {
            if (func.IsSrcCodeEmpty || func.IsSrcCodeInvisible)
                return;

            // In this variant GetContent runs on a worker thread. The completion handler, which
            // BackgroundWorker raises on the context that started it, opens the document.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(CreateTacticDocument_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CreateTacticDocument_RunWorkerCompleted);
            worker.RunWorkerAsync(func);
        }

        private void CreateTacticDocument_DoWork(object sender, DoWorkEventArgs e)
        {
            ZenleTec.Modules.Entities.Tactic.CFuncModel func = e.Argument as ZenleTec.Modules.Entities.Tactic.CFuncModel;
            func.SrcText = ZenleTec.Services.Tactic.TacticService.Instance.GetContent(func.NativeStrategyKey);
            e.Result = func;
        }

        private void CreateTacticDocument_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result must not be read when Error is set, because
            // RunWorkerCompletedEventArgs.Result rethrows in that case. A failed load is only
            // logged and no document opens.
            if (e.Error != null)
            {
                CyvaNix.Log.Logger.Warn(string.Format("Tactic content load failed: {0}", e.Error.Message));
                return;
            }
            CreateTacticDocumentWithFuncModel(e.Result as ZenleTec.Modules.Entities.Tactic.CFuncModel);
        }

        public void CreateTacticDocumentWithFuncModel(ZenleTec.Modules.Entities.Tactic.CFuncModel func)
        {
            // The tactic item is registered under the name of the TacticDocument enum member.
            string sKey = Enum.GetName(typeof(ZenleTec.Modules.Entities.WorkSpace.EFuncationType), ZenleTec.Modules.Entities.WorkSpace.EFuncationType.TacticDocument);

            if (!m_htDocuments.ContainsKey(sKey))
                return;

            INavigationItem tacticItem = m_htDocuments[sKey];

            // The shared item is overwritten on each call, so Created handlers must read
            // DocuemtnType and FuncModel during the event. DocumentManager.GetDocumentKey uses the
            // Tactic type to build its T_ key.
            tacticItem.DocuemtnType = EDocumentType.Tactic;

            tacticItem.FuncModel = func;

            if (Created != null)
                Created(this, tacticItem);
        }
        #endregion

        public void OpenDocument(ZenleTec.Modules.Entities.WorkSpace.WorkSpace workspacemodel)
        {
        }

        /// <summary>
        /// Opens each workspace file by placing its layout on the shared WorkWindow item, raising
        /// Created and then clearing Layout, so handlers see exactly one layout per event. Empty
        /// and repeated names are skipped, and unreadable files are logged and left out. The
        /// returned list holds the opened files in input order.
        /// </summary>
        public List<string> LoadWorkSpace(List<string> filenames)
        {
            List<string> extracted = new List<string>();

            string sKey = Enum.GetName(typeof(ZenleTec.Modules.Entities.WorkSpace.EFuncationType), ZenleTec.Modules.Entities.WorkSpace.EFuncationType.WorkWindow);

            if (!m_htDocuments.ContainsKey(sKey))
                return extracted;

            INavigationItem wsitem = m_htDocuments[sKey];
            Dictionary<string, ZenleTec.Modules.Entities.WorkSpace.CWorkSpaceLayout> htAll = new Dictionary<string, ZenleTec.Modules.Entities.WorkSpace.CWorkSpaceLayout>();
            foreach (var file in filenames)
            {
                if (string.IsNullOrEmpty(file))
                    continue;

                if (htAll.ContainsKey(file))
                    continue;

                ZenleTec.Modules.Entities.WorkSpace.CWorkSpaceLayout layoutx = ZenleTec.Modules.Entities.WorkSpace.CWorkSpaceLayout.Deserialize(file);

                if (layoutx == null)
                {
                    CyvaNix.Log.Logger.Warn(string.Format("WorkSpace:{0}, Fomat Error, Please Check!", file));
                    continue;
                }

                layoutx.CreatePath = file;
                htAll.Add(file, layoutx);
                wsitem.Layout = layoutx;

                if (Created != null)
                    Created(this, wsitem);

                // After clearing, later Created events for this item see Layout as null, which is
                // the empty-panel case in DocumentManager.GetDocumentKey.
                wsitem.Layout = null;

                extracted.Add(file);
            }

            return extracted;
        }
    }
}
