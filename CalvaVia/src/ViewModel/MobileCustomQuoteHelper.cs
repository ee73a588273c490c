using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.DAL;
using BriviVik.Modules.Services.Futures;

namespace CalvaVia.ViewModel
{
    /// <summary>
    /// 移动端自选行情: 一级分组对应自选分组, 二级分组对应自选板块, 成员为合约 id
    /// </summary>
    public static class MobileCustomQuoteHelper
    {
        /// <summary>
        /// 把本机自选行情发给移动端
        /// </summary>
        public static List<MobileCustomQuoteGroup> GetCustomQuotesForMobile()
        {
            CustomQuoteHelper.CheckCustomQuote();
            var contracts = DataManager.Instance.DataCenter.ContractPropertyData;
            return SysGlobals.CustomQuoteList.Select(group => new MobileCustomQuoteGroup
            {
                GroupName = group.Name,
                groupMember = group.CustomQuoteItems.Select(item => new MobileCustomQuoteSecondGroup
                {
                    secondGroupName = item.Title,
                    member = contracts.ReadCodeNames(item.CodeList).Select(code => new MobileCustomQuoteItem
                    {
                        HashCode = code.CodeID.id,
                        Name = code.CodeName,
                    }).ToList()
                }).ToList()
            }).ToList();
        }

        /// <summary>
        /// 按移动端发来的分组更新本机自选行情: 同名板块的合约被替换, 没有的分组和板块新建
        /// </summary>
        public static void SyncMobileCustomQuoteGroups(List<MobileCustomQuoteGroupReq> mobileCustomQuotes)
        {
            if (mobileCustomQuotes == null)
            {
                return;
            }
            CustomQuoteHelper.CheckCustomQuote();
            var contracts = DataManager.Instance.DataCenter.ContractPropertyData;
            foreach (var req in mobileCustomQuotes)
            {
                var group = SysGlobals.CustomQuoteList.FirstOrDefault(x => x.Name == req.GroupName);
                if (group == null)
                {
                    group = new CustomQuoteGroup(req.GroupName);
                    SysGlobals.CustomQuoteList.Add(group);
                }
                foreach (var second in req.groupMember)
                {
                    var item = group.CustomQuoteItems.FirstOrDefault(x => x.Title == second.secondGroupName);
                    if (item == null)
                    {
                        item = new CustomQuoteItem { ID = Guid.NewGuid().ToString(), Title = second.secondGroupName, GroupName = group.Name };
                        group.CustomQuoteItems.Add(item);
                    }
                    item.CodeList = contracts.GetCodeIDs(second.member);
                }
            }
            CustomQuoteHelper.SaveCustomQuote(true);
            CustomQuoteHelper.RefreshCustomQuote();
        }

        /// <summary>
        /// cmd.customquote.list2: 与 cmd.customquote.list 同样的分组
        /// </summary>
        public static void SyncMobileCustomQuoteGroups2(List<MobileCustomQuoteGroupReq2> mobileCustomQuotes)
        {
            SyncMobileCustomQuoteGroups(mobileCustomQuotes?.Cast<MobileCustomQuoteGroupReq>().ToList());
        }
    }
}
