/*
 * Keeps the hint-indicator flags on MainPage and BottomBar in step with game state. Most sections
 * pair a method that sets a flag with an End method that clears it. The StartEnd methods first
 * clear their flag and set it again only when their condition holds. Most MainPage checks also
 * call StartMainNew, which lights the bottom bar's main button only when MainPage exists and
 * allows it. Two lists hold extra state: completed activity ids, and mercenary hint types that
 * keep the mercenary button lit until all are ended. Instance and the lists exist only after Start
 * has run.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Component.Page;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;


namespace Assets.Game.Component
{
	public class NewIconManager:JXComponent
	{
	    /// <summary>
	    /// Assigned in Start, so it stays null until this component's Start runs.
	    /// </summary>
	    public static NewIconManager Instance;

        /// <summary>
        /// 已经完成了的活动
        /// </summary>
	    List<int> activityComplete;

        /// <summary>
        /// 侠客等级、背包空间、血脉、侠客槽、传家宝类型，背包、侠客、侠客槽、血脉UI显示
        /// </summary>
	    List<int> mercenaryNewType;

        /// <summary>
        /// 20点后只提示一次
        /// </summary>
	    private bool isStartEndFightNewAt8;

	    protected void Start()
	    {
	        Instance = this;
	        // Instance is set before Initialize, and the lists exist only after this call.
	        Initialize();
	    }

        /// <summary>
        /// 初始化
        /// </summary>
	    public override void Initialize()
	    {
	        
	        activityComplete = new List<int>();
	        mercenaryNewType = new List<int>();
        }

        #region 公告

        public void StartNoticeNew()
	    {
	        MainPage.Instance.IsNoticeNew = true;
	        StartMainNew();
	        // Starting notices or activities empties the completed-activity list, so all four ids
	        // must be ended again before the activity flag clears.
	        activityComplete.Clear();
        }

        public void EndNoticeNew()
	    {
	        MainPage.Instance.IsNoticeNew = false;
            
	    }
        #endregion 

        #region 活动

        public void StartActivityNew()
        {
            MainPage.Instance.IsActivityNew = true;
            StartMainNew();
            activityComplete.Clear();
        }

        /// <summary>
        /// 重新开启限时抽奖界面
        /// </summary>
        public void ReStartActivityNew(int completeId)
        {
            MainPage.Instance.IsActivityNew = true;
            StartMainNew();
            // Removing the id makes that activity count as unfinished again, so EndActivityNew
            // must receive it before the flag can clear.
            if (activityComplete.Contains(completeId))
            {
                activityComplete.Remove(completeId);
            }
        }

        /// <summary>
        /// 重新开启限时抽奖界面
        /// </summary>
        public void ReStartActivityNewLevel(int newLevel)
        {
            // Lights the activity flag when a reward tier matches the newly reached level. It
            // checks the ChongJiPass rewards, and the LiLian Dai1 list once Buys has entries. It
            // sets only the MainPage flag and does not call StartMainNew. It returns quietly while
            // ActivityPage has not been created.
            if (ActivityPage.Instance == null)
            {
                return;
            }
            //循环
            if (ActivityPage.Instance.ChongJiPass != null)
            {
                for (int i = 0; i < ActivityPage.Instance.ChongJiPass.Act.Rewards.Count; i++)
                {
                    ActivityTtcjRewardVO vo1 = ActivityPage.Instance.ChongJiPass.Act.Rewards[i];
                    if (vo1.Level == newLevel)
                    {
                        MainPage.Instance.IsActivityNew = true;
                        return;
                    }
                }
            }

            //将军令
            if ((ActivityPage.Instance.ActivityLiLianVo != null) && (ActivityPage.Instance.ActivityLiLianVo.Buys != null) &&
                (ActivityPage.Instance.ActivityLiLianVo.Buys.Count > 0))
            {
                for (int i = 0; i < ActivityPage.Instance.ActivityLiLianVo.Dai1.Count; i++)
                {
                    ActivityLiLianRewardVO vo2 = ActivityPage.Instance.ActivityLiLianVo.Dai1[i];
                    if (vo2.Level == newLevel)
                    {
                        MainPage.Instance.IsActivityNew = true;
                        return;
                    }
                }
            }
        }


        public void EndActivityNew(int completeId)
        {
            if (!activityComplete.Contains(completeId))
            {
                activityComplete.Add(completeId);    
            }
            // Example: after ids 1, 3 and 4 the flag stays on; ending 2 completes the set and
            // clears it. Other ids are recorded but play no part in this check.
            if (activityComplete.Contains(1) && activityComplete.Contains(2) && activityComplete.Contains(3) &&
                activityComplete.Contains(4))
            {
                MainPage.Instance.IsActivityNew = false;
            }
        }
        #endregion 


        #region 挖矿

        public void StartEndMiningNew()
	    {
	        MainPage.Instance.IsMiningNew = false;
            if (GameRoot.Instance.CurClient == null)
            {
                return;
            }
            // The mining hint appears at 200 or more mine counts; below that, or with no client,
            // the flag stays off after the reset above.
            if (MiningPage.Instance._MineCounts >= 200)
            {
                MainPage.Instance.IsMiningNew = true;
                StartMainNew();
            }
            
        }
        #endregion

        #region 礼包

        public void StartEndGiftNew()
	    {
            MainPage.Instance.IsGiftNew = false;
            // Any gift entry with CanGet lights the flag; the loop stops at the first one.
            if (GiftBagPop.Instance != null && GiftBagPop.Instance.GiftBagPops != null)
            {
                for (int i = 0; i < GiftBagPop.Instance.GiftBagPops.Count; i++)
                {
                    GiftPop giftPop = GiftBagPop.Instance.GiftBagPops[i];
                    if (giftPop.CanGet)
                    {
                        MainPage.Instance.IsGiftNew = true;
                        StartMainNew();
                        break;
                    }
                }
            }
        }

        #endregion

        #region 邮件
        public void StartEndMailNew()
        {
            MainPage.Instance.IsMailNew = false;
            if (MailPop.Instance != null && MailPop.Instance.MailMessage != null)
            {
                for (int i = 0; i < MailPop.Instance.MailMessage.Count; i++)
                {
                    MailPrefab mailPrefab = MailPop.Instance.MailMessage[i];
                    // A mail counts as claimable while its MailGet button object is active.
                    if (mailPrefab.MailGet.gameObject.activeSelf)
                    {
                        MainPage.Instance.IsMailNew = true;
                        StartMainNew();
                        break;
                    }
                }
            }
        }
        #endregion 

        #region 江湖恩怨

        public void StartEndFightNew()
        {
            MainPage.Instance.IsFightNew = false;
            if (GameRoot.Instance.CurClient == null)
            {
                return;
            }
            // Below level 10 the fight hint stays off.
            if (GameRoot.Instance.CurClient.Self.Level < 10)
            {
                return;
            }
            // Lit when PvP plus VIP PvP attempts remain, or during local hours 20 and 21 (20:00 to
            // 21:59) regardless of attempts.
            if (GameRoot.Instance.CurClient.Self.PvpCount + GameRoot.Instance.CurClient.Self.VipPvpCount > 0 ||
                (DateTime.Now.Hour >= 20 && DateTime.Now.Hour <= 21))
            {
                MainPage.Instance.IsFightNew = true;
                StartMainNew();
            }
            
        }
        #endregion 

        #region 门派事物

        public void StartEndGangNew()
        {
            MainPage.Instance.IsGangNew = false;
            if (GameRoot.Instance.CurClient.Self.Level < 10)
            {
                return;
            }
            // Lit only when the player has a gang id, GangPage has loaded data for that same gang,
            // and its IsSign is false.
            if (GameRoot.Instance.CurClient.GangId > 0 && GangPage.Instance != null &&
                GangPage.Instance.GangVo != null && GameRoot.Instance.CurClient.GangId == GangPage.Instance.GangVo.Id &&
                !GangPage.Instance.GangVo.IsSign)
            {
                MainPage.Instance.IsGangNew = true;
                StartMainNew();
            }
            
        }
        #endregion 

        #region 研究 

        public void StartSkillNew()
        {
            MainPage.Instance.IsSkillNew = false;
            if (GameRoot.Instance.CurClient.Self.Level < 10)
            {
                return;
            }
            // From level 10 the research hint is lit on every call and stays on until EndSkillNew.
            MainPage.Instance.IsSkillNew = true;
            StartMainNew();
        }

        public void EndSkillNew()
        {
            MainPage.Instance.IsSkillNew = false;
        }
        #endregion 

        #region 主页按钮

        public void StartMainNew()
        {
            // The main button is lit only when MainPage exists and its IsMainNewEnable allows it;
            // EndMainNew clears it without that check.
            if (MainPage.Instance!=null&&MainPage.Instance.IsMainNewEnable)
            {
                BottomBar.Instance.IsMainNew = true;   
            }
            
        }

        public void EndMainNew()
        {
            BottomBar.Instance.IsMainNew = false;
        }
        #endregion 
       
        #region 人物按钮

        public void StartCharNew()
        {
            BottomBar.Instance.IsCharNew = false;
            BottomBar.Instance.IsCharNew = true;
        }

        public void EndCharNew()
        {
            BottomBar.Instance.IsCharNew = false;
        }
        #endregion

        #region 背包

        /// <summary>
        /// 背包提示
        /// </summary>
        /// <param name="isFull">是否已满，已满的话显示另外一种UI</param>
        public void StartPackNew(bool isFull = false)
        {
            // isFull picks between the full-bag flag and the new-item flag; EndPackNew clears
            // both.
            if (isFull)
            {
                BottomBar.Instance.IsPackFull = true;
            }
            else
            {
                BottomBar.Instance.IsPackNew = true;
            }
        }

        /// <summary>
        /// 结束提示
        /// </summary>
        public void EndPackNew()
        {
            BottomBar.Instance.IsPackFull = false;
            BottomBar.Instance.IsPackNew = false;
        }

        #endregion

        #region 行走江湖  挑战boss

        public void StartEndCombatNew()
        {
            
            BottomBar.Instance.IsCombatNew = false;
            // Thresholds come from the VipInfos entry for the player's VIP level. With no entry,
            // fixed ones apply: fewer than 2 quick battles, or BossCountBuy below 0. Otherwise
            // buyquickbattle and buybossadd replace them. This sets BottomBar directly and does
            // not call StartMainNew.
            VipInfo vipInfo = null;
            if (Res.VipInfos.ContainsKey(GameRoot.Instance.CurClient.Self.VipLevel))
            {
                vipInfo = Res.VipInfos[GameRoot.Instance.CurClient.Self.VipLevel];
            }
            if (vipInfo == null)
            {
                if (GameRoot.Instance.CurClient.Self.QuickBattleCount < 2)
                {
                    BottomBar.Instance.IsCombatNew = true;
                }

                // Remaining boss attempts, normal plus VIP, light the flag in either case.
                if ((GameRoot.Instance.CurClient.Self.BossCount + GameRoot.Instance.CurClient.Self.VipBossCount > 0)
                    || GameRoot.Instance.CurClient.Self.BossCountBuy < 0)
                {
                    BottomBar.Instance.IsCombatNew = true;
                }
            }
            else
            {
                if (GameRoot.Instance.CurClient.Self.QuickBattleCount < vipInfo.buyquickbattle)
                {
                    BottomBar.Instance.IsCombatNew = true;
                }
                if ((GameRoot.Instance.CurClient.Self.BossCount + GameRoot.Instance.CurClient.Self.VipBossCount > 0)
                    || GameRoot.Instance.CurClient.Self.BossCountBuy < vipInfo.buybossadd)
                {
                    BottomBar.Instance.IsCombatNew = true;
                }
            }
        }
        #endregion

        #region 侠客  血脉按钮

        public void StartMercenaryNew(int type)
        {
            
            // Below level 15 the flag is cleared and the type is not recorded.
            BottomBar.Instance.IsMercenaryNew = false;

            if (GameRoot.Instance.CurClient.Self.Level < 15)
            {
                return;
            }
            if (!mercenaryNewType.Contains(type))
            {
                mercenaryNewType.Add(type);
            }
            BottomBar.Instance.IsMercenaryNew = true;
        }

        /// <summary>
        /// 只会用于关闭血脉侠客页面
        /// </summary>
        /// <param name="type"></param>
        public void EndMercenaryNew(int type)
        {
            if (mercenaryNewType.Contains(type))
            {
                mercenaryNewType.Remove(type);
            }
            // Type 99 empties the whole list. Example: with types 1 and 2 recorded, ending 1 keeps
            // the flag on; ending 2 or 99 then turns it off.
            if (type == 99)
            {
                mercenaryNewType.Clear();
            }
            if (mercenaryNewType.Count <= 0)
            {
                BottomBar.Instance.IsMercenaryNew = false;
            }
        }
        #endregion


        protected void Update()
        {
            //每天20点以后才提示一次江湖恩怨的挑战
            if (!isStartEndFightNewAt8)
            {
                // Checks every frame until the local hour reaches 20, then runs the fight check
                // once and sets the flag that stops further checks.
                if (DateTime.Now.Hour >= 20)
                {
                    isStartEndFightNewAt8 = true;
                    StartEndFightNew();
                }
            }
           

        }
	}
}
