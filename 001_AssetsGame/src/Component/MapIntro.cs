/*
 * Builds one entry of a map list: a framed panel with the map picture, name, recommended level, a
 * boss fight button, a hidden quick-clear button and a hidden current-map marker. Initialize draws
 * the frame, SetMap adds everything else for one map and wires the click actions, and SetCurrent
 * toggles the marker. Map changes and quick clears go out as requests, while fighting is handed to
 * CombatPage.
 */
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Util;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Assets.Game.Component
{
    public class MapIntro : JXComponent
    {
        UI2DSprite _curSprite;

        /// <summary>
        /// Static, so across all instances it holds the fight button of whichever entry last
        /// received map Id 1.
        /// </summary>
        public static GameObject FightBoss1Btn;

        public UI2DSprite _BossFight;
        public UI2DSprite _BossSD;
       

        public MapInfo MapInfo
        {
            get;
            private set;
        }

        public override void Initialize()
        {
            gameObject.AddUISprite("icon21", 8, Vector2.zero, new Vector4(80, 80, 80, 80), new Vector2(0.8f, 0.12f));
        }

        public void SetMap(MapInfo info)
        {
            MapInfo = info;
            GameObject go = gameObject.AddGo("bg");
            go.AddMapSprite(info.Id.ToString(), 6).AddCollider().gameObject.AddComponent<UIDragScrollView>().AddTrigger(new EventDelegate(() =>
                {
                    // Clicking the map picture does nothing for the client's current map. A higher
                    // Id asks for a plain confirmation and a lower Id warns that idle earnings
                    // will drop; both then send the same ChangeMapRQ.
                    if (info.Id == GameRoot.Instance.CurClient.Map)
                    {
                        return;
                    }
                    if ( info.Id > GameRoot.Instance.CurClient.Map)
                    {
                        Popup.MessagePop.Instance.Show("切换地图", "确定切换地图吗?", new EventDelegate(() =>
                            {
                                ChangeMapRQ rq = new ChangeMapRQ();
                                rq.MapId = info.Id;
                                rq.Send();
                            }));
                    }

                    if (info.Id < GameRoot.Instance.CurClient.Map)
                    {
                        Popup.MessagePop.Instance.Show("切换地图", "切换到当前地图，挂机收益将会降低，是否切换?", new EventDelegate(() =>
                            {
                                ChangeMapRQ rq = new ChangeMapRQ();
                                rq.MapId = info.Id;
                                rq.Send();
                            }));
                    }
                }));

            UI2DSprite spriteArrow = gameObject.AddGo("b").AddUISprite("icon89", 7, new Vector2(0.1f, 0.01f), new Vector4(8, 0, 8, 0), new Vector2(0.12f, 0.32f));
            // Rotated a quarter turn clockwise about the view axis.
            spriteArrow.transform.Rotate(new Vector3(0, 0, -90));

            //地图名称
            UILabel labelName = gameObject.AddGo("name").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0.34f, 0.02f), UIWidget.Pivot.Right);
            labelName.text = info.Name;
            //地图等级推荐
            labelName = gameObject.AddGo("lv").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0.34f, -0.01f), UIWidget.Pivot.Right);
            labelName.text = string.Format("推荐等级 Lv{0}", info.Level);
            labelName.color = Extension.ParseColor("ffba00");

            //挑战boss
            _BossFight = gameObject.AddGo("b").AddUISprite("icon43", 7, new Vector2(-0.26f, 0f)).AddTrigger(new EventDelegate(() =>
            {
                CombatPage.Instance.FightBoss(info.Id);
            })).AddBtnPunchScale();

            //扫荡boss
            _BossSD = gameObject.AddGo("b").AddUISprite("BossSD", 7, new Vector2(-0.26f, 0f)).AddTrigger(new EventDelegate(() =>
            {
                // When no regular or VIP boss attempts are left (sum zero or below), the client is
                // shown a boss-attempt item from the pack if one exists, and otherwise MapPage's
                // add-boss flow. When attempts remain, a quick combat request for this map's boss
                // is sent.
                if (GameRoot.Instance.CurClient.Self.BossCount + GameRoot.Instance.CurClient.Self.VipBossCount <= 0)
                {
                    Prototype.Item QuickBossItem = null;
                    bool flag = PackPage.Instance.IsBossAddItemExist(ref QuickBossItem);
                    if (flag)
                    {
                        Popup.ItemDetailPop.Instance.Show(QuickBossItem, true);
                    }
                    else
                    {
                        MapPage.Instance.AddBoss();
                    }
                }
                else
                {
                    Message.Combat1RQ rq1 = new Combat1RQ();
                    rq1.IsQuick = true;
                    rq1.BossId = info.Id;
                    rq1.Send();
                } 
            })).AddBtnPunchScale();
            if (info.Id == 1)
            {
                FightBoss1Btn = _BossFight.gameObject;
            }

            //当前地图
            _curSprite = gameObject.AddGo("b").AddUISprite("icon35", 7, new Vector2(0, -0.036f));
            // The marker starts hidden, and the quick-clear button stays inactive at the fight
            // button's position. Only SetCurrent shows the marker.
            _curSprite.enabled = false;
            _BossSD.gameObject.SetActive(false);

        }

        public void SetCurrent(bool isCurrent)
        {
            _curSprite.enabled = isCurrent;
        }
    }
}
