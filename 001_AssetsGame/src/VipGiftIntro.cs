/*
 * Renders one VIP reward card: a framed background, a title, a claim button, and four reward cells
 * filled from Res.VipGifts for a given level. Initialize builds the fixed parts once, and sync
 * records the level and adds the cells. The button sends a VipRQ for the recorded level twice,
 * first with Action 1 and then with Action 2.
 */
using Assets.Game.Component;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

public class VipGiftIntro : JXComponent
{
    private int VipLevel;

    private GameObject bgVipGift;

    private UILabel GiftLabel;

    public override void Initialize()
    {
        bgVipGift = gameObject.AddGo("bgVipGift");
        var  bg1 =bgVipGift
            .AddUISprite("icon18", 15, Vector2.zero,new Vector4(48, 48, 48, 48), new Vector2(0.787F, 0.147f) );
        // The collider plus UIDragScrollView let drags on the card scroll its parent NGUI scroll
        // view.
        bg1.gameObject.AddComponent<UIDragScrollView>().AddCollider(Vector3.one);
         var bg =bgVipGift.AddGo("bg")
            .AddUISprite("icon20", 14, Vector2.zero,
                new Vector4(30, 30, 30, 30), new Vector2(0.787F, 0.147f));
        GiftLabel = bgVipGift.AddGo("label").AddTTLabel(Res.Msyh, 0.021f, new Vector2(-0.157f, 0.0484f),
            UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
        GiftLabel.overflowMethod = UILabel.Overflow.ClampContent;
        GiftLabel.width = 450;
        GiftLabel.fontStyle= FontStyle.Bold;
        GiftLabel.alignment = NGUIText.Alignment.Left;
        GiftLabel.text = "[510800]VIP1级福利礼包";
        var btn1 =bgVipGift.AddGo("get")
            .AddUISprite("icon15", 16, new Vector2(0.281F, -0.011f), new Vector4(48, 40, 48, 40),
                new Vector2(0.180f, 0.05f));
        var mops =btn1.gameObject.AddGo("tip1")
            .AddUISprite("Hd_label8", 17, Vector2.zero);

        // The lambda reads VipLevel at click time, so it claims whichever level sync stored last,
        // not the level at build time.
        var btn =btn1.AddTrigger(new EventDelegate(() =>
        {
            GetVipGift(VipLevel);
        }), new Vector2(0, 0));
        btn.AddBtnPunchScale();
    }

    /// <summary>
    /// Each call adds four new cell objects under bgVipGift, and cells from earlier calls stay.
    /// </summary>
    public void sync(int level)
    {
        VipLevel = level;
        for (var i = 0; i < 4; i++)
        {
            GiftLabel.text = string.Format("[510800]VIP{0}级福利礼包", level);
            var pos = i;
            var cell =bgVipGift.AddGo("cell");
            var bg = cell.gameObject.AddGo("cell")
                .AddUISprite("q0", 15, new Vector2(-0.3F + pos * 0.138f, -0.01146f));
            var itembg = bg.gameObject.AddGo("b")
                .AddUISprite("moneyrechage", 14, new Vector2(0f, 0f), new Vector4(0, 0, 0, 0), new Vector2(0.121f, 0.068f));
            var count =bg.gameObject.AddGo("tip")
                .AddTTLabel( Res.Msyh, 0.0175f, new Vector2(0f, -0.0271f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            count.overflowMethod = UILabel.Overflow.ClampContent;
            count.alignment = NGUIText.Alignment.Right;
            count.width = 130;
            count.text =string.Empty ;
            // Cell order: 0 shows the gold amount, 1 a gem icon by Gemlevel with count 1, 2 the
            // stone count, 3 the Ptg count. A level missing from VipGifts leaves cells 1 to 3 with
            // the default sprite and empty text, and cell 0 with its gold icon but no text.
            if (pos == 0)
            {
                itembg.sprite2D = Res.MuiSprites_2["icon110"];
                VipGift d = null;
                // Every cell checks the key before it reads Res.VipGifts[level].
                if (Res.VipGifts.ContainsKey(level))
                {
                    d = Res.VipGifts[level];
                    count.text = d.Gold;
                }
            }
            else if (pos == 1 && Res.VipGifts.ContainsKey(level))
            {
                // Gemlevel 3 selects sprite "item3" from MuiSprites_3.
                var icon = string.Format("item{0}", Res.VipGifts[level].Gemlevel);
                itembg.sprite2D = Res.MuiSprites_3[icon];
                count.text = "1";
            }
            else if (pos == 2 && Res.VipGifts.ContainsKey(level))
            {
                itembg.sprite2D = Res.MuiSprites_3["item17"];
                count.text = Res.VipGifts[level].Stone.ToString();
            }
            else if (pos == 3 && Res.VipGifts.ContainsKey(level))
            {
                // A Ptg of 0 hides the whole fourth cell; its sprite and text are still set.
                if (Res.VipGifts[level].Ptg == 0)
                {
                    bg.gameObject.SetActive(false);
                }
                itembg.sprite2D = Res.MuiSprites_3["item18"];
                count.text = Res.VipGifts[level].Ptg.ToString();
            }
        }
    }

    public void GetVipGift(int level)
    {
        // The same request object is sent twice, changing only Action between the sends.
        var prefault = new VipRQ();
        prefault.Action = 1;
        prefault.Level = level;
        prefault.Send();
        prefault.Action = 2;
        prefault.Send();
    }
}
