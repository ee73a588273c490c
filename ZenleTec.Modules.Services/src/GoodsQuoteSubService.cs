/*
 * Counts how many subscribers want real-time quotes for each instrument and caps the number of
 * distinct instruments that can be subscribed. Add and Del change a reference count per code ID
 * under a lock on the count dictionary. InitMaxValue replaces the cap with the user's subscription
 * privilege.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Services
{
    [Export(typeof(IGoodsQuoteSubService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class GoodsQuoteSubService : IGoodsQuoteSubService
    {
        private Dictionary<long, int> m_dtGoodsTimes = new Dictionary<long, int>();

        public GoodsQuoteSubService()
        {
            MaxValue = 200; //先预置值为200
        }

        public int MaxValue { get; private set; }
        public void InitMaxValue()
        {
            ZenleTec.Services.Model.Authen.PrivilegeQryResult maxGoods = ZenleTec.Services.Authen.AuthenService.Instance.QryUserPrivilege(torsafen.NativePrivilegeType.PSA_REALSUBSCRIBE);
            // A disabled privilege keeps the default cap of 200 distinct instruments.
            MaxValue = maxGoods.Enable ? (int)maxGoods.Value : 200;
        }

        public bool AddGoodsSubTimes(GoodsKey goods, bool bTry = true)
        {
            long nCodeID = GetGoodsID(goods);
            // A code ID of 0 is treated as unresolved, and nothing is counted.
            if (nCodeID == 0)
            {
                return false;
            }

            lock (m_dtGoodsTimes)
            {
                if (m_dtGoodsTimes.ContainsKey(nCodeID))
                {
                    m_dtGoodsTimes[nCodeID] += 1;
                    return true;
                }
                else
                {
                    // The cap applies only to new instruments, and only when bTry is true. With
                    // MaxValue 200 and 200 codes held, a new code is refused while an existing
                    // code still gains a count; bTry false adds past the cap.
                    if (!bTry || m_dtGoodsTimes.Count < MaxValue)
                    {
                        m_dtGoodsTimes.Add(nCodeID, 1);
                        return true;
                    }
                }
            }

            return false;
        }
        
        public bool DelGoodsSubTimes(GoodsKey goods)
        {
            long nCodeID = GetGoodsID(goods);
            if (nCodeID == 0)
            {
                return false;
            }

            lock (m_dtGoodsTimes)
            {
                if (m_dtGoodsTimes.ContainsKey(nCodeID))
                {
                    int nTimes = m_dtGoodsTimes[nCodeID];

                    // The last release removes the code and frees a slot under MaxValue; unknown
                    // codes return false.
                    if(nTimes <= 1)
                    {
                        m_dtGoodsTimes.Remove(nCodeID);
                    }
                    else
                    {
                        m_dtGoodsTimes[nCodeID] = nTimes - 1;
                    }
                    return true;
                }
            }

            return false;
        }

        private long GetGoodsID(GoodsKey goods)
        {
            goods.CheckRefreshId();
            return goods.nCodeID;
        }
    }
}
