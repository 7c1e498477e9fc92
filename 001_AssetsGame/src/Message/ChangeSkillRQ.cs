/*
 * Request under code 320 carrying a SKILL_SEQ_TYPE value from Component.Page and an integer list,
 * Seq, serialized as members 3 and 4 in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ChangeSkillRQ : Request
    {
        [MessagePackMember(3)]
        public Component.Page.SKILL_SEQ_TYPE Type { get; set; }

        [MessagePackMember(4)]
        public List<int> Seq { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 320;
            base.Send(busy);
        }
    }
}
