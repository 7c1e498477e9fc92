/*
 * Bridges the game to an Android activity for payment, login, account switching, updates and role
 * reporting. Start records the singleton and fetches the current Unity activity; each outbound
 * call returns early if that lookup failed, as it does off Android. StartPay picks the Java method
 * and argument list from GameUpdate's OpenDev channel. The lowercase handlers take string replies
 * and either reset the UI or send UpdateAfterPayRQ.
 */
using UnityEngine;
using Assets.Game.Component;
using Assets.Game.Component.Page;
using System;
using Assets.Game;
using UNet.Core;
using Assets.Game.Message;

public class GamePay : MonoBehaviour
{

    static GamePay _instance;

    AndroidJavaObject activity;
    string _goodsId;
    /// <summary>
    /// Returns null until Start has run on the scene object.
    /// </summary>
    public static GamePay GetInstance()
    {
        return _instance;
    }
    // Use this for initialization
    void Start()
    {
        _instance = this;
        InitAndroid();
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void InitAndroid()
    {
        // Any failure here, such as running outside Android, is swallowed and leaves activity
        // null.
        try
        {
            var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (Exception)
        {
        }
    }

    public void StartPay(string amount,string serverNo,string goodsId)
    {
        if (activity == null) { return; }

        if (string.IsNullOrEmpty(GameUpdate.GetInstance().OpenDev))
        {
            // goodsId "1" selects one product name; any other id selects the second.
            string prodename = goodsId == "1" ? "月卡" : "元宝";
            _goodsId = goodsId;
            activity.Call("pay", "JX", GameRoot.Instance.CurClient.Name, goodsId, prodename, amount, serverNo);
        }
        else
        {

            var openDev = GameUpdate.GetInstance().OpenDev;
            string prodename = goodsId == "1" ? "月卡" : "元宝";
            // OpenDev values other than qihoo and guopan send nothing.
            if (openDev == "qihoo")
                activity.Call("startQihooPay", "JX", amount, serverNo, GameRoot.Instance.CurClient.Name, "挂出个大侠", prodename, goodsId);
            else if (openDev == "guopan")
            {

               // With serverNo "5", role name "Hero" and goodsId "2" this gives "JX|5|Hero|2". The
               // first argument appends the current time formatted as yyyyMMddHHmmss.
               string guo= "JX|" + serverNo + "|" + GameRoot.Instance.CurClient.Name + "|" + goodsId;
               activity.Call("startQihooPay", "JX"+DateTime.Now.ToString("yyyyMMddHHmmss"), prodename, amount, guo, goodsId);
            }
        }
    }

    void paymessgae(string str)
    {
        // Expects parts split on '_'. Only a first part of "1" acts, and then the second part must
        // be an integer; for example, "1_60" sends UpdateAfterPayRQ(60).
        var s = str.Split('_');
        if (s[0] == "1")
        {
            var rq = new UpdateAfterPayRQ(Convert.ToInt32(s[1]));
            rq.Send();
        }
    }

    public void StartQihooLogin()
    {
        if (activity == null) { return; }
        activity.Call("startQihooLogin");
    }

    void loginedmessgae(string str)
    {
        MainPage.Instance.ShowGame(str);
    }

    void loginederror(string str)
    {

    }
    /// <summary>
    /// Returns to the main page, hides the bottom content, closes any open connection and starts
    /// login again. accountswitched does the same reset but enters the game with the new account
    /// string.
    /// </summary>
    void logout()
    {
        BottomBar.Instance.SwitchPage(MainPage.Instance);
        MainPage.Instance.ShowContainer(-1);
        BottomBar.Instance.Content.SetActive(false);
        if (UNetClient.Connected)
            UNetClient.Close();
        StartQihooLogin();
    }
    void accountswitched(string str)
    {
        BottomBar.Instance.SwitchPage(MainPage.Instance);
        MainPage.Instance.ShowContainer(-1);
        BottomBar.Instance.Content.SetActive(false);
        if (UNetClient.Connected)
            UNetClient.Close();
        MainPage.Instance.ShowGame(str);
    }
    void appquit(string str)
    {
        Application.Quit();
    }

    public void QihooQuit()
    {
        if (activity == null) { return; }
        activity.Call("quitByQihoo");
    }
    public void QihooSwitchAccount()
    {
        if (activity == null) { return; }
        activity.Call("qihooSwitchAccount");
    }

    #region ios\安卓调用方法


    public void StartUpdate(string url,string n)
    {
        if (activity == null) { return; }
        activity.Call("startUpdate", url,n);
    }


    public void UpdateUserInfo(string roleId, string roleName, string level,string roleType)
    {
        if (activity == null) { return; }
        activity.Call("uploadLoginUserInfo",roleId, roleName, level,roleType);
    }


    public void ShowLoading()
    {
    }
    public void HideLoading()
    {
    }


    public void AfterOnlinePay()
    {
        var rq = new UpdateAfterPayRQ(1);
        rq.Send();
    }
    #endregion
}
