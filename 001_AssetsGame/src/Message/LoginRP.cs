/*
 * Login response carrying a string session id and a Client object. It also holds long R10Left,
 * R100Left and R10000Left values, int Free10 and F10000, and an int OfflineCombat, in that index
 * order.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;

namespace Assets.Game.Message
{
    public class LoginRP:Response
    {
        [MessagePackMember(0)]
        public String SessionId { get; set; }
        [MessagePackMember(1)]
        public Client Client { get; set; }
        [MessagePackMember(2)]
        public long R10Left { get; set; }
        [MessagePackMember(3)]
        public long R100Left { get; set; }
        [MessagePackMember(4)]
        public long R10000Left { get; set; }
        [MessagePackMember(5)]
        public int Free10 { get; set; }
        [MessagePackMember(6)]
        public int F10000 { get; set; }
        [MessagePackMember(7)]
        public int OfflineCombat { get; set; }
    }
}
