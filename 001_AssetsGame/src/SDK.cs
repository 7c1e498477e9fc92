/*
 * Bridges to a native payment routine linked into the iOS build; on any other platform, StartIPay
 * returns without doing anything.
 */
using System.Runtime.InteropServices;
using UnityEngine;
public class SDK
{
    /// <summary>
    /// The "__Internal" name makes Unity resolve _StartPay from the statically linked app binary
    /// instead of a separate library.
    /// </summary>
    [DllImport("__Internal")]
    extern private static void _StartPay(string t,string usercode,string serverno,string sign);
    static public void StartIPay(string t,string usercode,string serverno,string sign)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _StartPay(t,usercode,serverno,sign);
        }
    }
}
