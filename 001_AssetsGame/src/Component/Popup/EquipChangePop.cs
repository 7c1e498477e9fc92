/*
 * Shows a singleton popup listing equipment that could replace the item in one slot. The Instance
 * getter creates the popup object under the first UI root, and Initialize builds its frame, title,
 * scroll panel and close button, then hides it. ShowEquipChange filters the client's slots to
 * unassigned items of the same type whose limit matches or is zero. It sorts them with
 * EquipScoreComparer, then fills a reusable pool of rows, one per candidate. The first row with a
 * wear button becomes TopIntro, which a new-player guide step can point at.
 */
namespace Assets.Game.Component.Popup {
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Game.Prototype;
    using Assets.Game.Util;
    using UnityEngine;
    public class EquipChangePop : Pop {
        /// <summary>
        /// Created on first read of Instance; later reads reuse it.
        /// </summary>
        private static EquipChangePop _instance;
        private EquipChangeIntro curIntro;
        /// <summary>
        /// First shown row whose wear button is visible; cleared and chosen again on every
        /// ShowEquipChange, and null when no row can be worn.
        /// </summary>
        public EquipChangeIntro TopIntro;
        /// <summary>
        /// Row pool that only grows; rows beyond the current candidate count stay hidden and are
        /// reused by later calls.
        /// </summary>
        private readonly List<EquipChangeIntro> candIntros = new List<EquipChangeIntro>();
        private UIPanel panel;

        public static EquipChangePop Instance {
            get {
                if (_instance != null) {
                    return _instance;
                }

                // Parents to UIRoot.list[0], so a UIRoot must already exist on first access.
                _instance =
                    UIRoot.list[0].gameObject.AddGo("changeEquip", "POP")
                        .AddComponent<EquipChangePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize() {
            // Skips the build when IsInitialize is already set, so the getter's call does not add
            // a second set of children.
            if (IsInitialize) {
                return;
            }

            base.Initialize();
            transform.SetPos(0, 0.04f);

            gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48),
                new Vector2(0.98f, 0.8f));

            UI2DSprite bg2 = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30),
                new Vector2(0.98f, 0.8f));
            // Shrinks the inner background by 60 by 56 against the outer one, leaving 30 per side
            // horizontally and 28 vertically of the outer sprite showing.
            bg2.width -= 60;
            bg2.height -= 56;

            UILabel title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.344f));

            title.text = "装备选择";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0),
                new Vector2(0.14f, 0.04f));

            UI2DSprite listbg =
                gameObject.AddGo("listbg").AddUISprite("icon19", 13, Vector2.zero, new Vector4(30, 30, 30, 30),
                    new Vector2(0.876f, 0.614f));

            // Rows are parented to this scroll panel, so their positions below are in its local
            // space.
            panel = listbg.gameObject.AddGo("listpanel")
                .AddScrollView(new Vector2(0.86f, 0.6f), 13);
            panel.transform.localPosition = new Vector3(0, 0);

            UI2DSprite closeBtn =
                gameObject.AddGo("closebtn")
                    .AddUISprite("icon16", 6, new Vector2(0, -0.343f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
                    .AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale();

            closeBtn.gameObject.AddGo("l").AddUISprite("label58", 8, Vector2.zero);

            // Built hidden; it shows only after a Show method calls Showup.
            gameObject.SetActive(false);
        }

        public override void Close() {
            base.Close();
        }

        public void ShowEquipChange(int id1) {
            Showup();

            // The dictionary indexer throws if id1 is not a key of AllESlots.
            ESlot now = GameRoot.Instance.CurClient.AllESlots[id1];
            Equip curWearEquip = now.Equip;
            // 候选装备
            List<ESlot> candidates =
                GameRoot.Instance.CurClient.AllESlots.Values.Where(
                    p =>
                        string.IsNullOrEmpty(p.HId) && p.Equip.Eid > 1000 && p.Equip.Type == curWearEquip.Type &&
                        (p.Equip.Limit == curWearEquip.Limit || p.Equip.Limit == 0))
                    .ToList();

            // Sorting happens before the current slot is inserted, so that slot stays first
            // regardless of its score.
            candidates.Sort(new EquipScoreComparer());
            bool isHasWear = false;
            // The current slot is placed at index 0 only when its item's Eid is 1000 or more; with
            // Eid 500 the list stays as filtered and sorted.
            if (now.Equip.Eid < 1000) {
                isHasWear = true;
            }
            else {
                isHasWear = false;
                candidates.Insert(0, now);
            }

            // 生成显示的
            while (candIntros.Count < candidates.Count) {
                // Grows the pool to match; with 3 pooled rows and 5 candidates, 2 rows are added.
                EquipChangeIntro introObj = panel.gameObject.AddGo("intro").AddComponent<EquipChangeIntro>();
                introObj.Initialize();
                introObj.gameObject.SetActive(false);
                candIntros.Add(introObj);
            }
            // Hides every row first so rows left over from a longer earlier list do not stay
            // visible.
            for (int i = 0; i < candIntros.Count; i++) {
                EquipChangeIntro introObj = candIntros[i];
                introObj.gameObject.SetActive(false);
            }

            TopIntro = null;
            Vector2 basePos = new Vector2(0, 0f);
            for (int i = 0; i < candidates.Count; i++) {
                ESlot candidate = candidates[i];
                // Each row sits 390 below the last: row 0 at y 0, row 1 at -390, row 2 at -780.
                candIntros[i].transform.localPosition = basePos;
                candIntros[i].gameObject.SetActive(true);
                candIntros[i].SyncEquipChange(id1, candidate.Id);
                // Reference comparison, so only the inserted current slot loses its wear button.
                if ((object)candidate == (object)now) {
                    candIntros[i].BtnWear.SetActive(false);
                }
                else {
                    candIntros[i].BtnWear.SetActive(true);
                    if (TopIntro == null) {
                        TopIntro = candIntros[i];
                    }
                }
                basePos = basePos - new Vector2(0, 390f);
            }
            // Resets the scroll view so the refilled list starts from its top.
            panel.GetComponent<UIScrollView>().ResetPosition();
            // Moves the guide to step 3 only while that named guide is at step 2 and some row can
            // be worn.
            if (GuidesPop.IsNGuideStart && TopIntro != null && TopIntro.BtnWear != null
                && GuidesPop.CurGuide == "NewPlayer_EquipChange" && GuidesPop.CurGuideStep == 2) {
                GuidesPop.Instance.DetectNGuide("NewPlayer_EquipChange", 3, TopIntro.BtnWear, null);
            }
        }

        public void ShowReforge(int id, int index) {
            Showup();
        }
    }
}
