/*
 * Drives a singleton popup for a first-purchase reward. Instance builds it lazily under the first
 * UIRoot and initializes it once. Initialize lays out four fixed reward icons plus an EquipCell
 * for a weapon. Show fills that cell from GiftBagPop's PayG rewards before showing, and GetGift
 * sends a GetGiftRQ of Type 0 only when free equipment slots remain. ShowSync turns the main
 * page's entry on or off from PayG.Enabled and closes the popup when the offer is disabled.
 */
using System;
using Assets.Game;
using Assets.Game.Component;
using Assets.Game.Component.Page;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class ActivityFristBuyPop : Pop
    {
        private static ActivityFristBuyPop _instance;

        private UI2DSprite GotGift;
        private UI2DSprite Weapon;

        /// <summary>
        /// Weapon cell filled in Show from the PayG reward at index 4; its name label and badge are
        /// children of it.
        /// </summary>
        EquipCell _weapon;
        UILabel _weaponName;
        UI2DSprite _weaponBest;

        public static ActivityFristBuyPop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("ActivityFristBuyPop", "POP").AddComponent<ActivityFristBuyPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            if (IsInitialize)
            {
                return;
            }
            base.Initialize();
            gameObject.SetActive(false);
            gameObject.AddGo("bg").AddUISprite("Act_FistBuyBg", 5, new Vector2(0f, 0f));
            EffectsUtil.AddBtnPunchScale(gameObject.AddGo("buy").AddUISprite("Act_icon1", 6, new Vector2(-0.182f, -0.176f)).AddTrigger(new EventDelegate(delegate
                    {
                        RechargePop.Instance.Show();
                    })).AddCollider());
            // GotGift holds the claim button sprite; tapping it calls GetGift.
            GotGift = EffectsUtil.AddBtnPunchScale(gameObject.AddGo("get").AddUISprite("Act_icon2", 6, new Vector2(0.182f, -0.176f)).AddTrigger(new EventDelegate(GetGift)).AddCollider());
            EffectsUtil.AddBtnPunchScale(gameObject.AddGo("close").AddUISprite("icon41", 5, new Vector2(0.39f, 0.13f)).AddTrigger(new EventDelegate(Close), new Vector2(100, 100)));

            UI2DSprite spiGo1 = gameObject.AddGo("Go").AddUISprite("item6", 7, new Vector2(-0.279f, -0.032f));
            UI2DSprite quality1 = spiGo1.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0f, 0f));
            quality1.width = quality1.height = spiGo1.width = spiGo1.height = 160;
            UILabel labelGo1 = spiGo1.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0, -0.056f));
            labelGo1.fontStyle = FontStyle.Bold;
            labelGo1.text = "[510800]6级宝石*1";
            

            UI2DSprite spiGo2 = gameObject.AddGo("Go").AddUISprite("item18", 7, new Vector2(-0.093f, -0.032f));
            UI2DSprite quality2 = spiGo2.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0f, 0f));
            quality2.width = quality2.height = spiGo2.width = spiGo2.height = 160;
            UILabel labelGo2 = spiGo2.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0, -0.056f));
            labelGo2.fontStyle = FontStyle.Bold;
            labelGo2.text = "[510800]菩提果*1";

            UI2DSprite spiGo3 = gameObject.AddGo("Go").AddUISprite("item20", 7, new Vector2(0.093f, -0.032f));
            UI2DSprite quality3 = spiGo3.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0f, 0f));
            quality3.width = quality3.height = spiGo3.width = spiGo3.height = 160;
            UILabel labelGo3 = spiGo3.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0, -0.056f));
            labelGo3.fontStyle = FontStyle.Bold;
            labelGo3.text = "[510800]高级英雄帖*5";

            UI2DSprite spiGo4 = gameObject.AddGo("Go").AddUISprite("icon110", 7, new Vector2(0.279f, -0.032f));
            UI2DSprite quality4 = spiGo4.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0f, 0f));
			UI2DSprite back = spiGo4.gameObject.AddGo("Go").AddUISprite("white", 6, new Vector2(0f, 0f));
			back.color = Color.black;
            
            // The icon is 150 inside a 160 frame and black backing, leaving a 5-unit border on
            // each side.
            spiGo4.width = spiGo4.height = 150;
            quality4.width = quality4.height = back.width = back.height = 160;
            UILabel labelGo4 = spiGo4.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0, -0.056f));
            labelGo4.fontStyle = FontStyle.Bold;
            labelGo4.text = "[510800]银两*100万";

            // The EquipCell is initialized before it is positioned and given child labels, so its
            // own widgets exist when Show later calls Sync on it.
            _weapon = gameObject.AddGo("weapon").AddComponent<EquipCell>();
            _weapon.Initialize();
            _weapon.transform.SetPos(-0.279f, 0.088f);
            _weaponName = _weapon.gameObject.AddGo("name").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0, -0.055f));
            _weaponName.fontStyle = FontStyle.Bold;
            _weaponName.text = "大剑";
            _weaponBest = _weapon.gameObject.AddGo("best").AddUISprite("Act_FistBuyBest", 30, new Vector2(0.06f, -0.024f));

        }

        public void Show()
        {
            // When the PayG reward list is empty, nothing is filled and the popup is not shown.
            if (GiftBagPop.Instance.GiftPass.PayG.Rewards.Count > 0)
            {
                   // Syncs the cell with the equipment reward at index 4 and attaches a tap
                   // handler that opens EquipDetailPop for that equipment's Eid.
                   _weapon.Sync(GiftBagPop.Instance.GiftPass.PayG.Rewards[4].EquipReward, new EventDelegate(delegate
                  {
                      EquipDetailPop.Instance.Show(GiftBagPop.Instance.GiftPass.PayG.Rewards[4].EquipReward.Eid, GiftBagPop.Instance.GiftPass.PayG.Rewards[4].EquipReward);
                  }));
                // Hides goLevelL and ulLevelR on the cell's LevelShow component, so the reward
                // weapon appears without level text.
                _weapon.GetComponent<LevelShow>().goLevelL.gameObject.SetActive(false);
                _weapon.GetComponent<LevelShow>().ulLevelR.gameObject.SetActive(false);
                _weaponName.text = "[510800]" + GiftBagPop.Instance.GiftPass.PayG.Rewards[4].EquipReward.Name;
                Showup();
            }
        }

        public void GetGift()
        {
            // With no free equipment slot, the code sets an error message and returns, so no claim
            // request goes out.
            if (GameRoot.Instance.CurClient.FreeESlots.Count == 0)
            {
                GameRoot.Instance.ErrorInfo = "背包已满,无法领取";
                    return;
            }
            var Rp = new Assets.Game.Message.GetGiftRQ();
            Rp.Type = 0;
            Rp.Send();
        }

        public void ShowSync(NextGiftRP _rp)
        {
            // Only an Enabled value of 1 shows the entry. Any other value hides it and closes this
            // popup.
            if (_rp.PayG.Enabled == 1)
            {
                MainPage.Instance.goActivityFristBuy.gameObject.SetActive(true);
            }
            else
            {
                MainPage.Instance.goActivityFristBuy.gameObject.SetActive(false);
                Close();
            }
        }

    }
}
