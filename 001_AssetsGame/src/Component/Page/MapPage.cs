/*
 * Builds the world map page: a background with a title, a challenge counter, a button for buying
 * challenges, and a scroll view holding one MapIntro for each entry in Res.MapInfos. Initialize
 * must run before the other methods because it fills _maps, _cTimesLabel and _mapPanel, which they
 * all use; the Instance getter runs it on first access. Sync reads the current client's map, top
 * map and boss counts. It reveals unlocked maps, marks the current one, refreshes the challenge
 * count and purchase cost, and picks a scroll anchor. The button calls AddBoss, which checks
 * purchases against the VIP limit and opens either a recharge prompt or a confirmation that sends
 * BossCountAddRQ.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Game.Util;
using Assets.Game.Prototype;
using Assets.Game.Component.Popup;
using Assets.Game.Message;

namespace Assets.Game.Component.Page
{
    class MapPage : PageBase
    {
        /// <summary>
        /// Backing field for the lazily created single page instance.
        /// </summary>
        private static MapPage _instance;
        public static MapPage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // On first access, the page is attached to the first UIRoot's GameObject and its
                // UI is built once; later accesses return the same component.
                _instance = UIRoot.list[0].gameObject.AddComponent<MapPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        public UIPanel _mapPanel;
        /// <summary>
        /// Map entries keyed by their Res.MapInfos key. Sync indexes them from 1 to Count, so the
        /// keys must run without gaps from 1, or a lookup throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, MapIntro> _maps = new Dictionary<int, MapIntro>();
        private int _curMap;
        private int _bossBuy = 0;
        private UILabel _cTimesLabel;
        /// <summary>
        /// Set only by Sync and InitBossCountAdd and shown by AddBoss, so one of those must have
        /// run before the button is pressed; otherwise the message is still null.
        /// </summary>
        private string addBossConfirmText;
        public override void Initialize()
        {
            RootSprite = gameObject.AddGo("map").AddBGSprite("map", 2, Vector2.zero).Self(s =>
            {
                s.gameObject.AddGo("b").AddUISprite("icon18", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(1f, 0.886f));
                s.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.4f)).Self(l =>
                {
                    l.text = "世界地图";
                    l.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));
                });
                s.gameObject.AddGo("b").AddUISprite("label78", 6, new Vector2(0f, 0.36f));
                s.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0f, 0.34f), new Vector4(6, 0, 6, 0), new Vector2(0.86f, 0.34f), UIWidget.Pivot.Top);
                s.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0f, -0.36f), new Vector4(6, 0, 6, 0), new Vector2(0.86f, 0.36f), UIWidget.Pivot.Bottom).Self(b => b.flip = UIBasicSprite.Flip.Vertically);
                s.gameObject.AddGo("b").AddUISprite("icon88", 8, new Vector2(0f, -0.312f));
                s.gameObject.AddGo("b").AddUISprite("label3", 6, new Vector2(-0.2f, -0.4f));
                _cTimesLabel = s.gameObject.AddGo("challenge").AddBMLabel("f4", 0.018f, new Vector2(0.01f, -0.39f), UIWidget.Pivot.Left);
                // Pressing this button runs AddBoss.
                s.gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0.28f, -0.4f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(AddBoss)).AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label2", 8, Vector2.zero);
                _mapPanel = s.gameObject.AddGo("sv").AddScrollView(new Vector2(0.86f, 0.6f), 2).Self(p => p.transform.SetPos(0f, 0.03f));
            });

            foreach (var mapinfo in Res.MapInfos)
            {
                var mapIntro = _mapPanel.gameObject.AddGo("m").AddComponent<MapIntro>();
                mapIntro.Initialize();
                mapIntro.SetMap(mapinfo.Value);
                // Each map sits 240 units below the previous one: key 1 at height/2 - 120, key 2
                // at height/2 - 360.
                mapIntro.transform.localPosition = new Vector3(0, _mapPanel.height / 2f + 120f - 240 * mapinfo.Key);
                _maps.Add(mapinfo.Key, mapIntro);
                // Every entry starts hidden; Sync reveals the unlocked ones.
                mapIntro.gameObject.SetActive(false);
            }
        }
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            // Moves the new-player boss guide from step 2 to step 3 only when the page is actually
            // being shown while that guide waits at step 2.
            if (GuidesPop.IsNGuideStart && gameObject.activeSelf && dispaly && GuidesPop.CurGuide == "NewPlayer_FightBoss" && GuidesPop.CurGuideStep == 2)
            {
                GuidesPop.Instance.DetectNGuide("NewPlayer_FightBoss", 3);
            }
        }
        public void Sync()
        {
            var curMap = GameRoot.Instance.CurClient.Map;
            var topMap = GameRoot.Instance.CurClient.TopMap;
            float curpos = 0;
            // All entries are hidden first, then maps 1 through topMap are shown, so maps locked
            // again since the last call disappear.
            for (int i = 1; i <= _maps.Count; i++)
            {
                _maps[i].gameObject.SetActive(false);
            }
            for (int i = 1; i <= topMap; i++)
            {
                _maps[i].gameObject.SetActive(true);
            }
            if (_curMap < 1)
            {
                _curMap = 0;
            }
            // The previous current map is unmarked before the new current map is marked.
            if (_maps.ContainsKey(_curMap))
            {
                _maps[_curMap].SetCurrent(false);
            }
            _curMap = curMap;
            _maps[curMap].SetCurrent(true);
            _maps[topMap].gameObject.SetActive(true);
            CombatPage.Instance.MapName = _maps[curMap].MapInfo.Name;
            _cTimesLabel.text = (GameRoot.Instance.CurClient.Self.BossCount + GameRoot.Instance.CurClient.Self.VipBossCount).ToString();
            _bossBuy = GameRoot.Instance.CurClient.Self.BossCountBuy;
            // The cost grows by 50 with each purchase and is capped at 300: 0 bought gives 50, 2
            // gives 150, 5 gives 300, and 7 gives 400, clipped to 300.
            int addBossCost = 50 + 50 * _bossBuy;
            if (addBossCost > 300)
            {
                addBossCost = 300;
            }
            addBossConfirmText = string.Format("增加挑战次数,将消耗{0}元宝,确定继续?", addBossCost);
            // Maps far down the list anchor the view to the bottom: map 5 gives 0.65 > 0.6, so
            // BottomLeft; map 4 gives 0.52, so TopLeft.
            curpos = _curMap * 0.13f;
            if (curpos > 0.6f)
            {
                _mapPanel.GetComponent<UIScrollView>().contentPivot = UIWidget.Pivot.BottomLeft;
            }
            else
            {
                _mapPanel.GetComponent<UIScrollView>().contentPivot = UIWidget.Pivot.TopLeft;
            }
            // vip快速挑战boss
            if (GameRoot.Instance.CurClient.Self.VipLevel >= 1 && topMap > 1)
            {
                // Maps below topMap swap their fight button for the quick-challenge one; topMap
                // itself keeps its normal fight button.
                for (int j = 1; j < topMap; j++)
                {
                    _maps[j]._BossFight.gameObject.SetActive(false);
                    _maps[j]._BossSD.gameObject.SetActive(true);
                }
            }

            // Applies the newly chosen contentPivot to the scroll position.
            _mapPanel.GetComponent<UIScrollView>().ResetPosition();
        }
        /// <summary>
        /// Repeats only the counter and cost refresh from Sync and leaves map visibility and the
        /// current marker untouched.
        /// </summary>
        public void InitBossCountAdd()
        {
            _cTimesLabel.text = (GameRoot.Instance.CurClient.Self.BossCount + GameRoot.Instance.CurClient.Self.VipBossCount).ToString();
            _bossBuy = GameRoot.Instance.CurClient.Self.BossCountBuy;
            int addBossCost = 50 + 50 * _bossBuy;
            if (addBossCost > 300)
            {
                addBossCost = 300;
            }

            addBossConfirmText = string.Format("增加挑战次数,将消耗{0}元宝,确定继续?", addBossCost);
        }
        public void AddBoss()
        {
            Player p = GameRoot.Instance.CurClient.Self;
            VipInfo vi = new VipInfo();
            // If VipInfos has no entry for the player's level, the limit stays 0, so any purchase
            // count of zero or more leads to the recharge prompt.
            vi.buybossadd = 0;
            if (Res.VipInfos.ContainsKey(p.VipLevel))
            {
                vi = Res.VipInfos[p.VipLevel];
            }
            // When purchases have already reached the VIP level's limit, the player is offered a
            // recharge instead of another purchase.
            if (GameRoot.Instance.CurClient.Self.BossCountBuy >= vi.buybossadd)
            {
                MessagePop.Instance.Show("提示", "是否提升VIP等级提升购买次数", new EventDelegate(GoRechargePop));
            }
            else
            {
                MessagePop.Instance.Show("购买挑战次数", addBossConfirmText, new EventDelegate(AddBossConfirm));
            }
        }
        private void GoRechargePop()
        {
            RechargePop.Instance.Show();
        }
        private void AddBossConfirm()
        {
            BossCountAddRQ rq = new BossCountAddRQ();
            // Runs only as the confirmation dialog's callback from AddBoss.
            rq.Send(true);
        }
        public void ChangeMap(int cur, int next)
        {
            // _curMap is left unchanged here; Sync later sets it from the client's Map.
            _maps[cur].SetCurrent(false);
            _maps[next].SetCurrent(true);

        }
    }
}
