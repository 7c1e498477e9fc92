/*
 * Shows a singleton popup listing every unassigned item with Eid above 1000 as choices for
 * reforging. The popup is built in the same way as the equip-change popup, with a row pool under a
 * scroll panel. ShowReforge sorts the candidates with EquipScoreComparer, reverses that order, and
 * fills the rows. It then calls Sync. Sync reads ReforgePop.Instance.Ids to mark each row as
 * selected, selectable or blocked. Six ids count as a full selection. Sync can be called again
 * whenever those ids change, to refresh the rows.
 */
namespace Assets.Game.Component.Popup {
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Game.Prototype;
    using Assets.Game.Util;
    using UnityEngine;
    public class EquipChangeReforgePop : Pop {
        private static EquipChangeReforgePop _instance;
        /// <summary>
        /// Reusable rows that only grow in number; unused rows stay hidden.
        /// </summary>
        private readonly List<EquipChangeReforgeIntro> candIntros = new List<EquipChangeReforgeIntro>();
        private UIPanel panel;

        public static EquipChangeReforgePop Instance {
            get {
                if (_instance != null) {
                    return _instance;
                }

                // Parents to UIRoot.list[0], so a UIRoot must exist on first access.
                _instance =
                    UIRoot.list[0].gameObject.AddGo("equipChangereforgePop", "POP")
                        .AddComponent<EquipChangeReforgePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize() {
            // Skips the build when IsInitialize is already set, so repeated calls add no duplicate
            // children.
            if (IsInitialize) {
                return;
            }

            base.Initialize();
            transform.SetPos(0, 0.04f);

            gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48),
                new Vector2(0.98f, 0.8f));

            UI2DSprite bg2 = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30),
                new Vector2(0.98f, 0.8f));
            bg2.width -= 60;
            bg2.height -= 56;

            UILabel title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.344f));

            title.text = "装备选择";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0),
                new Vector2(0.14f, 0.04f));

            UI2DSprite listbg =
                gameObject.AddGo("listbg").AddUISprite("icon19", 13, Vector2.zero, new Vector4(30, 30, 30, 30),
                    new Vector2(0.876f, 0.614f));

            panel = listbg.gameObject.AddGo("listpanel")
                .AddScrollView(new Vector2(0.86f, 0.6f), 13);
            panel.transform.localPosition = new Vector3(0, 0);

            UI2DSprite closeBtn =
                gameObject.AddGo("closebtn")
                    .AddUISprite("icon16", 6, new Vector2(0, -0.343f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
                    .AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale();

            closeBtn.gameObject.AddGo("l").AddUISprite("label58", 8, Vector2.zero);

            gameObject.SetActive(false);
        }

        public override void Close() {
            base.Close();
        }

        public void ShowReforge() {
            Showup(false);
            List<ESlot> candidates =
                GameRoot.Instance.CurClient.AllESlots.Values
                    .Where(p => string.IsNullOrEmpty(p.HId) && p.Equip.Eid > 1000)
                    .ToList();

            candidates.Sort(new EquipScoreComparer());
            // Reversing flips the comparer's order, so this list runs opposite to the one in
            // EquipChangePop.
            candidates.Reverse();
            // Grows the pool only as far as the candidate count; it never shrinks.
            while (candIntros.Count < candidates.Count) {
                EquipChangeReforgeIntro introObj = panel.gameObject.AddGo("intro").AddComponent<EquipChangeReforgeIntro>();
                introObj.Initialize();
                introObj.gameObject.SetActive(false);
                candIntros.Add(introObj);
            }
            // Hides every row before the visible ones are turned back on below.
            for (int i = 0; i < candIntros.Count; i++) {
                EquipChangeReforgeIntro introObj = candIntros[i];
                introObj.gameObject.SetActive(false);
            }

            Vector2 basePos = new Vector2(0, 0f);
            for (int i = 0; i < candidates.Count; i++) {
                ESlot candidate = candidates[i];
                candIntros[i].transform.localPosition = basePos;
                candIntros[i].gameObject.SetActive(true);
                // Passes -1 where EquipChangePop passes the target slot id; rows are spaced 390
                // apart as there.
                candIntros[i].SyncEquipChange(-1, candidate.Id);
                basePos = basePos - new Vector2(0, 390f);
            }
            panel.GetComponent<UIScrollView>().ResetPosition();

            // Runs after the rows are synced, so Sync reads each row's current Id2.
            Sync();
        }

        public void Sync() {
            bool isFullReforger = false;
            // Six or more selected ids count as full; with 5, unselected rows stay selectable.
            if (ReforgePop.Instance.Ids.Count >= 6) {
                isFullReforger = true;
            }

            // Walks the whole pool, hidden rows included, so every row gets a state.
            for (int i = 0; i < candIntros.Count; i++) {
                EquipChangeReforgeIntro intro = candIntros[i];
                // State 1 means the row is in Ids, 0 means it can still be chosen, and -1 means it
                // is blocked because the list is full. With 6 ids, an unlisted row gets -1 and a
                // listed one gets 1.
                if (ReforgePop.Instance.Ids.Contains(intro.Id2)) {
                    intro.SelectState = 1;
                }
                else {
                    if (!isFullReforger) {
                        intro.SelectState = 0;
                    }
                    else {
                        intro.SelectState = -1;

                    }
                }
            }
        }
    }
}
