/*
 * Response carrying one string Content at index 0.
 */
using System;
using MsgPack.Serialization;
using Assets.Game.Prototype;

namespace Assets.Game.Message
{
    public class ChatRP:Response
    {
        [MessagePackMember(0)]
        public  String Content { get; set; }
    }
}
