/*
 * Keeps track of which VIP card is active for the player. InitVip builds one card per VipType by
 * reflection, using the enum name plus "Card". It picks the active card from module status 702 and
 * falls back to the None card. It then calls a server service and runs the callback when that
 * service answers. CheckVipState and GetVipRemainDays both read status 702, where int1 is the
 * level and int2 is a start time in seconds since a fixed epoch. After a purchase, card classes
 * call SendMessageToController, which replaces currentCard and raises OnVipChanged.
 */
using System;
using System.Collections.Generic;
using FrameWork.Commercialization;
using LitJson;
using Outset;
using SDK;

namespace FrameWork.Commercialization
{
    public class VipController : Singleton<VipController>
    {
        // 会员类型
        private enum VipLevel
        {
            none = 0,
            week = 1,
            month = 2,
            year = 3,
        }

        // 会员时长
        private enum VipTime
        {
            /// <summary>
            /// The durations are 7, 30 and 365 days in seconds, for example 7 × 86400 = 604800.
            /// </summary>
            none = 0,
            weekSeconds = 604800,
            monthSeconds = 2592000,
            yearSeconds = 31536000,
        }

        // 存放所有会员卡
        private Dictionary<VipType, VipCardBase> vipDic = new Dictionary<VipType, VipCardBase>();
        //是否参与过测试
        public bool hasSubTestVip
        {
            get
            {
                return module_state.Instance.GetPlayerModule(701);
            }

            // The assigned value is ignored: any assignment records 1 under 701.
            set
            { module_state.Instance.Record(701, 1); }
        }

        //当前生效的会员卡
        public VipCardBase currentCard { get; private set; }

        public bool isVip
        {
            get
            {
                // This is also true while currentCard is still null before InitVip, because null
                // as NoneCard gives null.
                return currentCard as NoneCard == null;
            }
        }

        public event Action<VipCardBase> OnVipChanged;

        public bool Init()
        {
            return true;
        }

        public void InitVip(Action callback)
        {
            // The loop casts the index to VipType, so it relies on the enum values being 0 to n-1.
            // Type.GetType with a bare name finds only types in the global namespace of this
            // assembly or the core library.
            for (int i = 0; i < Enum.GetNames(typeof(VipType)).Length; i++)
            {
                string vipType = ((VipType) i) + "Card";
                VipCardBase card = Activator.CreateInstance(Type.GetType(vipType), (VipType) i) as VipCardBase;
                vipDic.Add((VipType) i, card);
        
                if (!string.IsNullOrEmpty(card.skuID))
                {
                    try
                    {
                        // The check does not look at the card, so every card with a skuID gets the
                        // same answer. When the status is active, the last such card in enum order
                        // ends up as currentCard.
                        if (CheckVipState())
                        {
                            currentCard = card;
                            if (card.skuID == "sniper.honor.real3d.shooter.assassin.free.android.vip7" || card.skuID == "sniper.honor.3d.shooter.assassin.free.ios.vip7")
                            {
                                module_state.Instance.Record(701, 1);
                            }
                            Debug.Log(card.skuID + " is true");
                        }
                        else
                        {
                            Debug.Log(card.skuID + " is false");
                        }
                    }
                    catch(Exception e)
                    {
                        Debug.Log(e);
                    }
                }
            }
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());

            // The None card is always in vipDic, so the fallback succeeds whenever InitVip
            // completed the loop.
            if (currentCard == null) //没有购买会员卡，默认给没有卡的标识
            {
                currentCard = vipDic[VipType.None];
            }
            Debug.Log("Card is Inited");
            AddAndSubEpService.Instance.AddTotalEp(dic, (data)=>
            {
                if (callback != null)
                {
                    callback();   
                }
            },null,null);
        }

        public bool CheckVipState()
        {
            PlayerModuleStatus status = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(702);
            if (status == null || status.int1 == 0)
            {
                return false;
            }
            // Counts elapsed seconds from the same epoch the card classes use when they store the
            // start time.
            Int64 times = (Int64) (DateTime.Now - new DateTime(2019, 1, 1)).TotalSeconds;
            int beginTime = status.int2;
            // A level other than 1 to 3 leaves costTime at 0, so such a card counts as expired at
            // once.
            int costTime = 0;
            if (status.int1 == (int) VipLevel.week)
            {
                costTime = (int) VipTime.weekSeconds;
            }
            else if (status.int1 == (int) VipLevel.month)
            {
                costTime = (int) VipTime.monthSeconds;
            }
            else if (status.int1 == (int) VipLevel.year)
            {
                costTime = (int) VipTime.yearSeconds;
            }

            // Example: a month card started at 1000 and checked at 2593000 has 2592000 elapsed,
            // which is at least monthSeconds, so it is expired.
            if ((int) (times - beginTime) >= costTime)
            {
                return false;
            }
            return true;
        }

        public int GetVipRemainDays()
        {
            PlayerModuleStatus status = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(702);
            if (status == null || status.int1 == 0)
            {
                return 0;
            }
            Int64 times = (Int64) (DateTime.Now - new DateTime(2019, 1, 1)).TotalSeconds;
            int beginTime = status.int2;
            int costTime = 0;
            if (status.int1 == (int) VipLevel.week)
            {
                costTime = (int) VipTime.weekSeconds;
            }
            else if (status.int1 == (int) VipLevel.month)
            {
                costTime = (int) VipTime.monthSeconds;
            }
            else if (status.int1 == (int) VipLevel.year)
            {
                costTime = (int) VipTime.yearSeconds;
            }

            // Example: a year card 100000 seconds old gives (31536000 − 100000) / 86400 = 363.84,
            // which rounds up to 364. An expired card yields zero or a negative number.
            return (int) Math.Ceiling((costTime - (times - beginTime)) / (3600 * 24.0));
        }

        public VipCardBase Get(VipType type)
        {
            return vipDic[type];
        }

        public void Subscribe(VipType type)
        {
            vipDic[type].Subscribe();
        }

        //订阅成功后通知HudView刷新状态
        public void SendMessageToController(VipType type)
        {
            // Throws KeyNotFoundException when InitVip has not yet added this type.
            currentCard = vipDic[type];
            if (OnVipChanged != null)
            {
                OnVipChanged(currentCard);
            }
        }
    }
}
