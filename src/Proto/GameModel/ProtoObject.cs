/*
 * Base for protobuf message classes. memberSets maps each field number to how many times its
 * setter ran, and MemberSets returns that same dictionary, not a copy.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.IO;

namespace Proto.GameModel
{
    public abstract class ProtoObject : IProtoObject
    {
        protected Dictionary<int, int> memberSets = new Dictionary<int, int>();

        public Dictionary<int, int> MemberSets { get { return memberSets; } }

        public abstract void WriteTo(Stream stream);

        public abstract void ReadFrom(Stream stream);

        public abstract void ReadFrom(byte[] bytes, int index, int count);

    }
}
