/*
 * Contract for pushing messages to mobile clients. It accepts one app message or a batch of client
 * messages, and has three variants for screening results: completed picks and two kinds of
 * condition-triggered results.
 */
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Common.Interface
{
    public interface IMobileMessagePushService
    {
        void Push(torsafen.AppMessageClr appMessageClr);
        void Push(IEnumerable<ClientMsgEntity> msgs);
        void PushStockPick(IEnumerable<ScreenGoodsResultModel> goods); //20160223 选股完成推送
        void PushStockPickOnEvent(IEnumerable<ScreenGoodsResultModel> goods);//20160331选股条件触发
        void PushStockPickExOnEvent(IEnumerable<ScreenGoodsResultModel> goods);//选股条件触发的商品
    }
}
