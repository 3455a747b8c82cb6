/*
 * Defines two activity messages and the nested records they carry, each mapped by hand onto
 * protobuf wire format with protobuf-net's ProtoReader and ProtoWriter. A TotalConsumeActivityData
 * holds one TotalConsumeRecordsData, whose GradStatusData entries each hold a grade, a status and
 * a list of AwardSpecData. A SecretShopActivityData holds a SecretShopRecordData listing
 * SecretShopPropData entries, plus a time, an ActivityTime and a list of ActivityTimeRegion.
 * Nested messages are read and written as length-delimited sub-items, with each type's
 * reader-based ReadFrom and writer-based WriteTo calling into its children between StartSubItem
 * and EndSubItem. Scalar and single-message fields are written only once their setter has recorded
 * the field number in memberSets, while list fields are written whenever they are non-empty.
 */
using System;
using System.IO;
using System.Text;

namespace Proto.GameModel
{
    /// <summary>
    /// Top-level message pairing a consumption record (field 1) with its activity window (field 2).
    /// Both fields are message-typed, so they travel as nested length-delimited sub-items.
    /// </summary>
    public class TotalConsumeActivityData : ProtoObject
    {
        private TotalConsumeRecordsData _record;
        private ActivityTime _activitytime;
        public TotalConsumeRecordsData Record
        {
            get{ return _record;}
            // Assigning null still marks field 1, but WriteTo then skips the field because it
            // checks for null as well as for the mark.
            set{ _record = value;
                 if (!memberSets.ContainsKey(1)) {
                    memberSets[1] = 1;
                } else {
                    memberSets[1]++;
                }
            }
        }
        public ActivityTime ActivityTime
        {
            get{ return _activitytime;}
            set{ _activitytime = value;
                 if (!memberSets.ContainsKey(2)) {
                    memberSets[2] = 1;
                } else {
                    memberSets[2]++;
                }
            }
        }
        /// <summary>
        /// Reads only the count bytes starting at index, and the MemoryStream is disposed when the
        /// call returns.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom((Stream)ms);
            }
        }
        public override void ReadFrom(Stream stream)
        {
            // No type model or context is supplied, because all decoding is done by hand in the
            // reader-based overload below.
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // ClearArray runs first so that a reused instance does not append to lists left over
            // from an earlier read. This type has no lists, so the call does nothing here, and
            // message fields absent from the input keep their previous values.
            ClearArray();
            int num;
            while((num=reader.ReadFieldHeader()) != 0) {
                switch(num) {
                case 1:
                    // A fresh object is built for each occurrence, so if field 1 appears twice the
                    // later message replaces the earlier one instead of merging into it.
                    TotalConsumeRecordsData val_Record = new TotalConsumeRecordsData();
                    // StartSubItem limits the reader to the length-prefixed body of this field, so
                    // the child's header loop stops at the body's end. EndSubItem must be called
                    // with the same token to restore the outer limit before the next header is
                    // read.
                    ProtoBuf.SubItemToken token_Record = ProtoBuf.ProtoReader.StartSubItem(reader); 
                    val_Record.ReadFrom(reader);
                    ProtoBuf.ProtoReader.EndSubItem(token_Record, reader);
                    // Assigning through the property marks field 1, so WriteTo writes the decoded
                    // record back out.
                    Record = val_Record;
                    break;
                case 2:
                    // The object is fully decoded before it is assigned, so the property is
                    // replaced and marked only after the whole sub-item has been read without
                    // throwing.
                    ActivityTime _val_ActivityTime = new ActivityTime();
                    ProtoBuf.SubItemToken _token_ActivityTime = ProtoBuf.ProtoReader.StartSubItem(reader); 
                    _val_ActivityTime.ReadFrom(reader);
                    ProtoBuf.ProtoReader.EndSubItem(_token_ActivityTime, reader);
                    this.ActivityTime = _val_ActivityTime;
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }
        public override void WriteTo(Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes what the writer has buffered into the stream; without it the output
            // may be incomplete.
            writer.Close();
        }
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if (memberSets.ContainsKey(1)){
                // The mark alone is not enough: a Record explicitly set to null is left out, and
                // this check keeps WriteTo from being called on a null reference.
                if (Record != null) {
                    // WireType.String is protobuf's length-delimited wire type, used for nested
                    // messages. The length prefix is produced by StartSubItem and EndSubItem
                    // around the child's own WriteTo.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token_Record = ProtoBuf.ProtoWriter.StartSubItem(Record, writer);
                    Record.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token_Record, writer); 
                }
            }
            if (memberSets.ContainsKey(2)){
                // this. makes the reference unambiguously the property, whose name is the same as
                // its type's. The null check mirrors the Record branch.
                if (this.ActivityTime != null) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken _token_ActivityTime = ProtoBuf.ProtoWriter.StartSubItem(this.ActivityTime, writer);
                    this.ActivityTime.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(_token_ActivityTime, writer); 
                }
            }
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{"); 
            // Null message fields are left out of the text, unlike integer fields elsewhere in
            // this file, which print even when 0.
            if (Record != null){
                sb.Append("Record:" + Record.ToString());
                sb.Append(",");
            }
            if (this.ActivityTime != null){
                sb.Append("ActivityTime:" + this.ActivityTime.ToString());
                sb.Append(",");
            }
            // Each present part ends with a comma, so only the last comma is removed. With no
            // parts the last character is the opening brace, and the result is {}.
            if (sb[sb.Length-1] == ','){
                sb.Remove(sb.Length-1, 1);
            }
            sb.Append("}");
            return sb.ToString(); 
        }
        private void ClearArray(){
        }
    }
    /// <summary>
    /// Wrapper message whose only content is a repeated GradStatusData under field 1. The list is
    /// not tracked in memberSets, so whether it appears on the wire depends only on it being
    /// non-empty.
    /// </summary>
    public class TotalConsumeRecordsData : ProtoObject
    {
        private System.Collections.Generic.List<GradStatusData> _status;
        public System.Collections.Generic.List<GradStatusData> Status
        {
            // The list is created on first access so that callers can Add without a null check.
            // The setter is private, so only code inside the class can replace the list instance.
            get{
                if (_status == null) {
                    _status = new System.Collections.Generic.List<GradStatusData>();
                }
                return _status;
            }
            private set{ _status = value;}
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom((Stream)ms);
            }
        }
        public override void ReadFrom(Stream stream)
        {
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // Empties the existing list before decoding, so reading the same object twice yields
            // only the second input's elements rather than both sets.
            ClearArray();
            int num;
            while((num=reader.ReadFieldHeader()) != 0) {
                switch(num) {
                case 1:
                    GradStatusData _val_Status = new GradStatusData();
                    ProtoBuf.SubItemToken _token_Status = ProtoBuf.ProtoReader.StartSubItem(reader); 
                    _val_Status.ReadFrom(reader);
                    ProtoBuf.ProtoReader.EndSubItem(_token_Status, reader);
                    // Each field-1 occurrence adds one element, so repeated entries accumulate in
                    // wire order; for example, three field-1 sub-items give Status.Count == 3.
                    Status.Add(_val_Status);
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }
        public override void WriteTo(Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            // The backing field is tested instead of the property so that writing an object that
            // never had a list does not allocate one.
            if (_status != null && _status.Count > 0) {
                for (int i = 0; i < Status.Count; i++){
                    GradStatusData element = Status[i];
                    // Every element gets its own field-1 header and length prefix, which is the
                    // unpacked encoding for a repeated message field.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token_Status = ProtoBuf.ProtoWriter.StartSubItem(Status, writer);
                    element.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token_Status, writer); 
                }
            }
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{"); 
            if (_status != null && _status.Count > 0) {
                sb.Append("Status:[");
                for (int i = 0; i < Status.Count; i++){
                    // Elements are appended with no separator, so two records print as
                    // Status:[{...}{...}].
                    sb.Append(Status[i].ToString());
                }
                sb.Append("],");
            }
            if (sb[sb.Length-1] == ','){
                sb.Remove(sb.Length-1, 1);
            }
            sb.Append("}");
            return sb.ToString(); 
        }
        private void ClearArray(){
            // Only the list is reset. It is cleared in place, so a caller still holding the list
            // from the Status getter sees it emptied.
            if (_status != null){
                _status.Clear();
            }
        }
    }
    /// <summary>
    /// One grade entry: integer fields 1 and 2 plus a repeated AwardSpecData under field 3. The
    /// integers are tracked in memberSets, and the list is written when non-empty.
    /// </summary>
    public class GradStatusData : ProtoObject
    {
        private int _grade;
        private int _status;
        private System.Collections.Generic.List<AwardSpecData> _awards;
        public int Grade
        {
            get{ return _grade;}
            set{ _grade = value;
                 if (!memberSets.ContainsKey(1)) {
                    memberSets[1] = 1;
                } else {
                    memberSets[1]++;
                }
            }
        }
        public int Status
        {
            get{ return _status;}
            set{ _status = value;
                 if (!memberSets.ContainsKey(2)) {
                    memberSets[2] = 1;
                } else {
                    memberSets[2]++;
                }
            }
        }
        public System.Collections.Generic.List<AwardSpecData> Awards
        {
            get{
                if (_awards == null) {
                    _awards = new System.Collections.Generic.List<AwardSpecData>();
                }
                return _awards;
            }
            private set{ _awards = value;}
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom((Stream)ms);
            }
        }
        public override void ReadFrom(Stream stream)
        {
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            ClearArray();
            int num;
            while((num=reader.ReadFieldHeader()) != 0) {
                switch(num) {
                case 1:
                    // Read through the setter, so a Grade decoded as 0 is still marked and WriteTo
                    // writes it back.
                    Grade = reader.ReadInt32();
                    break;
                case 2:
                    Status = reader.ReadInt32();
                    break;
                case 3:
                    AwardSpecData _val_Awards = new AwardSpecData();
                    ProtoBuf.SubItemToken _token_Awards = ProtoBuf.ProtoReader.StartSubItem(reader); 
                    _val_Awards.ReadFrom(reader);
                    ProtoBuf.ProtoReader.EndSubItem(_token_Awards, reader);
                    // Awards accumulate, one per field-3 occurrence, after ClearArray emptied any
                    // earlier contents at the start of this call.
                    Awards.Add(_val_Awards);
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }
        public override void WriteTo(Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if (memberSets.ContainsKey(1)){
                // Variant is protobuf's varint wire type. WriteInt32 pairs with the ReadInt32 used
                // for the same field when reading.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Grade, writer);
            }
            if (memberSets.ContainsKey(2)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Status, writer);
            }
            // Awards are written after the integer fields, so on the wire fields 1 and 2 come
            // before all field-3 entries, whatever order they were read in.
            if (_awards != null && _awards.Count > 0) {
                for (int i = 0; i < Awards.Count; i++){
                    AwardSpecData element = Awards[i];
                    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token_Awards = ProtoBuf.ProtoWriter.StartSubItem(Awards, writer);
                    element.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token_Awards, writer); 
                }
            }
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{"); 
            // Grade and Status print even when never set, showing 0, while Awards is omitted when
            // empty; for example, a fresh object gives {Grade:0,Status:0}.
            sb.Append("Grade:"+Grade.ToString());
            sb.Append(",");
            sb.Append("Status:"+Status.ToString());
            sb.Append(",");
            if (_awards != null && _awards.Count > 0) {
                sb.Append("Awards:[");
                for (int i = 0; i < Awards.Count; i++){
                    sb.Append(Awards[i].ToString());
                }
                // The closing bracket carries the trailing comma, which the check below strips
                // when Awards is the last part printed.
                sb.Append("],");
            }
            if (sb[sb.Length-1] == ','){
                sb.Remove(sb.Length-1, 1);
            }
            sb.Append("}");
            return sb.ToString(); 
        }
        private void ClearArray(){
            // The list is cleared in place rather than replaced, so references taken earlier from
            // Awards see the new contents after a read.
            if (_awards != null){
                _awards.Clear();
            }
        }
    }
    /// <summary>
    /// Shop activity message made of a record of props (field 1), a 64-bit time (field 2), an
    /// activity window (field 3) and a repeated list of time regions (field 4).
    /// </summary>
    public class SecretShopActivityData : ProtoObject
    {
        private SecretShopRecordData _record;
        private long _nexttime;
        private ActivityTime _activitytime;
        private System.Collections.Generic.List<ActivityTimeRegion> _timeregion;
        public SecretShopRecordData Record
        {
            get{ return _record;}
            set{ _record = value;
                 if (!memberSets.ContainsKey(1)) {
                    memberSets[1] = 1;
                } else {
                    memberSets[1]++;
                }
            }
        }
        public long NextTime
        {
            get{ return _nexttime;}
            set{ _nexttime = value;
                 if (!memberSets.ContainsKey(2)) {
                    memberSets[2] = 1;
                } else {
                    memberSets[2]++;
                }
            }
        }
        public ActivityTime ActivityTime
        {
            get{ return _activitytime;}
            set{ _activitytime = value;
                 if (!memberSets.ContainsKey(3)) {
                    memberSets[3] = 1;
                } else {
                    memberSets[3]++;
                }
            }
        }
        public System.Collections.Generic.List<ActivityTimeRegion> TimeRegion
        {
            get{
                if (_timeregion == null) {
                    _timeregion = new System.Collections.Generic.List<ActivityTimeRegion>();
                }
                return _timeregion;
            }
            private set{ _timeregion = value;}
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom((Stream)ms);
            }
        }
        public override void ReadFrom(Stream stream)
        {
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // Clears only TimeRegion. Record and ActivityTime are replaced when their fields
            // appear and are otherwise left as they were.
            ClearArray();
            int num;
            while((num=reader.ReadFieldHeader()) != 0) {
                switch(num) {
                case 1:
                    SecretShopRecordData val_Record = new SecretShopRecordData();
                    ProtoBuf.SubItemToken token_Record = ProtoBuf.ProtoReader.StartSubItem(reader); 
                    val_Record.ReadFrom(reader);
                    ProtoBuf.ProtoReader.EndSubItem(token_Record, reader);
                    Record = val_Record;
                    break;
                case 2:
                    // Field 2 is a 64-bit varint that WriteTo writes with WriteInt64, so reading
                    // and writing stay paired as 64-bit.
                    NextTime = reader.ReadInt64();
                    break;
                case 3:
                    ActivityTime _val_ActivityTime = new ActivityTime();
                    ProtoBuf.SubItemToken _token_ActivityTime = ProtoBuf.ProtoReader.StartSubItem(reader); 
                    _val_ActivityTime.ReadFrom(reader);
                    ProtoBuf.ProtoReader.EndSubItem(_token_ActivityTime, reader);
                    this.ActivityTime = _val_ActivityTime;
                    break;
                case 4:
                    ActivityTimeRegion _val_TimeRegion = new ActivityTimeRegion();
                    ProtoBuf.SubItemToken _token_TimeRegion = ProtoBuf.ProtoReader.StartSubItem(reader); 
                    _val_TimeRegion.ReadFrom(reader);
                    ProtoBuf.ProtoReader.EndSubItem(_token_TimeRegion, reader);
                    // Each field-4 sub-item becomes one ActivityTimeRegion, appended to TimeRegion
                    // in wire order.
                    TimeRegion.Add(_val_TimeRegion);
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }
        public override void WriteTo(Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            // Fields are emitted in ascending field-number order, 1 through 4. ReadFrom's loop
            // accepts them in any order.
            if (memberSets.ContainsKey(1)){
                if (Record != null) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token_Record = ProtoBuf.ProtoWriter.StartSubItem(Record, writer);
                    Record.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token_Record, writer); 
                }
            }
            if (memberSets.ContainsKey(2)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(NextTime, writer);
            }
            if (memberSets.ContainsKey(3)){
                if (this.ActivityTime != null) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken _token_ActivityTime = ProtoBuf.ProtoWriter.StartSubItem(this.ActivityTime, writer);
                    this.ActivityTime.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(_token_ActivityTime, writer); 
                }
            }
            if (_timeregion != null && _timeregion.Count > 0) {
                for (int i = 0; i < TimeRegion.Count; i++){
                    ActivityTimeRegion element = TimeRegion[i];
                    // TimeRegion entries are written unpacked, one field-4 header and length
                    // prefix per element, after the three single fields.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token_TimeRegion = ProtoBuf.ProtoWriter.StartSubItem(TimeRegion, writer);
                    element.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token_TimeRegion, writer); 
                }
            }
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{"); 
            if (Record != null){
                sb.Append("Record:" + Record.ToString());
                sb.Append(",");
            }
            // NextTime is always printed, even when 0 and never set, whereas the message and list
            // fields around it are omitted when null or empty.
            sb.Append("NextTime:"+NextTime.ToString());
            sb.Append(",");
            if (this.ActivityTime != null){
                sb.Append("ActivityTime:" + this.ActivityTime.ToString());
                sb.Append(",");
            }
            if (_timeregion != null && _timeregion.Count > 0) {
                sb.Append("TimeRegion:[");
                for (int i = 0; i < TimeRegion.Count; i++){
                    sb.Append(TimeRegion[i].ToString());
                }
                sb.Append("],");
            }
            // When every part except NextTime is absent, as in a fresh object, the output is
            // {NextTime:0}.
            if (sb[sb.Length-1] == ','){
                sb.Remove(sb.Length-1, 1);
            }
            sb.Append("}");
            return sb.ToString(); 
        }
        private void ClearArray(){
            if (_timeregion != null){
                _timeregion.Clear();
            }
        }
    }
    /// <summary>
    /// Wrapper message holding a repeated SecretShopPropData under field 1, encoded the same way as
    /// the list in TotalConsumeRecordsData.
    /// </summary>
    public class SecretShopRecordData : ProtoObject
    {
        private System.Collections.Generic.List<SecretShopPropData> _props;
        public System.Collections.Generic.List<SecretShopPropData> Props
        {
            get{
                if (_props == null) {
                    _props = new System.Collections.Generic.List<SecretShopPropData>();
                }
                return _props;
            }
            private set{ _props = value;}
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom((Stream)ms);
            }
        }
        public override void ReadFrom(Stream stream)
        {
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            ClearArray();
            int num;
            while((num=reader.ReadFieldHeader()) != 0) {
                switch(num) {
                case 1:
                    SecretShopPropData _val_Props = new SecretShopPropData();
                    ProtoBuf.SubItemToken _token_Props = ProtoBuf.ProtoReader.StartSubItem(reader); 
                    _val_Props.ReadFrom(reader);
                    ProtoBuf.ProtoReader.EndSubItem(_token_Props, reader);
                    Props.Add(_val_Props);
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }
        public override void WriteTo(Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            // Empty and never-created lists write nothing, so a record with no props serializes to
            // zero bytes and reads back with an empty Props list.
            if (_props != null && _props.Count > 0) {
                for (int i = 0; i < Props.Count; i++){
                    SecretShopPropData element = Props[i];
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token_Props = ProtoBuf.ProtoWriter.StartSubItem(Props, writer);
                    element.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token_Props, writer); 
                }
            }
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{"); 
            if (_props != null && _props.Count > 0) {
                sb.Append("Props:[");
                for (int i = 0; i < Props.Count; i++){
                    sb.Append(Props[i].ToString());
                }
                sb.Append("],");
            }
            if (sb[sb.Length-1] == ','){
                sb.Remove(sb.Length-1, 1);
            }
            sb.Append("}");
            return sb.ToString(); 
        }
        private void ClearArray(){
            if (_props != null){
                _props.Clear();
            }
        }
    }
    /// <summary>
    /// A shop item with five scalar fields: a 64-bit Type under field 1 and four 32-bit integers
    /// under fields 2 to 5, each written only after its setter has run.
    /// </summary>
    public class SecretShopPropData : ProtoObject
    {
        private long _type;
        private int _count;
        private int _price;
        private int _status;
        private int _index;
        public long Type
        {
            get{ return _type;}
            set{ _type = value;
                 if (!memberSets.ContainsKey(1)) {
                    memberSets[1] = 1;
                } else {
                    memberSets[1]++;
                }
            }
        }
        public int Count
        {
            get{ return _count;}
            // Count here is a property of this message, not a collection count; its setter marks
            // field 2.
            set{ _count = value;
                 if (!memberSets.ContainsKey(2)) {
                    memberSets[2] = 1;
                } else {
                    memberSets[2]++;
                }
            }
        }
        public int Price
        {
            get{ return _price;}
            set{ _price = value;
                 if (!memberSets.ContainsKey(3)) {
                    memberSets[3] = 1;
                } else {
                    memberSets[3]++;
                }
            }
        }
        public int Status
        {
            get{ return _status;}
            set{ _status = value;
                 if (!memberSets.ContainsKey(4)) {
                    memberSets[4] = 1;
                } else {
                    memberSets[4]++;
                }
            }
        }
        public int Index
        {
            get{ return _index;}
            set{ _index = value;
                 if (!memberSets.ContainsKey(5)) {
                    memberSets[5] = 1;
                } else {
                    memberSets[5]++;
                }
            }
        }
        /// <summary>
        /// This overload's index and count parameters are the slice bounds and are unrelated to the
        /// Index and Count properties.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom((Stream)ms);
            }
        }
        public override void ReadFrom(Stream stream)
        {
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            ClearArray();
            int num;
            while((num=reader.ReadFieldHeader()) != 0) {
                switch(num) {
                case 1:
                    // Type is the only 64-bit field in this message, and both its read and its
                    // write use the Int64 calls.
                    Type = reader.ReadInt64();
                    break;
                case 2:
                    Count = reader.ReadInt32();
                    break;
                case 3:
                    Price = reader.ReadInt32();
                    break;
                case 4:
                    Status = reader.ReadInt32();
                    break;
                case 5:
                    Index = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }
        public override void WriteTo(Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if (memberSets.ContainsKey(1)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Type, writer);
            }
            if (memberSets.ContainsKey(2)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Count, writer);
            }
            if (memberSets.ContainsKey(3)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Price, writer);
            }
            if (memberSets.ContainsKey(4)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Status, writer);
            }
            if (memberSets.ContainsKey(5)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Index, writer);
            }
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{"); 
            sb.Append("Type:"+Type.ToString());
            sb.Append(",");
            sb.Append("Count:"+Count.ToString());
            sb.Append(",");
            sb.Append("Price:"+Price.ToString());
            sb.Append(",");
            sb.Append("Status:"+Status.ToString());
            sb.Append(",");
            sb.Append("Index:"+Index.ToString());
            sb.Append(",");
            // The final Index entry always leaves a trailing comma, so this check always removes
            // it. For example, Type 7, Count 2, Price 50, Status 0 and Index 1 print
            // {Type:7,Count:2,Price:50,Status:0,Index:1}.
            if (sb[sb.Length-1] == ','){
                sb.Remove(sb.Length-1, 1);
            }
            sb.Append("}");
            return sb.ToString(); 
        }
        /// <summary>
        /// Empty because this message has no repeated fields; ReadFrom still calls it, as every
        /// other type here does.
        /// </summary>
        private void ClearArray(){
        }
    }
}
