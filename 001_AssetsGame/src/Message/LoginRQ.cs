/*
 * Request under code 201 carrying Name and Device as members 3 and 4.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class LoginRQ : Request
    {
        public LoginRQ()
        {

        }

        [MessagePackMember(3)]
        public string Name { get; set; }

        [MessagePackMember(4)]
        public string Device { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 201;
            // Replaces any Device the caller set with the Unity device identifier right before
            // serializing.
            Device = SystemInfo.deviceUniqueIdentifier;
            base.Send(busy);
        }
    }
}
