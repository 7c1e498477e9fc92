/*
 * Response carrying Mercenary entries in a dictionary keyed by string.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class MercenaryUpdateRP : Response
    {
        [MessagePackMember(0)]
        public Dictionary<String, Mercenary> Mers { get; set; }
    }
}
