/*
 * Declares message responses: one returns a list of MessageVO, one a success int with a message
 * id, and one a notice string.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class GetMessageRP:Response
    {
        [MessagePackMember(0)]
        public List<MessageVO> Message { get; set; }
    }

    public class GotMessageRewardRP:Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }

        /// <summary>
        /// MsgId is an int here and is returned alongside Succ, so a reply can be matched to the
        /// message it concerns.
        /// </summary>
        [MessagePackMember(1)]
        public int MsgId { get; set; }
    }

    public class GetNoticeRP : Response
    {
        [MessagePackMember(0)]
        public String Content { get; set; }
    }

}
