/*
 * Defines message classes that read and write a protobuf wire format by hand through
 * protobuf-net's ProtoReader and ProtoWriter. Each property setter records its field number in the
 * inherited memberSets dictionary, counting how many times that field has been assigned. Decoding
 * starts from a byte slice or a stream and runs a loop that switches on field numbers, assigns
 * each value through its setter and skips unknown numbers; a nested message is decoded into a new
 * object inside a sub-item. Encoding walks the fields in number order and emits only those whose
 * number is in memberSets. A field therefore counts as present once code or a decode has assigned
 * it. ToString renders the non-null fields as a brace-enclosed, comma-separated list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;
using System.IO;

namespace Proto.GameModel {
/// <summary>
/// Holds up to four nested activity messages under field numbers 1 to 4. Each field number appears
/// three times, as the memberSets key in the setter, as the case label in ReadFrom and as the
/// header in WriteTo, and all three must change together or the field will no longer round-trip.
/// </summary>
public class ActivityGroupData : ProtoObject {
    private SinglePayActivityData _singlepay;
    public SinglePayActivityData SinglePay {
        get { return _singlepay; }
        // Each assignment adds a memberSets entry for key 1 or increments it, so setting SinglePay
        // twice leaves a count of 2. WriteTo only tests whether the key exists, so the count
        // itself does not change the output. Assigning null still marks the field present, but
        // WriteTo then skips it.
        set { _singlepay = value;
            if(!memberSets.ContainsKey(1))
                memberSets[1] = 1;
            else
                memberSets[1] ++;
        }
    }
    private SecretShopActivityData _secretshop;
    public SecretShopActivityData SecretShop {
        get { return _secretshop; }
        set { _secretshop = value;
            if(!memberSets.ContainsKey(2))
                memberSets[2] = 1;
            else
                memberSets[2] ++;
        }
    }
    private TotalConsumeActivityData _totalconsume;
    public TotalConsumeActivityData TotalConsume {
        get { return _totalconsume; }
        set { _totalconsume = value;
            if(!memberSets.ContainsKey(3))
                memberSets[3] = 1;
            else
                memberSets[3] ++;
        }
    }
    private OnlineRandomAwardsActivityData _onlinerandomawardsactivitydata;
    public OnlineRandomAwardsActivityData OnlineRandomAwardsActivityData {
        get { return _onlinerandomawardsactivitydata; }
        set { _onlinerandomawardsactivitydata = value;
            if(!memberSets.ContainsKey(4))
                memberSets[4] = 1;
            else
                memberSets[4] ++;
        }
    }
    /// <summary>
    /// Wraps only the requested slice in a MemoryStream; for example, index 4 and count 10 decode
    /// bytes 4 through 13 of the array. The using block disposes the stream once decoding returns.
    /// </summary>
    public override void ReadFrom(byte[] bytes, int index, int count) {
        using(MemoryStream stream = new MemoryStream(bytes, index, count)) {
            ReadFrom(stream);
        }
    }
    public override void ReadFrom(System.IO.Stream stream) {
        // No type model or context is passed, because every field below is decoded by explicit
        // calls rather than by reflection.
        ProtoReader reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
    public void ReadFrom(ProtoReader reader) {
        // ClearArray has an empty body in this class, so any field that does not appear in the
        // input keeps the value it held before this read.
        ClearArray();
        int num;
        // ReadFieldHeader returns 0 at the end of the input, or at the end of the sub-item
        // currently open. That lets the same loop serve both a top-level read and a nested read,
        // and a nested read stops at its own boundary.
        while ((num = reader.ReadFieldHeader()) != 0) {
            switch(num) {
                case 1:
                {
                    // A new instance is built for each occurrence, so if field 1 appears twice the
                    // second value replaces the first rather than merging into it.
                    SinglePayActivityData value = new SinglePayActivityData();
                    // StartSubItem and EndSubItem bracket the child's read so its loop sees only
                    // the child's fields. The token from StartSubItem must be handed back to
                    // EndSubItem on the same reader.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    value.ReadFrom(reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Assigning through the property, not the backing field, marks field 1
                    // present, so decoding and then calling WriteTo emits it again.
                    SinglePay = value;
                    break;
                }
                case 2:
                {
                    SecretShopActivityData value = new SecretShopActivityData();
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    value.ReadFrom(reader);
                    ProtoReader.EndSubItem(token, reader);
                    SecretShop = value;
                    break;
                }
                case 3:
                {
                    TotalConsumeActivityData value = new TotalConsumeActivityData();
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    value.ReadFrom(reader);
                    ProtoReader.EndSubItem(token, reader);
                    TotalConsume = value;
                    break;
                }
                case 4:
                {
                    OnlineRandomAwardsActivityData value = new OnlineRandomAwardsActivityData();
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    value.ReadFrom(reader);
                    ProtoReader.EndSubItem(token, reader);
                    OnlineRandomAwardsActivityData = value;
                    break;
                }
                default:
                {
                    // Fields with unrecognised numbers are read past and discarded, so they are
                    // absent from any later WriteTo.
                    reader.SkipField();
                    break;
                }
            }
        }
    }
    public override void WriteTo(System.IO.Stream stream) {
        // As on the read side, no model or context is given, since WriteTo(ProtoWriter) emits
        // every field itself.
        ProtoWriter writer = new ProtoWriter(stream, null, null);
        WriteTo(writer);
        // Close finishes the writer so that buffered bytes reach the stream; without it the output
        // can be incomplete.
        writer.Close();
    }
    public void WriteTo(ProtoWriter writer) {
        // Two checks guard each nested field: the number must have been assigned, and the value
        // must not be null.
        if(memberSets.ContainsKey(1)) {
            if(SinglePay != null) {
                // Nested messages use the StartGroup wire type, so the child's fields are framed
                // by start-group and end-group markers instead of a length prefix. StartSubItem
                // and EndSubItem write the matching markers around the child's WriteTo.
                ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
                SubItemToken token = ProtoWriter.StartSubItem(SinglePay, writer);
                SinglePay.WriteTo(writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        if(memberSets.ContainsKey(2)) {
            if(SecretShop != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                SubItemToken token = ProtoWriter.StartSubItem(SecretShop, writer);
                SecretShop.WriteTo(writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        if(memberSets.ContainsKey(3)) {
            if(TotalConsume != null) {
                ProtoWriter.WriteFieldHeader(3, WireType.StartGroup, writer);
                SubItemToken token = ProtoWriter.StartSubItem(TotalConsume, writer);
                TotalConsume.WriteTo(writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        if(memberSets.ContainsKey(4)) {
            if(OnlineRandomAwardsActivityData != null) {
                ProtoWriter.WriteFieldHeader(4, WireType.StartGroup, writer);
                SubItemToken token = ProtoWriter.StartSubItem(OnlineRandomAwardsActivityData, writer);
                OnlineRandomAwardsActivityData.WriteTo(writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        // Only non-null members are printed, and each is followed by a comma.
        if(SinglePay != null) {
            builder.Append("SinglePay:" + SinglePay.ToString());
            builder.Append(",");
        }
        if(SecretShop != null) {
            builder.Append("SecretShop:" + SecretShop.ToString());
            builder.Append(",");
        }
        if(TotalConsume != null) {
            builder.Append("TotalConsume:" + TotalConsume.ToString());
            builder.Append(",");
        }
        if(OnlineRandomAwardsActivityData != null) {
            builder.Append("OnlineRandomAwardsActivityData:" + OnlineRandomAwardsActivityData.ToString());
            builder.Append(",");
        }
        // Drops the final trailing comma; for example, "{SinglePay:{...}," becomes
        // "{SinglePay:{...}". When nothing was appended the last character is '{', nothing is
        // removed, and the result is "{}".
        if(builder[builder.Length - 1] == ',')
            builder.Remove(builder.Length - 1, 1);
        builder.Append("}");
        return builder.ToString();
    }
    private void ClearArray() {
    }
}
/// <summary>
/// Holds two 64-bit numbers under field numbers 1 and 2. Both are written as varints whenever they
/// have been assigned.
/// </summary>
public class ActivityTime : ProtoObject {
    private long _starttime;
    public long StartTime {
        get { return _starttime; }
        set { _starttime = value;
            if(!memberSets.ContainsKey(1))
                memberSets[1] = 1;
            else
                memberSets[1] ++;
        }
    }
    private long _endtime;
    public long EndTime {
        get { return _endtime; }
        set { _endtime = value;
            if(!memberSets.ContainsKey(2))
                memberSets[2] = 1;
            else
                memberSets[2] ++;
        }
    }
    public override void ReadFrom(byte[] bytes, int index, int count) {
        using(MemoryStream stream = new MemoryStream(bytes, index, count)) {
            ReadFrom(stream);
        }
    }
    public override void ReadFrom(System.IO.Stream stream) {
        ProtoReader reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
    /// <summary>
    /// No sub-item is opened here, so when this object is nested, the caller's StartSubItem sets
    /// the boundary at which ReadFieldHeader returns 0.
    /// </summary>
    public void ReadFrom(ProtoReader reader) {
        ClearArray();
        int num;
        while ((num = reader.ReadFieldHeader()) != 0) {
            switch(num) {
                case 1:
                    // ReadInt64 decodes the varint that WriteTo produces with WireType.Variant.
                    StartTime = reader.ReadInt64();
                    break;
                case 2:
                    EndTime = reader.ReadInt64();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
    }
    public override void WriteTo(System.IO.Stream stream) {
        ProtoWriter writer = new ProtoWriter(stream, null, null);
        WriteTo(writer);
        writer.Close();
    }
    public void WriteTo(ProtoWriter writer) {
        // A value type cannot be null, so presence is the only test here. A field explicitly set
        // to 0 is written, while a field never assigned is omitted even though it also reads back
        // as 0.
        if(memberSets.ContainsKey(1)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt64(StartTime, writer);
        }
        if(memberSets.ContainsKey(2)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt64(EndTime, writer);
        }
    }
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        // Both numbers are printed whether or not they were set, so a fresh object gives
        // "{StartTime:0,EndTime:0}".
        builder.Append("StartTime:" + StartTime.ToString());
        builder.Append(",");
        builder.Append("EndTime:" + EndTime.ToString());
        builder.Append(",");
        // A comma always follows EndTime here, so this trim always removes one character.
        if(builder[builder.Length - 1] == ',')
            builder.Remove(builder.Length - 1, 1);
        builder.Append("}");
        return builder.ToString();
    }
    private void ClearArray() {
    }
}
/// <summary>
/// Same shape as ActivityTime, but its two fields hold strings and are encoded with the String wire
/// type.
/// </summary>
public class ActivityTimeRegion : ProtoObject {
    private string _starttime;
    public string StartTime {
        get { return _starttime; }
        set { _starttime = value;
            if(!memberSets.ContainsKey(1))
                memberSets[1] = 1;
            else
                memberSets[1] ++;
        }
    }
    private string _endtime;
    public string EndTime {
        get { return _endtime; }
        set { _endtime = value;
            if(!memberSets.ContainsKey(2))
                memberSets[2] = 1;
            else
                memberSets[2] ++;
        }
    }
    public override void ReadFrom(byte[] bytes, int index, int count) {
        using(MemoryStream stream = new MemoryStream(bytes, index, count)) {
            ReadFrom(stream);
        }
    }
    public override void ReadFrom(System.IO.Stream stream) {
        ProtoReader reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
    public void ReadFrom(ProtoReader reader) {
        ClearArray();
        int num;
        while ((num = reader.ReadFieldHeader()) != 0) {
            switch(num) {
                case 1:
                    // ReadString decodes the length-prefixed bytes written under WireType.String.
                    StartTime = reader.ReadString();
                    break;
                case 2:
                    EndTime = reader.ReadString();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
    }
    public override void WriteTo(System.IO.Stream stream) {
        ProtoWriter writer = new ProtoWriter(stream, null, null);
        WriteTo(writer);
        writer.Close();
    }
    public void WriteTo(ProtoWriter writer) {
        if(memberSets.ContainsKey(1)) {
            // A property explicitly set to null is marked present but is skipped here, so it reads
            // back as null only if the target object was already null.
            if(StartTime != null) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(StartTime, writer);
            }
        }
        if(memberSets.ContainsKey(2)) {
            if(EndTime != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoWriter.WriteString(EndTime, writer);
            }
        }
    }
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        // Unlike ActivityTime, fields are printed only when non-null, so an object with only
        // EndTime set gives "{EndTime:...}".
        if(StartTime != null) {
            builder.Append("StartTime:" + StartTime.ToString());
            builder.Append(",");
        }
        if(EndTime != null) {
            builder.Append("EndTime:" + EndTime.ToString());
            builder.Append(",");
        }
        if(builder[builder.Length - 1] == ',')
            builder.Remove(builder.Length - 1, 1);
        builder.Append("}");
        return builder.ToString();
    }
    private void ClearArray() {
    }
}
/// <summary>
/// Carries a 64-bit Id (field 1), two strings (fields 2 and 3) and a 32-bit Port (field 4). Number
/// fields are written whenever assigned, and string fields only when assigned and non-null.
/// </summary>
public class SceneServiceAccountData : ProtoObject {
    private long _id;
    public long Id {
        get { return _id; }
        set { _id = value;
            if(!memberSets.ContainsKey(1))
                memberSets[1] = 1;
            else
                memberSets[1] ++;
        }
    }
    private string _password;
    public string Password {
        get { return _password; }
        set { _password = value;
            if(!memberSets.ContainsKey(2))
                memberSets[2] = 1;
            else
                memberSets[2] ++;
        }
    }
    private string _ip;
    public string Ip {
        get { return _ip; }
        set { _ip = value;
            if(!memberSets.ContainsKey(3))
                memberSets[3] = 1;
            else
                memberSets[3] ++;
        }
    }
    private int _port;
    public int Port {
        get { return _port; }
        set { _port = value;
            if(!memberSets.ContainsKey(4))
                memberSets[4] = 1;
            else
                memberSets[4] ++;
        }
    }
    public override void ReadFrom(byte[] bytes, int index, int count) {
        using(MemoryStream stream = new MemoryStream(bytes, index, count)) {
            ReadFrom(stream);
        }
    }
    public override void ReadFrom(System.IO.Stream stream) {
        ProtoReader reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
    public void ReadFrom(ProtoReader reader) {
        ClearArray();
        int num;
        while ((num = reader.ReadFieldHeader()) != 0) {
            switch(num) {
                case 1:
                    // Each case uses the read call that matches the type WriteTo used for the same
                    // field: Int64 for 1, strings for 2 and 3, Int32 for 4.
                    Id = reader.ReadInt64();
                    break;
                case 2:
                    Password = reader.ReadString();
                    break;
                case 3:
                    Ip = reader.ReadString();
                    break;
                case 4:
                    // Port is read as a 32-bit varint, paired with WriteInt32 in WriteTo.
                    Port = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
    }
    public override void WriteTo(System.IO.Stream stream) {
        ProtoWriter writer = new ProtoWriter(stream, null, null);
        WriteTo(writer);
        writer.Close();
    }
    public void WriteTo(ProtoWriter writer) {
        if(memberSets.ContainsKey(1)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt64(Id, writer);
        }
        if(memberSets.ContainsKey(2)) {
            if(Password != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoWriter.WriteString(Password, writer);
            }
        }
        if(memberSets.ContainsKey(3)) {
            if(Ip != null) {
                ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                ProtoWriter.WriteString(Ip, writer);
            }
        }
        if(memberSets.ContainsKey(4)) {
            // Port is encoded as a varint under the Variant wire type, matching ReadInt32 above.
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt32(Port, writer);
        }
    }
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        // Id and Port are always printed, and the strings only when non-null; with Id 7, Port 80
        // and both strings null, the result is "{Id:7,Port:80}".
        builder.Append("Id:" + Id.ToString());
        builder.Append(",");
        if(Password != null) {
            builder.Append("Password:" + Password.ToString());
            builder.Append(",");
        }
        if(Ip != null) {
            builder.Append("Ip:" + Ip.ToString());
            builder.Append(",");
        }
        builder.Append("Port:" + Port.ToString());
        builder.Append(",");
        if(builder[builder.Length - 1] == ',')
            builder.Remove(builder.Length - 1, 1);
        builder.Append("}");
        return builder.ToString();
    }
    private void ClearArray() {
    }
}
/// <summary>
/// Carries two strings (fields 1 and 3) around a 64-bit TimeStamp (field 2), following the same
/// presence rules as the other classes.
/// </summary>
public class DataServiceAccountData : ProtoObject {
    private string _password;
    public string Password {
        get { return _password; }
        set { _password = value;
            if(!memberSets.ContainsKey(1))
                memberSets[1] = 1;
            else
                memberSets[1] ++;
        }
    }
    private long _timestamp;
    public long TimeStamp {
        get { return _timestamp; }
        set { _timestamp = value;
            if(!memberSets.ContainsKey(2))
                memberSets[2] = 1;
            else
                memberSets[2] ++;
        }
    }
    private string _token;
    public string Token {
        get { return _token; }
        set { _token = value;
            if(!memberSets.ContainsKey(3))
                memberSets[3] = 1;
            else
                memberSets[3] ++;
        }
    }
    public override void ReadFrom(byte[] bytes, int index, int count) {
        using(MemoryStream stream = new MemoryStream(bytes, index, count)) {
            ReadFrom(stream);
        }
    }
    public override void ReadFrom(System.IO.Stream stream) {
        ProtoReader reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
    public void ReadFrom(ProtoReader reader) {
        ClearArray();
        int num;
        while ((num = reader.ReadFieldHeader()) != 0) {
            switch(num) {
                case 1:
                    Password = reader.ReadString();
                    break;
                case 2:
                    // TimeStamp is a 64-bit varint and pairs with WriteInt64 in WriteTo.
                    TimeStamp = reader.ReadInt64();
                    break;
                case 3:
                    Token = reader.ReadString();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
    }
    public override void WriteTo(System.IO.Stream stream) {
        ProtoWriter writer = new ProtoWriter(stream, null, null);
        WriteTo(writer);
        writer.Close();
    }
    public void WriteTo(ProtoWriter writer) {
        if(memberSets.ContainsKey(1)) {
            if(Password != null) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(Password, writer);
            }
        }
        if(memberSets.ContainsKey(2)) {
            // TimeStamp has no null check because it is a value type, so it is written whenever
            // assigned, including when set to 0.
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt64(TimeStamp, writer);
        }
        if(memberSets.ContainsKey(3)) {
            if(Token != null) {
                ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                ProtoWriter.WriteString(Token, writer);
            }
        }
    }
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        if(Password != null) {
            builder.Append("Password:" + Password.ToString());
            builder.Append(",");
        }
        // TimeStamp sits between the two optional strings and is always printed, so the output is
        // never just "{}".
        builder.Append("TimeStamp:" + TimeStamp.ToString());
        builder.Append(",");
        if(Token != null) {
            builder.Append("Token:" + Token.ToString());
            builder.Append(",");
        }
        if(builder[builder.Length - 1] == ',')
            builder.Remove(builder.Length - 1, 1);
        builder.Append("}");
        return builder.ToString();
    }
    private void ClearArray() {
    }
}
/// <summary>
/// Holds four nested messages. Fields 3 and 4 share the type ActionStatusData and are told apart
/// only by field number, so swapping their numbers would swap the enter and leave data on the wire.
/// </summary>
public class SceneServiceCharacterData : ProtoObject {
    private SceneActorData _actordata;
    public SceneActorData ActorData {
        get { return _actordata; }
        set { _actordata = value;
            if(!memberSets.ContainsKey(1))
                memberSets[1] = 1;
            else
                memberSets[1] ++;
        }
    }
    private CharacterSettingData _settingdata;
    public CharacterSettingData SettingData {
        get { return _settingdata; }
        set { _settingdata = value;
            if(!memberSets.ContainsKey(2))
                memberSets[2] = 1;
            else
                memberSets[2] ++;
        }
    }
    private ActionStatusData _enterstatusdata;
    public ActionStatusData EnterStatusData {
        get { return _enterstatusdata; }
        set { _enterstatusdata = value;
            if(!memberSets.ContainsKey(3))
                memberSets[3] = 1;
            else
                memberSets[3] ++;
        }
    }
    private ActionStatusData _leavestatusdata;
    public ActionStatusData LeaveStatusData {
        get { return _leavestatusdata; }
        set { _leavestatusdata = value;
            if(!memberSets.ContainsKey(4))
                memberSets[4] = 1;
            else
                memberSets[4] ++;
        }
    }
    public override void ReadFrom(byte[] bytes, int index, int count) {
        using(MemoryStream stream = new MemoryStream(bytes, index, count)) {
            ReadFrom(stream);
        }
    }
    public override void ReadFrom(System.IO.Stream stream) {
        ProtoReader reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
    public void ReadFrom(ProtoReader reader) {
        ClearArray();
        int num;
        while ((num = reader.ReadFieldHeader()) != 0) {
            switch(num) {
                case 1:
                {
                    // Each case builds a new child and reads it inside its own sub-item, the same
                    // pattern as ActivityGroupData, so a repeated field number replaces the
                    // earlier value.
                    SceneActorData value = new SceneActorData();
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    value.ReadFrom(reader);
                    ProtoReader.EndSubItem(token, reader);
                    ActorData = value;
                    break;
                }
                case 2:
                {
                    CharacterSettingData value = new CharacterSettingData();
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    value.ReadFrom(reader);
                    ProtoReader.EndSubItem(token, reader);
                    SettingData = value;
                    break;
                }
                case 3:
                {
                    // Cases 3 and 4 differ only in which property receives the decoded
                    // ActionStatusData.
                    ActionStatusData value = new ActionStatusData();
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    value.ReadFrom(reader);
                    ProtoReader.EndSubItem(token, reader);
                    EnterStatusData = value;
                    break;
                }
                case 4:
                {
                    ActionStatusData value = new ActionStatusData();
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    value.ReadFrom(reader);
                    ProtoReader.EndSubItem(token, reader);
                    LeaveStatusData = value;
                    break;
                }
                default:
                {
                    reader.SkipField();
                    break;
                }
            }
        }
    }
    public override void WriteTo(System.IO.Stream stream) {
        ProtoWriter writer = new ProtoWriter(stream, null, null);
        WriteTo(writer);
        writer.Close();
    }
    public void WriteTo(ProtoWriter writer) {
        if(memberSets.ContainsKey(1)) {
            if(ActorData != null) {
                // As in ActivityGroupData, each child is framed as a group, and its own WriteTo
                // runs between StartSubItem and EndSubItem.
                ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
                SubItemToken token = ProtoWriter.StartSubItem(ActorData, writer);
                ActorData.WriteTo(writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        if(memberSets.ContainsKey(2)) {
            if(SettingData != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                SubItemToken token = ProtoWriter.StartSubItem(SettingData, writer);
                SettingData.WriteTo(writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        if(memberSets.ContainsKey(3)) {
            if(EnterStatusData != null) {
                ProtoWriter.WriteFieldHeader(3, WireType.StartGroup, writer);
                SubItemToken token = ProtoWriter.StartSubItem(EnterStatusData, writer);
                EnterStatusData.WriteTo(writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Field 4 is written last, so the output keeps field numbers in ascending order whatever
        // order the properties were assigned in.
        if(memberSets.ContainsKey(4)) {
            if(LeaveStatusData != null) {
                ProtoWriter.WriteFieldHeader(4, WireType.StartGroup, writer);
                SubItemToken token = ProtoWriter.StartSubItem(LeaveStatusData, writer);
                LeaveStatusData.WriteTo(writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        // Each nested member prints through its own ToString, giving nested braces such as
        // "{ActorData:{...}}".
        if(ActorData != null) {
            builder.Append("ActorData:" + ActorData.ToString());
            builder.Append(",");
        }
        if(SettingData != null) {
            builder.Append("SettingData:" + SettingData.ToString());
            builder.Append(",");
        }
        if(EnterStatusData != null) {
            builder.Append("EnterStatusData:" + EnterStatusData.ToString());
            builder.Append(",");
        }
        if(LeaveStatusData != null) {
            builder.Append("LeaveStatusData:" + LeaveStatusData.ToString());
            builder.Append(",");
        }
        if(builder[builder.Length - 1] == ',')
            builder.Remove(builder.Length - 1, 1);
        builder.Append("}");
        return builder.ToString();
    }
    private void ClearArray() {
    }
}
/// <summary>
/// Holds a single 32-bit UserCount under field number 1.
/// </summary>
public class SceneServiceStatusData : ProtoObject {
    private int _usercount;
    public int UserCount {
        get { return _usercount; }
        set { _usercount = value;
            if(!memberSets.ContainsKey(1))
                memberSets[1] = 1;
            else
                memberSets[1] ++;
        }
    }
    public override void ReadFrom(byte[] bytes, int index, int count) {
        using(MemoryStream stream = new MemoryStream(bytes, index, count)) {
            ReadFrom(stream);
        }
    }
    public override void ReadFrom(System.IO.Stream stream) {
        ProtoReader reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
    public void ReadFrom(ProtoReader reader) {
        ClearArray();
        int num;
        while ((num = reader.ReadFieldHeader()) != 0) {
            switch(num) {
                case 1:
                    // A repeated field 1 in the input overwrites UserCount and increments its
                    // memberSets count.
                    UserCount = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
    }
    public override void WriteTo(System.IO.Stream stream) {
        ProtoWriter writer = new ProtoWriter(stream, null, null);
        WriteTo(writer);
        writer.Close();
    }
    public void WriteTo(ProtoWriter writer) {
        if(memberSets.ContainsKey(1)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // UserCount is written whenever it has been assigned, including when it is 0, and
            // omitted when it never was.
            ProtoWriter.WriteInt32(UserCount, writer);
        }
    }
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        // UserCount is always printed, so a fresh object renders as "{UserCount:0}".
        builder.Append("UserCount:" + UserCount.ToString());
        builder.Append(",");
        if(builder[builder.Length - 1] == ',')
            builder.Remove(builder.Length - 1, 1);
        builder.Append("}");
        return builder.ToString();
    }
    private void ClearArray() {
    }
}
}
