/*
 * Request under code 203 carrying two name strings, the Gender and Career integers, Device and
 * Partner as members 3 to 8.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class NewPlayerRQ : Request
    {
        public NewPlayerRQ()
        {
        }

        /// <summary>
        /// 角色名称
        /// </summary>
        [MessagePackMember(3)]
        public string Name { get; set; }

        /// <summary>
        /// 角色外名
        /// </summary>
        [MessagePackMember(4)]
        public string PlayerName { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [MessagePackMember(5)]
        public int Gender { get; set; }

        /// <summary>
        /// 职业
        /// </summary>
        [MessagePackMember(6)]
        public int Career { get; set; }

        [MessagePackMember(7)]
        public string Device { get; set; }

        [MessagePackMember(8)]
        public string Partner { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 203;
            // Device is overwritten with the Unity device identifier on every send, so a value the
            // caller set never goes out. Partner is sent as set.
            Device = SystemInfo.deviceUniqueIdentifier;
            base.Send(busy);
        }
    }
}
