/*
 * Builds a popup, created once and hidden, that shows a grid of buttons: one for all equipment and
 * one for each of ten equipment types. Each button shows how many slots in the current client's
 * AllESlots have an Equip.Eid above 1000 and an empty HId. Instance builds the widget tree through
 * Initialize before anything else touches it, so the count labels exist by the time Show fills
 * them. Clicking a button asks PackPage.Instance to reorder its equipment, for every type or for
 * the chosen one, and then closes the popup.
 */
using System.Linq;
using Assets.Game.Component.Page;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class EquipFiltRatePop : Pop 
    {
        /// <summary>
        /// Cached popup returned by Instance. Unity's bool conversion on UnityEngine.Object also
        /// treats a destroyed component as false, so a destroyed popup gets rebuilt.
        /// </summary>
        private static EquipFiltRatePop _instance;

        private UILabel _titleLabel;
        /// <summary>
        /// Count labels for each button. They are created in Initialize and stay null before it
        /// runs. Show rewrites their text on every call.
        /// </summary>
        private UILabel _countAll;

        private UILabel _countMAIN_HAND;
        private UILabel _countOFF_HAND;

        private UILabel _countHELMET;
        private UILabel _countCLOTH;

        private UILabel _countBRACER;
        private UILabel _countLEGGING;
        private UILabel _countSHOE;

        private UILabel _countACCESSORY;
        private UILabel _countRING;
        private UILabel _countNECKLACE;

        public EquipFiltRatePop()
        {
        }

        public static EquipFiltRatePop Instance
        {
            get
            {
                if (!_instance)
                {
                    // The popup's game object is added under the first registered UIRoot the first
                    // time it is needed. Initialize runs right away so callers always receive a
                    // fully built popup.
                    _instance = UIRoot.list[0].gameObject.AddGo("equipfiltrate", "POP").AddComponent<EquipFiltRatePop>();
                    _instance.Initialize();
                }
                return _instance;
            }
        }

        public override void Initialize()
        {
            // Returns early once IsInitialize is set, so a repeated call does not add a second
            // copy of every child object and trigger.
            if (IsInitialize) return;
            base.Initialize();

            gameObject.transform.SetPos(0f, 0.04f);

            //图像
            GameObject go = gameObject.AddGo("bgborder");
            go.AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.769f, 0.521f));

            go = gameObject.AddGo("bg");
            UI2DSprite sprite = go.AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.769f, 0.521f));

            // The inner background uses the same nominal size as the border sprite and is then
            // shrunk by 60 by 56. This leaves the border visible around it.
            sprite.width -= 60;
            sprite.height -= 56;

            go = gameObject.AddGo("title");
            _titleLabel = go.AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.211f));
            _titleLabel.text = "装备筛选";

            go = _titleLabel.gameObject.AddGo("l");
            go.AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            go = gameObject.AddGo("container");
            UI2DSprite sprite_container = go.AddUISprite("icon19", 4, Vector2.zero, new Vector4(30, 30, 30, 30),new Vector2(0.648f, 0.326f));

            // Grid layout. loc starts at the top-left cell, loc_off.x is the column step and
            // loc_off.y is the row step. Traced: the all button sits at y 0.127. The next rows sit
            // at y 0.063, -0.001, -0.065 and -0.129. The columns sit at x -0.209, 0 and 0.209.
            Vector2 loc = new Vector2(-0.209f, 0.127f);
            Vector2 loc_off = new Vector2(0.209f, 0.064f);

            UI2DSprite sprite_item;
            // The all button calls the parameterless FiltRate. Like every other cell, it gets an
            // image label child and a text label offset by (0.084, 0.016) that holds its count.
            sprite_item = sprite_container.gameObject.AddGo("item1").AddUISprite("icon16", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate())).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label77", 8);
            _countAll = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            // Moves down one row and resets x to the left column. The steps between cells in a row
            // only add loc_off.x, so y stays fixed within a row.
            loc += new Vector2(0f, -loc_off.y); loc.x = -0.209f;
            // Each type button captures its own EQUIP_TYPE constant in the lambda. A click
            // therefore reorders by exactly that type, whichever button fired.
            sprite_item = sprite_container.gameObject.AddGo("item2_1").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.MAIN_HAND))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label76", 8);
            _countMAIN_HAND = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(loc_off.x, 0f);
            sprite_item = sprite_container.gameObject.AddGo("item2_2").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.OFF_HAND))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label75", 8);
            _countOFF_HAND = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(0f, -loc_off.y); loc.x = -0.209f;
            sprite_item = sprite_container.gameObject.AddGo("item3_1").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.HELMET))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label73", 8);
            _countHELMET = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(loc_off.x, 0f);
            sprite_item = sprite_container.gameObject.AddGo("item3_2").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.CLOTH))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label74", 8);
            _countCLOTH = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(loc_off.x, 0f);
            sprite_item = sprite_container.gameObject.AddGo("item3_3").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.BRACER))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("Bracer_label", 8);
            _countBRACER = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(0f, -loc_off.y); loc.x = -0.209f;
            sprite_item = sprite_container.gameObject.AddGo("item4_1").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.LEGGING))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label67", 8);
            _countLEGGING = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(loc_off.x, 0f);
            sprite_item = sprite_container.gameObject.AddGo("item4_2").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.SHOE))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label70", 8);
            _countSHOE = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(loc_off.x, 0f);
            sprite_item = sprite_container.gameObject.AddGo("item4_3").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.ACCESSORY))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label72", 8);
            _countACCESSORY = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(0f, -loc_off.y); loc.x = -0.209f;
            sprite_item = sprite_container.gameObject.AddGo("item5_1").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.RING))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label64", 8);
            _countRING = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(loc_off.x, 0f);
            sprite_item = sprite_container.gameObject.AddGo("item5_2").AddUISprite("icon15", 6, loc, new Vector4(48, 40, 48, 40), new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => this.FiltRate(EQUIP_TYPE.NECKLACE))).AddBtnPunchScale<UI2DSprite>();
            sprite_item.gameObject.AddGo("l").AddUISprite("label16", 8);
            _countNECKLACE = sprite_item.gameObject.AddGo("l").AddTTLabel(Res.LiTi, 0.02f, new Vector2(0.084f, 0.016f));

            loc += new Vector2(0f, -loc_off.y); loc.x = -0.209f;
            //点击事件
            go = gameObject.AddGo("b");
            // The bottom button only closes the popup, without reordering anything.
            UI2DSprite b = go.AddUISprite("icon16", 6, new Vector2(0f, -0.203f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();
            b.gameObject.AddGo("l").AddUISprite("label58", 8);

            // The popup stays inactive after it is built, so creating it through Instance does not
            // display it.
            gameObject.SetActive(false);
        }

        public void Show()
        {
            // Showup runs before the counts are filled, so the labels are updated while the popup
            // is already being shown.
            Showup();

            // With no current client, the labels keep whatever text they had: empty on the first
            // show, otherwise the counts from the previous show.
            if (GameRoot.Instance.CurClient != null)
            {
                // The counting rule is Eid strictly greater than 1000 and HId null or empty.
                // Example: slot A is MAIN_HAND with Eid 1005 and no HId, slot B is MAIN_HAND with
                // Eid 1005 and HId set, and slot C is RING with Eid 900. The all label shows 1,
                // MAIN_HAND shows 1 and RING shows 0. An Eid of exactly 1000 is excluded.
                _countAll.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId)).ToList().Count.ToString();

                // Each label enumerates AllESlots again with the same base filter plus a type
                // check, so a call makes eleven passes over the collection.
                _countMAIN_HAND.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.MAIN_HAND).ToList().Count.ToString();
                _countOFF_HAND.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.OFF_HAND).ToList().Count.ToString();

                _countHELMET.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.HELMET).ToList().Count.ToString();
                _countCLOTH.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.CLOTH).ToList().Count.ToString();

                _countBRACER.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.BRACER).ToList().Count.ToString();
                _countLEGGING.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.LEGGING).ToList().Count.ToString();
                _countSHOE.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.SHOE).ToList().Count.ToString();

                _countACCESSORY.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.ACCESSORY).ToList().Count.ToString();
                _countRING.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.RING).ToList().Count.ToString();
                _countNECKLACE.text = GameRoot.Instance.CurClient.AllESlots.Values.Where((e) => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == EQUIP_TYPE.NECKLACE).ToList().Count.ToString();
            }
        }

        /// <summary>
        /// The all button's handler asks PackPage.Instance to reorder without a type, then closes
        /// the popup. The reorder happens first, before the popup goes away.
        /// </summary>
        private void FiltRate()
        {
            PackPage.Instance.ReorderEquips();
            Close();
        }

        /// <summary>
        /// Handler for the ten type buttons. It passes the chosen type to ReorderEquips and then
        /// closes the popup.
        /// </summary>
        private void FiltRate(EQUIP_TYPE inEQUIP_TYPE)
        {
            PackPage.Instance.ReorderEquips(inEQUIP_TYPE);
            Close();
        }
    }
}
