/*
 * Response carrying one Boolean Ok at index 0.
 */
using MsgPack.Serialization;
using System;

namespace Assets.Game.Message
{
    public class ChangeSkillRP : Response
    {
        [MessagePackMember(0)]
        public Boolean Ok { get; set; }
    }
}
