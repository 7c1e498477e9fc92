/*
 * Sends code 303 with no members beyond the token, account and session.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class QuickCombatRQ : Request
    {

        public override void Send(bool busy = true)
        {
            Code = 303;
            base.Send(busy);
        }
    }
}
