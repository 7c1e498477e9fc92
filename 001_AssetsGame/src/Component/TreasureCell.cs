/*
 * Renders one treasure as a clickable icon: a border sprite chosen by CimId, a quality background,
 * and a row of up to five seal markers. Initialize builds the sprite tree once. Sync or the
 * Treasure setter then swap sprites from Res, using CimId and the matching Res.Treasures entry.
 * Clicking the border sends the treasure last stored through the Treasure property to one of two
 * popups, chosen by type.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class TreasureCell : JXComponent
    {
        private UI2DSprite _borderSprite;

        public UI2DSprite bgSprite;

        public UILabel NameLabel;

        private UI2DSprite Seal1;

        private UI2DSprite Seal2;

        private UI2DSprite Seal3;
        private UI2DSprite Seal4;

        private UI2DSprite Seal5;
        /// <summary>
        /// Chooses the click action in GotBotten: 1 opens TreasurePop with the stored treasure, 2
        /// opens TreasureChangePop with its CimId, 3 does nothing. Initialize resets it to 1.
        /// </summary>
        public int type; //1包裹中的物品不可卸下佩戴 2包裹中的物品可以卸下佩戴 3可以卸下佩戴

        private Cimelia _treasure;

        public Cimelia Treasure
        {
            get { return _treasure; }
            // Stores the treasure and updates both sprites but leaves the seal markers as they
            // were; use Sync to refresh those.
            set
            {
                _treasure = value;
                _borderSprite.sprite2D = Res.SpriteGet(string.Format("Treasure_{0}", value.CimId));
                bgSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", Res.Treasures[value.CimId].quality));
            }
        }

        public override void Initialize()
        {
            _borderSprite =
                gameObject.AddGo("trea")
                    .AddUISprite("Treasure_1", 5, new Vector2(0f, 0f), new Vector4(0, 0, 0, 0), new Vector2(0.167f, 0.094f))
                    .AddTrigger(new EventDelegate(GotBotten));
            bgSprite = _borderSprite.gameObject.AddGo("treabg")
                .AddUISprite("q1", 5, new Vector2(0f, 0f), new Vector4(0, 0, 0, 0), new Vector2(0.167f, 0.094f));
            // Seal holder; the five markers below are its children, spaced 0.03 apart on x from
            // -0.058 to 0.062.
            var sealitem = _borderSprite.gameObject.AddGo("S1")
                .AddUISprite("Treasure_Icon1", 7, new Vector2(-0.0074f, -0.042f));
            Seal1 = sealitem.gameObject.AddGo("S1")
                .AddUISprite("Treasure_Feng1", 8, new Vector2(-0.058f, 0f));
            Seal2 = sealitem.gameObject.AddGo("S1")
                .AddUISprite("Treasure_Feng2", 8, new Vector2(-0.028f, 0f));
            Seal3 = sealitem.gameObject.AddGo("S1")
                .AddUISprite("Treasure_Feng3", 8, new Vector2(0.002f, 0f));
            Seal4 = sealitem.gameObject.AddGo("S1")
                .AddUISprite("Treasure_Feng4", 8, new Vector2(0.032f, 0f));
            Seal5 = sealitem.gameObject.AddGo("S1")
                .AddUISprite("Treasure_Feng5", 8, new Vector2(0.062f, 0f));
            type = 1;
        }

        /// <summary>
        /// Sync never assigns _treasure, so clicks still act on whatever was last set through
        /// Treasure.
        /// </summary>
        public void Sync(Cimelia cimelia)
        {
            // All markers are hidden first so a treasure with fewer seals does not keep markers
            // from the one shown before.
            Seal1.gameObject.SetActive(false);
            Seal2.gameObject.SetActive(false);
            Seal3.gameObject.SetActive(false);
            Seal4.gameObject.SetActive(false);
            Seal5.gameObject.SetActive(false);
            _borderSprite.sprite2D = Res.SpriteGet(string.Format("Treasure_{0}", cimelia.CimId));
            int quality = Res.Treasures[cimelia.CimId].quality;
            bgSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", quality));
            // Split always yields at least one element, so Seal1 is shown for every treasure;
            // seals of "3,7,9" gives Length 3 and shows Seal1 to Seal3. Entries beyond the fifth
            // get no marker.
            string[] strings = Res.Treasures[cimelia.CimId].seals.Split(',');
            if (strings.Length > 0)
            {
                Seal1.gameObject.SetActive(true);
            }

            if (strings.Length > 1)
            {
                Seal2.gameObject.SetActive(true);
            }
            if (strings.Length > 2)
            {
                Seal3.gameObject.SetActive(true);
            }
            if (strings.Length > 3)
            {
                Seal4.gameObject.SetActive(true);
            }
            if (strings.Length > 4)
            {
                Seal5.gameObject.SetActive(true);
            }
        }

        public void GotBotten()
        {
            if (type == 1)
            {
                TreasurePop.Instance.Showpacket(_treasure);
            }
            else if (type == 2)
            {
                TreasureChangePop.Instance.ShowEquipChange(_treasure.CimId);
            }
            else if (type == 3)
            {
                return;
            }
        }
    }
}
