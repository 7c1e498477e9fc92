/*
 * Builds a lazily created singleton popup that shows one equipment entry's sockets, up to three,
 * and lets the user open gem selection for an empty socket or remove gems from filled ones. The
 * Instance getter creates the GameObject under the first UIRoot and runs Initialize, which builds
 * the whole layout and leaves it hidden. Show(id) reads AllESlots[id] from the current client,
 * fills the equipment cell and name, and for each of the first three Equip.Slots entries toggles
 * its row and rewires that row's sprite click handler. The click handlers get the socket index by
 * parsing the clicked GameObject's name and are gated by the shared Inserting flag. Removal sends
 * a GemInsertRQ with GId 0 and at once adds the gem back to the client's Items dictionary.
 */
using UnityEngine;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;

namespace Assets.Game.Component.Popup
{
    public class GemInsertPop : Pop
    {
        /// <summary>
        /// Cached singleton, assigned on the first Instance access and reused after that.
        /// </summary>
        private static GemInsertPop _instance;
        EquipCell _equipCell;
        UILabel _nameLabel;
        UI2DSprite _gemSprite1, _gemSprite2, _gemSprite3;
        UILabel _gNameLabel1, _gNameLabel2, _gNameLabel3;
        UILabel _gDescLabel1, _gDescLabel2, _gDescLabel3;
        GameObject _g1, _g2, _g3;
        /// <summary>
        /// When true, ChoseGem, RemoveGem and RemoveGemAll return at once; this class only ever
        /// sets it to true after sending a request, so it has to be reset elsewhere before these
        /// buttons respond again.
        /// </summary>
        public bool Inserting = false;

        /// <summary>
        /// AllESlots key of the entry last passed to Show; the click handlers and Closed all act on
        /// this entry.
        /// </summary>
        int _id = 0;

        public static GemInsertPop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                // Needs an existing UIRoot, since the popup is parented under UIRoot.list[0].
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "insert", "POP").AddComponent<GemInsertPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            // Makes Initialize idempotent; a second run would add a duplicate set of widgets.
            if (IsInitialize)
                return;

            base.Initialize();
            Extension.SetPos(gameObject.transform, 0, 0.04f);

            Extension.AddUISprite(Extension.AddGo(gameObject, "b"), "icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.68f));
            UI2DSprite sp = Extension.AddUISprite(Extension.AddGo(gameObject, "b"), "icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.68f));
            // The inner background gets the same size argument as the outer frame, then is made 60
            // wide and 56 high smaller so it sits inside it.
            sp.width -= 60;
            sp.height -= 56;

            UILabel lb = Extension.AddTTLabel(Extension.AddGo(gameObject, "title"), Res.LiTi, 0.030f, new Vector2(0, 0.29f));
            lb.text = "宝石镶嵌";
            Extension.AddUISprite(Extension.AddGo(lb.gameObject, "b"), "icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            // The close button is wired to Closed rather than Close, so dismissing the popup
            // reopens the equipment detail popup.
            EffectsUtil.AddBtnPunchScale(Extension.AddTrigger<UI2DSprite>(Extension.AddUISprite(Extension.AddGo(gameObject, "close"), "icon41", 4, new Vector2(0.40f, 0.3f)), new EventDelegate(Closed), new Vector2(100, 100)));

            _equipCell = Extension.AddGo(gameObject, "Go").AddComponent<EquipCell>();
            _equipCell.Initialize();
            // The cell here only displays the equipment; clicks on it are turned off.
            _equipCell.EnableClick = false;
            Extension.SetPos(_equipCell.transform, 0, 0.2f);

            _nameLabel = Extension.AddTTLabel(Extension.AddGo(gameObject, "Go"), Res.Msyh, 0.022f, new Vector2(0, 0.25f));



            // Three socket rows sit at y 0.08, -0.02 and -0.12, 0.1 apart; Show hides any row
            // beyond the equipment's slot count.
            _g1 = Extension.AddUISprite(Extension.AddGo(gameObject, "b"), "icon19", 16, new Vector2(0, 0.08f), new Vector4(30, 30, 30, 30), new Vector2(0.5f, 0.06f)).gameObject;
            _gNameLabel1 = Extension.AddTTLabel(Extension.AddGo(_g1.gameObject, "Go"), Res.Msyh, 0.022f, new Vector2(-0.2f, 0.014f), UIWidget.Pivot.Left);
            _gDescLabel1 = Extension.AddTTLabel(Extension.AddGo(_g1.gameObject, "Go"), Res.Msyh, 0.016f, new Vector2(-0.2f, -0.014f), UIWidget.Pivot.Left);

            _g2 = Extension.AddUISprite(Extension.AddGo(gameObject, "b"), "icon19", 16, new Vector2(0, -0.02f), new Vector4(30, 30, 30, 30), new Vector2(0.5f, 0.06f)).gameObject;
            _gNameLabel2 = Extension.AddTTLabel(Extension.AddGo(_g2.gameObject, "Go"), Res.Msyh, 0.022f, new Vector2(-0.2f, 0.014f), UIWidget.Pivot.Left);
            _gDescLabel2 = Extension.AddTTLabel(Extension.AddGo(_g2.gameObject, "Go"), Res.Msyh, 0.016f, new Vector2(-0.2f, -0.014f), UIWidget.Pivot.Left);

            _g3 = Extension.AddUISprite(Extension.AddGo(gameObject, "b"), "icon19", 16, new Vector2(0, -0.12f), new Vector4(30, 30, 30, 30), new Vector2(0.5f, 0.06f)).gameObject;
            _gNameLabel3 = Extension.AddTTLabel(Extension.AddGo(_g3.gameObject, "Go"), Res.Msyh, 0.022f, new Vector2(-0.2f, 0.014f), UIWidget.Pivot.Left);
            _gDescLabel3 = Extension.AddTTLabel(Extension.AddGo(_g3.gameObject, "Go"), Res.Msyh, 0.016f, new Vector2(-0.2f, -0.014f), UIWidget.Pivot.Left);


            // The GameObjects holding the gem sprites are named "0", "1" and "2" because ChoseGem
            // and RemoveGem int.Parse go.name to get the socket index; renaming them breaks both
            // handlers. AddCollider makes the sprites receive clicks.
            _gemSprite1 = Extension.AddCollider(Extension.AddUISprite(Extension.AddGo(Extension.AddUISprite(Extension.AddGo(_g1, "Go"), "q0", 20, new Vector2(-0.3f, 0)).gameObject, "0"), "item1", 18));
            _gemSprite2 = Extension.AddCollider(Extension.AddUISprite(Extension.AddGo(Extension.AddUISprite(Extension.AddGo(_g2, "Go"), "q0", 20, new Vector2(-0.3f, 0)).gameObject, "1"), "item1", 18));
            _gemSprite3 = Extension.AddCollider(Extension.AddUISprite(Extension.AddGo(Extension.AddUISprite(Extension.AddGo(_g3, "Go"), "q0", 20, new Vector2(-0.3f, 0)).gameObject, "2"), "item1", 18));

            var btn = EffectsUtil.AddBtnPunchScale(Extension.AddTrigger<UI2DSprite>(Extension.AddUISprite(Extension.AddGo(gameObject, "remove"), "icon16", 4, new Vector2(0, -0.234f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f)), new EventDelegate(RemoveGemAll), new Vector2(100, 100)));
            Extension.AddUISprite(Extension.AddGo(btn.gameObject, "tip"), "label47", 6);

            // Starts hidden; Show brings it up the first time.
            gameObject.SetActive(false);
        }

        public void Show(int id)
        {
            // Showup runs only when the popup is inactive, so calling Show on an open popup just
            // refreshes its contents.
            if (!gameObject.activeSelf) Showup(false);

            _id = id;
            ESlot es = GameRoot.Instance.CurClient.AllESlots[id];
            _equipCell.Sync(es.Equip);
            _nameLabel.text = string.Format("{0}{1}", Res.MColors[es.Equip.GetQColor()], es.Equip.Name);

            GSlot gs;
            // For each row: GLv above 0 shows the level text, loads sprite "item{GLv}" (level 3
            // gives "item3") and wires RemoveGem; otherwise it shows the empty-socket text, loads
            // "icon34" and wires ChoseGem. The handler is reassigned on every Show because a
            // socket can switch between filled and empty.
            if (es.Equip.Slots.Count >= 1)
            {
                gs = es.Equip.Slots[0];
                _g1.gameObject.SetActive(true);
                if (gs.GLv > 0)
                {
                    _gNameLabel1.text = string.Format("{0}{1}级宝石", Res.MColors[MColor.ActiveGreen], gs.GLv);
                    _gDescLabel1.text = string.Format("{0}{1}", Res.MColors[MColor.ActiveGreen], gs.ToTxt());
                    _gemSprite1.sprite2D = Res.SpriteGet(string.Format("item{0}", gs.GLv));
                    // The size is set to 140 after each sprite swap, so filled and empty sockets
                    // show at the same size.
                    _gemSprite1.height = _gemSprite1.width = 140;
                    UIEventListener.Get(_gemSprite1.gameObject).onClick = RemoveGem;
                }
                else
                {
                    _gNameLabel1.text = string.Format("{0}未镶嵌", Res.MColors[MColor.InactiveGrey]);
                    // For an empty socket the description comes from casting gs.Id to AID and
                    // calling ToTxt(true).
                    _gDescLabel1.text = string.Format("{0}{1}", Res.MColors[MColor.InactiveGrey], ((AID)gs.Id).ToTxt(true));
                    _gemSprite1.sprite2D = Res.SpriteGet("icon34");
                    _gemSprite1.height = _gemSprite1.width = 140;
                    UIEventListener.Get(_gemSprite1.gameObject).onClick = ChoseGem;
                }
            }
            else
            {
                _g1.gameObject.SetActive(false);
            }




            // Same logic as the first row, applied to socket index 1.
            if (es.Equip.Slots.Count >= 2)
            {
                gs = es.Equip.Slots[1];
                _g2.gameObject.SetActive(true);
                if (gs.GLv > 0)
                {
                    _gNameLabel2.text = string.Format("{0}{1}级宝石", Res.MColors[MColor.ActiveGreen], gs.GLv);
                    _gDescLabel2.text = string.Format("{0}{1}", Res.MColors[MColor.ActiveGreen], gs.ToTxt());
                    _gemSprite2.sprite2D = Res.SpriteGet(string.Format("item{0}", gs.GLv));
                    _gemSprite2.height = _gemSprite2.width = 140;
                    UIEventListener.Get(_gemSprite2.gameObject).onClick = RemoveGem;
                }
                else
                {
                    _gNameLabel2.text = string.Format("{0}未镶嵌", Res.MColors[MColor.InactiveGrey]);
                    _gDescLabel2.text = string.Format("{0}{1}", Res.MColors[MColor.InactiveGrey], ((AID)gs.Id).ToTxt(true));
                    _gemSprite2.sprite2D = Res.SpriteGet("icon34");
                    _gemSprite2.height = _gemSprite2.width = 140;
                    UIEventListener.Get(_gemSprite2.gameObject).onClick = ChoseGem;
                }
            }
            else
            {
                _g2.gameObject.SetActive(false);
            }


            // Same logic again for socket index 2; any slots past the third are never shown.
            if (es.Equip.Slots.Count >= 3)
            {
                gs = es.Equip.Slots[2];
                _g3.gameObject.SetActive(true);
                if (gs.GLv > 0)
                {
                    _gNameLabel3.text = string.Format("{0}{1}级宝石", Res.MColors[MColor.ActiveGreen], gs.GLv);
                    _gDescLabel3.text = string.Format("{0}{1}", Res.MColors[MColor.ActiveGreen], gs.ToTxt());
                    _gemSprite3.sprite2D = Res.SpriteGet(string.Format("item{0}", gs.GLv));
                    _gemSprite3.height = _gemSprite3.width = 140;
                    UIEventListener.Get(_gemSprite3.gameObject).onClick = RemoveGem;
                }
                else
                {
                    _gNameLabel3.text = string.Format("{0}未镶嵌", Res.MColors[MColor.InactiveGrey]);
                    _gDescLabel3.text = string.Format("{0}{1}", Res.MColors[MColor.InactiveGrey], ((AID)gs.Id).ToTxt(true));
                    _gemSprite3.sprite2D = Res.SpriteGet("icon34");
                    _gemSprite3.height = _gemSprite3.width = 140;
                    UIEventListener.Get(_gemSprite3.gameObject).onClick = ChoseGem;
                }
            }
            else
            {
                _g3.gameObject.SetActive(false);
            }



        }

        /// <summary>
        /// Hands the equipment key and the parsed socket index to ChoseGemPop, then calls Close
        /// rather than Closed, so the equipment detail popup is not reopened on the way.
        /// </summary>
        void ChoseGem(GameObject go)
        {
            if (Inserting)
                return;

            ChoseGemPop.Instance.Show(_id, int.Parse(go.name));
            Close();
        }

        void RemoveGem(GameObject go)
        {
            if (Inserting)
                return;

            int sId = int.Parse(go.name);
            // The slot is read before sending so that its gem level is known for the inventory
            // update below.
            GSlot gs = GameRoot.Instance.CurClient.AllESlots[_id].Equip.Slots[sId];

            GemInsertRQ c = new GemInsertRQ();
            c.Id = _id;
            c.GId = 0;
            c.SId = sId;
            c.Send();
            // Set right after Send, so further clicks are ignored while the request is pending.
            Inserting = true;

            // GLv is used both as the Items key and as the new Item's Id. An existing stack is
            // increased by one; otherwise a new entry is added with Count 1. For example, removing
            // a level 2 gem when no key 2 exists adds Items[2] with Count 1. This happens without
            // waiting for any reply.
            if (GameRoot.Instance.CurClient.Items.ContainsKey(gs.GLv))
            {
                GameRoot.Instance.CurClient.Items[gs.GLv].Count++;
            }
            else
            {
                Item item1 = new Item();
                item1.Id = gs.GLv;
                item1.Desc = "可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性";
                item1.Name = string.Format("{0}级宝石", gs.GLv);
                item1.Price = 0;
                item1.PType = 1;
                item1.Count = 1;
                GameRoot.Instance.CurClient.Items.Add(gs.GLv, item1);
            }
        }

        /// <summary>
        /// Sends one request per filled socket in a single call. Inserting is checked only on
        /// entry, so setting it inside the loop does not stop later iterations.
        /// </summary>
        void RemoveGemAll()
        {
            if (Inserting)
                return;

            ESlot es = GameRoot.Instance.CurClient.AllESlots[_id];
            for (int i = 0; i < es._equip.Slots.Count; i++)
            {
                // Empty sockets are skipped; for GLv values 0, 2 and 5, two requests go out, with
                // SId 1 and SId 2.
                if (es._equip.Slots[i].GLv <= 0)
                    continue;

                GSlot gs = GameRoot.Instance.CurClient.AllESlots[_id].Equip.Slots[i];

                GemInsertRQ c = new GemInsertRQ();
                c.Id = _id;
                c.GId = 0;
                c.SId = i;
                c.Send();
                Inserting = true;

                if (GameRoot.Instance.CurClient.Items.ContainsKey(gs.GLv))
                {
                    GameRoot.Instance.CurClient.Items[gs.GLv].Count++;
                }
                else
                {
                    Item item1 = new Item();
                    item1.Id = gs.GLv;
                    item1.Desc = "可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性";
                    item1.Name = string.Format("{0}级宝石", gs.GLv);
                    item1.Price = 0;
                    item1.PType = 1;
                    item1.Count = 1;
                    GameRoot.Instance.CurClient.Items.Add(gs.GLv, item1);
                }
            }

        }

        /// <summary>
        /// Closes through base.Close and reopens EquipDetailPop for the same _id.
        /// </summary>
        public void Closed()
        {
            base.Close();
            EquipDetailPop.Instance.Show(_id);
        }
    }

}
