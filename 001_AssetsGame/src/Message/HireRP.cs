/*
 * Declares two small responses: one with a single bool H, and GetRemindRP with an int Type, bool
 * Ok and int Position.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;
namespace Assets.Game.Message
{
    public class MRP:Response
    {
        [MessagePackMember(0)]
        public bool H { get; set; }
    }
    public class GetRemindRP : Response
    {
        [MessagePackMember(0)]
        public int Type { get; set; }
        [MessagePackMember(1)]
        public bool Ok { get; set; }
        [MessagePackMember(2)]
        public int Position { get; set; }
    }
}
