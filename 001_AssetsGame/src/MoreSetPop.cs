/*
 * Shows a menu popup from the main page. It has buttons for character details, combat settings, a
 * third entry, account switching and quitting, plus the game version. The singleton is built on
 * first access and stays hidden until Show, which plays an opening effect from the position of
 * MainPage.Instance.gOMore; Close plays the matching closing effect. Quitting and account
 * switching branch on GameUpdate's OpenDev value. When it is empty, the stock confirmation and
 * Application.Quit are used; otherwise GamePay calls handle it.
 */
using Assets.Game.Component;
using Assets.Game.Component.Page;
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;
using UNet.Core;
using Extension = Assets.Game.Util.Extension;

public class MoreSetPop : Pop
{
    private static MoreSetPop _instance;
    private UILabel Version;

    public static MoreSetPop Instance
    {
        get
        {
            if (_instance != null)
                return _instance;
            // Created lazily under the first UIRoot and initialized before it is returned.
            var go = UIRoot.list[0].gameObject.AddGo("moreset", "POP");
            _instance = go.AddComponent<MoreSetPop>();
            _instance.Initialize();
            return _instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        UI2DSprite def = gameObject.AddGo("b", string.Empty).AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.4f));
        UI2DSprite bg = gameObject.AddGo("b", string.Empty).AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.4f));
        bg.width -= 60;
        bg.height -= 56;
        UILabel title = gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.14f));
        title.text = "更多";
        title.gameObject.AddGo("b", string.Empty).AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.156f, 0.04f));
        // Each button is a sprite with a click trigger and a punch-scale effect, and a child
        // sprite supplies its caption image.
        UI2DSprite strength = gameObject.AddGo("b", string.Empty).AddUISprite("icon15", 5, new Vector2(-0.284f, 0), new Vector4(48, 40, 48, 40), new Vector2(0.269f, 0.056f)).AddTrigger(new EventDelegate(() =>
        {
            CharDetailPop.Instance.Show();
        })).AddBtnPunchScale();
        strength.gameObject.AddGo("l", string.Empty).AddUISprite("more_gr", 6, Vector2.zero);

        UI2DSprite equip = gameObject.AddGo("b", string.Empty).AddUISprite("icon15", 5, new Vector2(0, 0), new Vector4(48, 40, 48, 40), new Vector2(0.269f, 0.056f)).AddTrigger(new EventDelegate(() =>
		{
            CombatSettingsPop.Instance.Showup();
		})).AddBtnPunchScale();
        equip.gameObject.AddGo("l", string.Empty).AddUISprite("more_gj", 6, Vector2.zero);
        UI2DSprite pugilism = gameObject.AddGo("b", string.Empty).AddUISprite("icon15", 5, new Vector2(0.284f, 0), new Vector4(48, 40, 48, 40), new Vector2(0.269f, 0.056f)).AddTrigger(new EventDelegate()).AddBtnPunchScale();
        pugilism.gameObject.AddGo("l", string.Empty).AddUISprite("more_kf", 6, Vector2.zero);
        // Switch account shows the main page's first container and hides the bottom bar content.
        // It closes the server connection if one is open, and runs the platform account switch
        // only when OpenDev is set.
        UI2DSprite switchaccount = gameObject.AddGo("b", string.Empty).AddUISprite("icon16", 5, new Vector2(-0.218f, -0.115f), new Vector4(48, 40, 48, 40), new Vector2(0.269f, 0.056f)).AddTrigger(new EventDelegate(() =>
        {
            BottomBar.Instance.SwitchPage(MainPage.Instance); //主UI  
            MainPage.Instance.ShowContainer(0);
            BottomBar.Instance.Content.SetActive(false);
            if (UNetClient.Connected)
                UNetClient.Close(); //和服务器断开连接
            if (!string.IsNullOrEmpty(GameUpdate.GetInstance().OpenDev))
            {
                OpenDevSwitchAccount(); //切换帐号
            }

        })).AddBtnPunchScale();
        switchaccount.gameObject.AddGo("l", string.Empty).AddUISprite("more_zx", 6, Vector2.zero);
        UI2DSprite closegame = gameObject.AddGo("b", string.Empty).AddUISprite("icon16", 5, new Vector2(0.218f, -0.115f), new Vector4(48, 40, 48, 40), new Vector2(0.269f, 0.056f)).AddTrigger(new EventDelegate(() =>
		{
            // With no OpenDev value, quitting asks for confirmation first; otherwise the exit goes
            // through GamePay.
            if (string.IsNullOrEmpty(GameUpdate.GetInstance().OpenDev))
            {
                MessagePop.Instance.Show("离开游戏", "确定离开游戏吗?", new EventDelegate(() =>
                {
                    Application.Quit();
                }), null, false, true);
            }
            else
            {
                GamePay.GetInstance().QihooQuit();
            }
		})).AddBtnPunchScale();
        closegame.gameObject.AddGo("l", string.Empty).AddUISprite("more_quit", 6, Vector2.zero);
        Version = gameObject.AddGo("Version", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.362f, 0.071f));
        Version.fontStyle = FontStyle.Bold;
        // The version text is read from GameUpdate.SetVersion once, when the popup is built.
        Version.text = string.Format("[501800]版本:{0}", GameUpdate.SetVersion);
        // Close here resolves to this class's new Close, so the corner button also plays the
        // closing effect.
        gameObject.AddGo("Closed", string.Empty).AddUISprite("icon41", 4, new Vector2(0.405f, 0.155f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger(new EventDelegate(Close), Vector2.zero).AddBtnPunchScale();
        gameObject.AddGo("bg", string.Empty).AddUISprite("icon19", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.88f, 0.104f));
        // The switch-account button is hidden. The quit button moves from 0.218 to 0 on the first
        // SetPos axis at the same height, leaving it alone in its row.
        switchaccount.gameObject.SetActive(false);
		Extension.SetPos(closegame.transform, 0.0f,-0.115f);
        gameObject.SetActive(false);
    }
    public void Show()
    {
        Showup();
		this.AddShowEffect(MainPage.Instance.gOMore.transform.position);
    }
	/// <summary>
	/// Declared with new, so it hides Pop.Close only where the static type is MoreSetPop; a call
	/// through a Pop reference runs the base version without the effect. After base.Close, the
	/// object is set active again before AddCloseEffect starts from the gOMore position.
	/// </summary>
	public new void Close()
	{
		base.Close ();
        gameObject.SetActive(true);
		this.AddCloseEffect(MainPage.Instance.gOMore.transform.position);
	}
    /// <summary>
    /// Both "qihoo" and "guopan" call QihooSwitchAccount, and any other value does nothing.
    /// </summary>
    private void OpenDevSwitchAccount()
    {
        switch (GameUpdate.GetInstance().OpenDev)
        {
            case "qihoo":
                GamePay.GetInstance().QihooSwitchAccount();
                break;
            case "guopan":   //国盘平台
                GamePay.GetInstance().QihooSwitchAccount();
                break;

        }
    }
}
