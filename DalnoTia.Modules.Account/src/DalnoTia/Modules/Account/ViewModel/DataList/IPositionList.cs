using System.Collections.Generic;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Rpt.Views;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 持仓表 
    /// </summary>
    public interface IPositionList : IDataList, IUserControl,IScrollDataRow
    {
        /// <summary>
        /// Shows the trade account ID column in the position table.
        /// </summary>
        void ShowAccIdColumn();

        /// <summary>
        /// Opens covering (closing) for the given position row.
        /// </summary>
        void ShowCoverPosition(PositionSizeEntity pse);

        /// <summary>
        /// Opens order entry from the position table.
        /// </summary>
        void ShowPlaceOrder();

        /// <summary>
        /// Opens the normal order entry, as distinct from the adjust-position entry below.
        /// </summary>
        void ShowNormalPlaceOrder();

        /// <summary>
        /// Opens adjust-position order entry keyed by code ID.
        /// </summary>
        void ShowAdjustPositionPlaceOrderByCodeID();

        /// <summary>
        /// 批处理下单
        /// </summary>
        void ShowBatchOrder(List<NativeCodeID> codeIdList);

        /// <summary>
        /// K线图
        /// </summary>
        void ShowKLineChart(bool isKLine);
        /// <summary>
        /// 期权组合持仓试算器
        /// </summary>
        void ShowPositionCalculator(NativeCodeID codeId);

        /// <summary>
        /// 获取当前所选中的持仓行
        /// </summary>
        /// <param name="isFocusRow">是否获取当前焦点行</param>
        List<PositionSizeEntity> GetSelectedRows(bool isFocusRow = false);

        /// <summary>
        /// 刷新持仓数据（增、删、改）
        /// </summary>
        /// <param name="pseList">持仓信息</param>
        /// <param name="isRemove">true-删除；false-新增或修改</param>
        void RefreshPositionData(List<PositionSizeEntity> pseList,bool isRemove);
        /// <summary>
        /// 客户化筛选按钮点击后触发
        /// </summary>
        event System.EventHandler ShowCodeTypeChanged;
        /// <summary>
        /// 设置持仓数据
        /// </summary>
        /// <param name="lsDatas">持仓数据列表</param>
        /// <param name="scMode">数据查询方式（主动查询or被动查询）</param>
        void SetData(List<PositionSizeEntity> lsDatas, SourceMode scMode);

        /// <summary>
        /// 设置选中账号
        /// </summary>
        void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc);

        /// <summary>
        /// 根据持仓SC对照表中的定义的品种类型过滤持仓信息
        /// </summary>
        void FilterPositionByCustomCodeType(List<string> codeTypeList);

        /// <summary>
        /// 设置筛选品种类型列表
        /// </summary>
        void SetFilterCodeTypeList(List<string> codeTypeList);

        /// <summary>
        /// 选中或取消"显示平仓持仓"菜单按钮时调用
        /// </summary>
        /// <param name="isChecked">true-选中；false-取消选中</param>
        void CheckShowCoveredPosition(bool isChecked);

        /// <summary>
        /// 选中或取消"显示未成交持仓"菜单按钮时调用
        /// </summary>
        /// <param name="isChecked">true-选中；false-取消选中</param>
        void CheckShowNotFill(bool isChecked);

        /// <summary>
        /// 选中或取消【显示品种类型持仓】菜单按钮时调用
        /// </summary>
        void CheckShowCodeType(bool isChecked);

        /// <summary>
        /// 是否显示在客户化产品中设置的指定的品种类型的持仓
        /// </summary>
        bool IsShowCodeTypePosition { get; set; }

        /// <summary>
        /// 是否显示平仓持仓
        /// </summary>
        bool IsShowCoveredPosition { get; }

        /// <summary>
        /// 设置持仓面板显示模式
        /// </summary>
        void SetDisplayType(EDisplayType displayType);

        /// <summary>
        /// 获取联动ViewModel
        /// </summary>
        /// <returns>当前持仓上下文关联的模型</returns>
        BaseGangedViewModel GetControlModel();
        /// <summary>
        /// 启用持仓过滤器
        /// </summary>
        bool IsEnablePatternFilter{get;set;}
    }
}
