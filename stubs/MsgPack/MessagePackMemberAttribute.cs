// Stand-in for MsgPack-CLI's MessagePackMemberAttribute: marks a property or field as the
// position Id of its object's array on the wire (not MsgPack-CLI's code).
using System;

namespace MsgPack.Serialization
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class MessagePackMemberAttribute : Attribute
    {
        public MessagePackMemberAttribute(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
    }
}
