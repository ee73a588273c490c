/*
 * Builds a checkable tree of exchanges, each holding its contract categories, and collects the
 * items the user checks. The constructor builds the tree at once: InitContractTreeData gives every
 * exchange and every cloned category a new UID, records parent-to-children lists in a dictionary
 * keyed by those UIDs, and hands that lookup to the tree builder. CheckContractsCmd checks a
 * single node of the tree. OkCmdExecute then reads the checked nodes from the same treeRootNode
 * into CheckedCodeTypeList, so it sees only what was checked on the tree built here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Modules.Common.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Smart.ViewModels.Common
{
    public class AddCodeTypeViewModel : ViewModelCore
    {
        IAddCodeType _addCodeTypeView;
        public AddCodeTypeViewModel(IAddCodeType view)
            : base()
        {
            _addCodeTypeView = view;
            InitData();
        }

        private void InitData()
        {
            InitContractTreeData();
        }

        private void InitContractTreeData()
        {
            // Maps a parent UID to its child rows; the Guid.Empty entry collects every exchange,
            // so it stands for the top level.
            Dictionary<Guid, List<CategoryEntity>> dic =
                new Dictionary<Guid, List<CategoryEntity>>();

            var nativeExchList = DataManager.Instance.DataCenter.ContractPropertyData.GetExchangePlaceList();
            var allList = new List<CategoryEntity>();

            dic.Add(Guid.Empty, new List<CategoryEntity>());

            foreach (var exch in nativeExchList)
            {
                // UIDs are new on every build, so they link entries only within this dictionary
                // and tree.
                Guid exchUid = Guid.NewGuid();
                var exchEntity = new CategoryEntity
                {
                    Category = BriviVik.Common.CommonHelper.GetExchangePlaceName(exch),
                    Exch = exch,
                    UID = exchUid
                };
                allList.Add(exchEntity);
                dic[Guid.Empty].Add(exchEntity);

                dic.Add(exchUid, new List<CategoryEntity>());

                // The category is cloned below before Exch, ParentID and UID are set on it, so the
                // new values go on the copy.
                List<CategoryEntity> codeList = ContractPropertyData.GetCategoryList(exch);
                foreach (var item in codeList)
                {
                    Guid uid = Guid.NewGuid();
                    var newItem = item.Clone() as CategoryEntity;
                    newItem.Exch = exch;
                    newItem.ParentID = exchUid;
                    newItem.UID = uid;
                    allList.Add(newItem);
                    dic[exchUid].Add(newItem);
                    // Each category gets an empty list too, so looking up its UID gives no
                    // children rather than a missing key.
                    dic.Add(uid, new List<CategoryEntity>());
                }
            }

            // A separate flat list of every exchange and category row, in build order.
            ContractNodeList = new List<CategoryEntity>(allList);
            // Replaces the default empty root; OkCmdExecute reads checked nodes from this field.
            treeRootNode = BuildContractPropertyEntityTree(allList, dic, string.Empty);
        }

        private DelegateCommand<object> checkContractsCmd;       
        public DelegateCommand<object> CheckContractsCmd
        {
            get
            {
                // Created on first access and reused afterwards.
                if (checkContractsCmd == null)
                    checkContractsCmd = new DelegateCommand<object>(CheckContractsCmdExecute);
                return checkContractsCmd;
            }
        }      

        public List<CategoryEntity> ContractNodeList { get; private set; }
      

        TreeNode<CategoryEntity> treeRootNode = new TreeNode<CategoryEntity>();        

        /// <summary>
        /// 构建合约品种树
        /// </summary>
        private TreeNode<CategoryEntity> BuildContractPropertyEntityTree(IEnumerable<CategoryEntity> codeList, Dictionary<Guid, List<CategoryEntity>> dic,string rootText, int expandLevel = 0)
        {
            var root = new TreeNode<CategoryEntity>();
            // The root holds a placeholder item: Exch is cast from -1 and Category is rootText,
            // which InitContractTreeData passes as empty.
            var notVisbleItem = new CategoryEntity() 
            { 
                Exch = (torsafen.NativeExchange)(-1) ,
                Category = rootText
            };
            root.Item = notVisbleItem;
            root.IsExpanded = true;

            TreeHelper.BuildTree(codeList, root,
                (rs, r) =>
                {
                    // Child lookup for the tree builder: returns the dictionary's list for the
                    // node's UID, or a new empty list when the dictionary is null or has no such
                    // key.
                    List<CategoryEntity> childList = new List<CategoryEntity>();
                    if (dic != null && dic.ContainsKey(r.UID))
                    {
                        childList = dic[r.UID];
                    }
                    return childList;
                }, expandLevel);

            return root;
        }       

        public void OkCmdExecute()
        { 
            // 得到所有选中的合约品种
            CheckedCodeTypeList = 
                treeRootNode.GetCheckNodes().Select(it => it.Item).ToList();

            // 去重
            CheckedCodeTypeList = CheckedCodeTypeList.Distinct().ToList();
        }

        /// <summary>
        /// 通知合约品种树选中某个节点
        /// </summary>
        /// <param name="treeNode"></param>
        private void CheckContractsCmdExecute(object treeNode)
        {
            // Any parameter that is not a TreeNode<CategoryEntity>, null included, is ignored.
            var node = treeNode as TreeNode<CategoryEntity>;
            if (null == node)
                return;

            node.CheckTreeNode();            
        }

        /// <summary>
        /// 已选合约品种列表
        /// </summary>
        public List<CategoryEntity> CheckedCodeTypeList;

    }
}
