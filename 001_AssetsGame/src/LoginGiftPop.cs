/*
 * Shows a reward popup with three slots, silver taels, yuanbao and one item, used for either the
 * online gift or an activity gift. Show fills the slots from MainPage.Instance.curLoginGift and
 * plays an opening effect from the gift icon. SyncVitalityGift fills them from its arguments and
 * shows the popup directly, with the claim button hidden. Both paths share the same widgets, so
 * each one resets the positions, visibility and item background the other may have changed.
 * Claiming closes the popup and sends a gift request.
 */
using Assets.Game.Util;
using UnityEngine;

public class LoginGiftPop : Assets.Game.Component.Popup.Pop
{
    static LoginGiftPop _instance;

    UI2DSprite goldSprite;//银两图片
    UILabel goldLabel;//银两显示
    UILabel title;
    UI2DSprite moneySprite;//元宝图片

    UILabel moneyLabel;//元宝显示

    UI2DSprite itemSprite;//道具图片

    UI2DSprite itemBG;//道具背景
    UILabel itemLabel;//道具数量

    UILabel itemLabel2;//道具名称

    UI2DSprite getBtnBg;//领取按钮的背景

    public static LoginGiftPop Instance
    {
        get
        {
            if (_instance != null)
                return _instance;

            // The first access creates and builds the popup, and later accesses return the same
            // object.
            _instance = UIRoot.list[0].gameObject.AddGo("LoginGiftPop", "POP").AddComponent<LoginGiftPop>();
            _instance.Initialize();
            return _instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();

        var bgBorder = gameObject.AddGo("bgBorder").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.34f));
        var bg = bgBorder.gameObject.AddGo("bg").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.34f));
        // The inner background starts with the same size fraction as the border, then is shrunk by
        // 60 in width and 56 in height to sit inside it.
        bg.width = bg.width - 60;
        bg.height = bg.height - 56;

        title = bgBorder.gameObject.AddGo("title").AddTTLabel(Assets.Game.Util.Res.LiTi, 0.03f, new Vector2(0, 0.116f));
        title.text = "在线礼包";
        title.gameObject.AddGo("titlebg").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.156f, 0.04f));
        bgBorder.gameObject.AddGo("bg2").AddUISprite("icon19", 2, new Vector2(0, 0.014f), new Vector4(30, 30, 30, 30), new Vector2(0.722f, 0.142f));

        var closed = bgBorder.gameObject.AddGo("Closed").AddUISprite("icon41", 4, new Vector2(0.405f, 0.122f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(Close), new Vector2(0f, 0f)).AddBtnPunchScale();

        goldSprite = bgBorder.gameObject.AddGo("goldSprite").AddUISprite("icon110", 4, new Vector2(-0.238f, 0.025f), new Vector4(0, 0, 0, 0), new Vector2(0.125f, 0.055f));
        goldLabel = goldSprite.gameObject.AddGo("goldLabel").AddTTLabel(Assets.Game.Util.Res.Msyh, 0.021f, new Vector2(0f, 0.037f));
        // Counts are right-aligned in a 182-wide box and clipped if longer; the text stays empty
        // until a sync method fills it.
        goldLabel.alignment = NGUIText.Alignment.Right;
        goldLabel.overflowMethod = UILabel.Overflow.ClampContent;
        goldLabel.width = 182;
        goldLabel.text = string.Empty;
        var lab = goldSprite.gameObject.AddGo("bg").AddUISprite("gq0", 5, new Vector2(0f, 0f), new Vector4(10f, 10f, 10f, 10f), new Vector2(0.185f, 0.104f));//背景
        var lab2 = goldSprite.gameObject.AddGo("bg2").AddUISprite("white", 3, new Vector2(0f, 0f), new Vector4(10f, 10f, 10f, 10f), new Vector2(0.185f, 0.104f));//背景
        lab2.color = new Color(0, 0, 0, 255);
        var gold = goldSprite.gameObject.AddGo("goldLabel").AddTTLabel(Assets.Game.Util.Res.LiTi, 0.021f, new Vector2(0f, -0.0667f));//银两
        gold.text = "[510800]银两";//银两

        moneySprite = bgBorder.gameObject.AddGo("moneySprite").AddUISprite("icon111", 4, new Vector2(0.0f, 0.025f), new Vector4(0, 0, 0, 0), new Vector2(0.125f, 0.055f));
        var lab1 = moneySprite.gameObject.AddGo("bg").AddUISprite("gq0", 5, new Vector2(0f, 0f), new Vector4(10f, 10f, 10f, 10f), new Vector2(0.185f, 0.104f));//元宝背景
        moneyLabel = moneySprite.gameObject.AddGo("moneyLabel").AddTTLabel(Assets.Game.Util.Res.Msyh, 0.021f, new Vector2(0f, 0.037f));
        moneyLabel.alignment = NGUIText.Alignment.Right;
        moneyLabel.overflowMethod = UILabel.Overflow.ClampContent;
        moneyLabel.width = 182;
        moneyLabel.text = string.Empty;
        var lab3 = moneySprite.gameObject.AddGo("bg2").AddUISprite("white", 3, new Vector2(0f, 0f), new Vector4(10f, 10f, 10f, 10f), new Vector2(0.185f, 0.104f));//元宝背景
        lab3.color = new Color(0, 0, 0, 255);
        var money = moneySprite.gameObject.AddGo("goldLabel").AddTTLabel(Assets.Game.Util.Res.LiTi, 0.021f, new Vector2(0f, -0.0667f));//元宝

        money.text = "[510800]元宝";

        itemSprite = bgBorder.gameObject.AddGo("itemSprite").AddUISprite("equip3005", 4, new Vector2(0.238f, 0.025f), new Vector4(0, 0, 0, 0), new Vector2(0.185f, 0.104f));
        itemBG = itemSprite.gameObject.AddGo("bg").AddUISprite("gq0", 5, new Vector2(0f, 0f), new Vector4(10f, 10f, 10f, 10f), new Vector2(0.185f, 0.104f));//道具背景,蓝紫橙
        itemLabel = itemSprite.gameObject.AddGo("itemLabel").AddTTLabel(Assets.Game.Util.Res.Msyh, 0.021f, new Vector2(0f, 0.037f));
        itemLabel.alignment = NGUIText.Alignment.Right;
        itemLabel.overflowMethod = UILabel.Overflow.ClampContent;
        itemLabel.width = 182;
        itemLabel.text = string.Empty;

        itemLabel2 = itemSprite.gameObject.AddGo("itemLabel").AddTTLabel(Assets.Game.Util.Res.LiTi, 0.021f, new Vector2(0f, -0.0667f));//道具名称

        // The claim button calls ToGet. SyncLoginGift shows it only when
        // MainPage.Instance.CanGetLogin is true, and SyncVitalityGift always hides it.
        getBtnBg = bgBorder.gameObject.AddGo("getbg").AddUISprite("icon15", 26, new Vector2(0.0f, -0.109f), new Vector4(48, 40, 48, 40), new Vector2(0.259f, 0.052f)).AddTrigger<UI2DSprite>(new EventDelegate(ToGet)).AddBtnPunchScale();
        var getName = getBtnBg.gameObject.AddGo("get").AddUISprite("Hd_label8", 28, Vector2.zero);


        gameObject.SetActive(false);
    }



    public void Show()
    {
        // The widgets are filled before Showup, so the popup opens with current values.
        SyncLoginGift();
        Showup();
        Assets.Game.Util.EffectsUtil.AddShowEffect<LoginGiftPop>(this, Assets.Game.Component.Page.MainPage.Instance.loginGift.transform.position);
    }

    /// <summary>
    /// Declared with new, so it hides Pop.Close rather than overriding it, and a call through a Pop
    /// reference goes straight to the base method. The close button and ToGet are written inside
    /// this class, so they reach this one.
    /// </summary>
    public new void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 显示未领取的
    /// </summary>
    public void SyncLoginGift()
    {
        // With no current online gift, the method returns before touching any widget, and the
        // popup keeps whatever it showed last, including a title and layout from SyncVitalityGift.
        if (Assets.Game.Component.Page.MainPage.Instance.curLoginGift == null)
            return;
        title.text = "在线礼包";

        if (Assets.Game.Component.Page.MainPage.Instance.CanGetLogin)
            getBtnBg.gameObject.SetActive(true);
        else
            getBtnBg.gameObject.SetActive(false);
        // The yuanbao slot and the default positions are restored here, because SyncVitalityGift
        // may have hidden the slot and moved the other two to ±0.14.
        moneySprite.gameObject.SetActive(true);




        goldLabel.text = Assets.Game.Component.Page.MainPage.Instance.curLoginGift.gold.ToString();
        moneyLabel.text = Assets.Game.Component.Page.MainPage.Instance.curLoginGift.money.ToString();
        goldSprite.transform.SetPos(-0.238f, 0.025f);
        itemSprite.transform.SetPos(0.238f, 0.025f);
        // A null or empty item name hides the item slot, leaving only the silver and yuanbao
        // slots.
        if (string.IsNullOrEmpty(Assets.Game.Component.Page.MainPage.Instance.curLoginGift.item))
        {

            itemSprite.gameObject.SetActive(false);
        }

        else
        {
            itemSprite.gameObject.SetActive(true);
            itemSprite.sprite2D = Assets.Game.Util.Res.SpriteGet(Assets.Game.Component.Page.MainPage.Instance.curLoginGift.item);
            itemLabel.text = Assets.Game.Component.Page.MainPage.Instance.curLoginGift.itemcount.ToString();
            itemLabel2.text = "[510800]" + Assets.Game.Component.Page.MainPage.Instance.curLoginGift.itemName;

            // Only this one item name gets the gq2 background; every other item resets to gq0, so
            // an earlier gq2 does not carry over.
            if (Assets.Game.Component.Page.MainPage.Instance.curLoginGift.itemName == "蓝琼皮甲")
            {
                itemBG.sprite2D = Assets.Game.Util.Res.SpriteGet("gq2");
            }

            else
            {
                itemBG.sprite2D = Assets.Game.Util.Res.SpriteGet("gq0");
            }
        }



    }

    /// <summary>
    /// 同步活跃礼包信息
    /// </summary>
    public void SyncVitalityGift(string name1, string name2, string name2Count, string Gf2, string name3 = null, string Gf3 = null)
    {
        title.text = "活跃度礼包";

        // The item background is reset to gq0, since an earlier online gift may have set it to
        // gq2.
        itemBG.sprite2D = Assets.Game.Util.Res.SpriteGet("gq0");



        getBtnBg.gameObject.SetActive(false);
        // With no third name the layout has two slots: yuanbao is hidden, silver shows name1, the
        // item shows name2 with its count, and both move in to ±0.14. With name3, all three slots
        // show at ±0.238 and name3 becomes the yuanbao count.
        if (name3 == null)
        {
            moneySprite.gameObject.SetActive(false);
            goldLabel.text = name1;
            itemLabel.text = name2Count;
            itemLabel2.text = "[510800]" + name2;
            // The item slot is re-activated, since an earlier item-less online gift may have
            // hidden it.
            itemSprite.gameObject.SetActive(true);
            // The sprite is looked up by the Gf2 key in Res.MuiSprites_3, not through
            // Res.SpriteGet as SyncLoginGift does.
            itemSprite.sprite2D = Assets.Game.Util.Res.MuiSprites_3[Gf2];
            goldSprite.transform.SetPos(-0.14f, 0.025f);
            itemSprite.transform.SetPos(0.14f, 0.025f);

        }
        else
        {
            goldLabel.text = name1;
            itemLabel2.text = "[510800]" + name2;
            itemLabel.text = name2Count;
            moneyLabel.text = name3;
            goldSprite.transform.SetPos(-0.238f, 0.025f);
            itemSprite.transform.SetPos(0.238f, 0.025f);
            moneySprite.gameObject.SetActive(true);
            itemSprite.sprite2D = Assets.Game.Util.Res.MuiSprites_3[Gf2];
        }

        // Shown through Showup(false) directly, without the opening effect that Show adds.
        Showup(false);
    }

    void ToGet()
    {
        //发送在线礼物领取协议
        Close();
        var pkg = new Assets.Game.Message.GetPlayerGiftRQ();
        pkg.Send(true);
    }
}
