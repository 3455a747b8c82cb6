/*
 * Defines six message classes that convert themselves to and from the protocol-buffer wire format
 * through protobuf-net's ProtoReader and ProtoWriter. Each property setter records its field
 * number in the inherited memberSets map. WriteTo then emits only the fields whose numbers were
 * recorded, so a field that was never assigned is left out of the output. ReadFrom decodes fields
 * through those same setters, so an object that was read and then written again carries the same
 * fields. Nested messages are delegated to the child type's own ReadFrom and WriteTo, bracketed by
 * sub-item tokens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using ProtoBuf;

namespace Proto.GameModel{

	/// <summary>
	/// Carries an identifier (field 1), a nested ActionStatusData (field 2) and a password string
	/// (field 3). The field numbers must match those used by whatever encodes or decodes the other
	/// side of the message.
	/// </summary>
	public class EnterSceneRequestData : ProtoObject{

		#region Define

		private long _id;
		public long Id { 
			get{
				return this._id;
			}
			// Assigning marks field 1 as present in memberSets, even when the value is 0, so
			// WriteTo will still emit it.
			set{
				this._id = value;
				// The first assignment creates the entry with count 1, and each later assignment
				// increments it. For example, setting Id twice leaves memberSets[1] at 2. WriteTo
				// only tests whether the key exists, not its count.
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					++memberSets[1];
				}
			}
		}
		

		private ActionStatusData _enterstatusdata;
		public ActionStatusData EnterStatusData { 
			get{
				return this._enterstatusdata;
			}
			set{
				this._enterstatusdata = value;
				// Assigning null still records field 2. WriteTo then finds the key but skips the
				// null value.
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					++memberSets[2];
				}
			}
		}
		

		private string _password;
		public string Password { 
			get{
				return this._password;
			}
			set{
				// Field 3 is written with the String wire type, which is length-prefixed on the
				// wire.
				this._password = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					++memberSets[3];
				}
			}
		}
		

		#endregion

		/// <summary>
		/// Wraps only the count bytes starting at index in a MemoryStream, so the caller can decode
		/// one message out of a larger buffer. The stream is disposed once decoding returns.
		/// </summary>
		public override void ReadFrom(byte[] bytes,int index,int count){
			using (System.IO.Stream stream = new MemoryStream(bytes, index, count)){
				ReadFrom(stream);
			}
		}

		/// <summary>
		/// Builds a reader with no type model or context and decodes the whole stream. The reader
		/// is disposed once ReadFrom returns normally.
		/// </summary>
		public override void ReadFrom(System.IO.Stream stream){
			ProtoReader reader = new ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		/// <summary>
		/// Fields that are missing from the input keep whatever value and memberSets entry the
		/// object already had. Decode into a new instance to get only what the stream contains.
		/// </summary>
		public void ReadFrom(ProtoReader reader){
			ClearArray();

			int i;
			// A header of 0 means there are no more fields in the current stream or sub-item,
			// which ends the loop. If a field number repeats, the later value wins and the
			// setter's count rises again.
			while ((i = reader.ReadFieldHeader()) != 0){
				switch (i){
					
					case 1: {
							Id = reader.ReadInt64();
							break;
						}
					
					case 2: {
							ActionStatusData dataItemToken = new ActionStatusData();
							// StartSubItem limits the reader to the nested message, so the child's
							// own loop stops at its end. The token must be handed back to
							// EndSubItem so the reader resumes the outer fields in the right
							// place.
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							// Assigning through the property, not the backing field, is what
							// records field 2 as present for a later WriteTo.
							this.EnterStatusData = dataItemToken;
							break;
						}
					
					case 3: {
							Password = reader.ReadString();
							break;
						}
					// Unknown field numbers are consumed and discarded, so input from a newer
					// message layout still decodes its known fields.
					default: {
							reader.SkipField();
							break;
						}
									}
			}
		}

		/// <summary>
		/// Close finishes the writer so its buffered output reaches the stream. Nothing is written
		/// to the stream until then.
		/// </summary>
		public override void WriteTo(Stream stream){
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoWriter writer){

			// Emits field 1 only if Id was ever assigned, whether by code or by ReadFrom.
			if(memberSets.ContainsKey(1)){
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}
			
			if(memberSets.ContainsKey(2)){
				
				if(EnterStatusData!=null){
					// The nested message is encoded as a group, which is closed by an end-group
					// marker rather than a length prefix. ReadFrom's StartSubItem accepts this
					// form.
					ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
					SubItemToken statusdataWriteToken = ProtoWriter.StartSubItem(EnterStatusData, writer);
					EnterStatusData.WriteTo(writer);
					ProtoWriter.EndSubItem(statusdataWriteToken, writer);
				}
			}
			
			if(memberSets.ContainsKey(3)){
				
				if(Password!=null){
					ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
					ProtoWriter.WriteString(Password, writer);
				}
			}
		}

		/// <summary>
		/// Produces a debug text such as {Id:5,Password:abc}. Id is always shown even when it was
		/// never set, while null reference fields are left out.
		/// </summary>
		public override string ToString(){
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:" +Id.ToString());
			sb.Append(",");
			
			if(EnterStatusData!=null){
				sb.Append("EnterStatusData:" +EnterStatusData.ToString());
				sb.Append(",");
			}
			
			if(Password!=null){
				sb.Append("Password:" +Password.ToString());
				sb.Append(",");
			}
			// Every entry is followed by a comma, so the last one is dropped before the closing
			// brace is added. For example, "{Id:5," becomes "{Id:5}".
			if(sb[sb.Length - 1] == ',')
				sb.Remove(sb.Length - 1, 1);
			sb.Append("}");
			return sb.ToString();
		}

		private void ClearArray(){
		}
	}

	/// <summary>
	/// Holds a nested SceneData as field 1 and a long TransportTarget as field 4. Numbers 2 and 3
	/// are not used by this class.
	/// </summary>
	public class EnterSceneData : ProtoObject{

		#region Define

		private SceneData _scenedata;
		public SceneData SceneData { 
			get{
				return this._scenedata;
			}
			set{
				this._scenedata = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					++memberSets[1];
				}
			}
		}
		

		private long _transporttarget;
		public long TransportTarget { 
			get{
				return this._transporttarget;
			}
			set{
				this._transporttarget = value;
				// TransportTarget is tracked under key 4, matching its wire field number rather
				// than its position in the class.
				if (!memberSets.ContainsKey(4))
				{
					memberSets[4] = 1;
				}
				else
				{
					++memberSets[4];
				}
			}
		}
		

		#endregion

		public override void ReadFrom(byte[] bytes,int index,int count){
			using (System.IO.Stream stream = new MemoryStream(bytes, index, count)){
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream){
			ProtoReader reader = new ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader){
			ClearArray();

			int i;
			while ((i = reader.ReadFieldHeader()) != 0){
				switch (i){
					
					case 1: {
							// The scene is decoded into a new SceneData, then assigned, so an
							// earlier SceneData object is replaced rather than updated.
							SceneData dataItemToken = new SceneData();
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							this.SceneData = dataItemToken;
							break;
						}
					
					case 4: {
							TransportTarget = reader.ReadInt64();
							break;
						}
					// Headers for fields 2 or 3, or any other unknown number, land here and are
					// skipped without error.
					default: {
							reader.SkipField();
							break;
						}
									}
			}
		}

		public override void WriteTo(Stream stream){
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoWriter writer){

			if(memberSets.ContainsKey(1)){
				
				// If SceneData was set to null after being assigned, key 1 exists but nothing is
				// written for field 1.
				if(this.SceneData!=null){
					ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
					SubItemToken statusdataWriteToken = ProtoWriter.StartSubItem(this.SceneData, writer);
					this.SceneData.WriteTo(writer);
					ProtoWriter.EndSubItem(statusdataWriteToken, writer);
				}
			}
			
			if(memberSets.ContainsKey(4)){
				// Int64 is written as a varint, so small non-negative values take few bytes, while
				// negative values take the full ten-byte varint width.
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
				ProtoWriter.WriteInt64(TransportTarget, writer);
			}
		}

		public override string ToString(){
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			
			if(this.SceneData!=null){
				sb.Append("SceneData:" +this.SceneData.ToString());
				sb.Append(",");
			}
			// TransportTarget is always printed, so the string never ends up as an empty "{}".
			sb.Append("TransportTarget:" +TransportTarget.ToString());
			sb.Append(",");
			if(sb[sb.Length - 1] == ',')
				sb.Remove(sb.Length - 1, 1);
			sb.Append("}");
			return sb.ToString();
		}

		private void ClearArray(){
		}
	}

	/// <summary>
	/// Pairs a long identifier (field 1) with a nested TransformData (field 2).
	/// </summary>
	public class IDTransformData : ProtoObject{

		#region Define

		private long _id;
		public long Id { 
			get{
				return this._id;
			}
			set{
				this._id = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					++memberSets[1];
				}
			}
		}
		

		private TransformData _transform;
		public TransformData Transform { 
			get{
				return this._transform;
			}
			set{
				this._transform = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					++memberSets[2];
				}
			}
		}
		

		#endregion

		public override void ReadFrom(byte[] bytes,int index,int count){
			using (System.IO.Stream stream = new MemoryStream(bytes, index, count)){
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream){
			ProtoReader reader = new ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader){
			ClearArray();

			int i;
			while ((i = reader.ReadFieldHeader()) != 0){
				switch (i){
					
					case 1: {
							Id = reader.ReadInt64();
							break;
						}
					
					case 2: {
							TransformData dataItemToken = new TransformData();
							// The token ties this nested read to its matching EndSubItem. Skipping
							// EndSubItem would leave the reader inside the child message.
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							Transform = dataItemToken;
							break;
						}
					default: {
							reader.SkipField();
							break;
						}
									}
			}
		}

		public override void WriteTo(Stream stream){
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoWriter writer){

			if(memberSets.ContainsKey(1)){
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}
			
			// Field 2 is written only when it was assigned and the current value is not null.
			if(memberSets.ContainsKey(2)){
				
				if(Transform!=null){
					ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
					SubItemToken transformWriteToken = ProtoWriter.StartSubItem(Transform, writer);
					Transform.WriteTo(writer);
					ProtoWriter.EndSubItem(transformWriteToken, writer);
				}
			}
		}

		/// <summary>
		/// For example, Id 7 with no Transform gives {Id:7}.
		/// </summary>
		public override string ToString(){
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:" +Id.ToString());
			sb.Append(",");
			
			if(Transform!=null){
				sb.Append("Transform:" +Transform.ToString());
				sb.Append(",");
			}
			if(sb[sb.Length - 1] == ',')
				sb.Remove(sb.Length - 1, 1);
			sb.Append("}");
			return sb.ToString();
		}

		private void ClearArray(){
		}
	}

	/// <summary>
	/// Pairs a long identifier (field 1) with a nested Vector3Data (field 2), using the same layout
	/// as IDTransformData.
	/// </summary>
	public class IDVector3Data : ProtoObject{

		#region Define

		private long _id;
		public long Id { 
			get{
				return this._id;
			}
			set{
				this._id = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					++memberSets[1];
				}
			}
		}
		

		private Vector3Data _vector3;
		public Vector3Data Vector3 { 
			get{
				return this._vector3;
			}
			set{
				this._vector3 = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					++memberSets[2];
				}
			}
		}
		

		#endregion

		public override void ReadFrom(byte[] bytes,int index,int count){
			using (System.IO.Stream stream = new MemoryStream(bytes, index, count)){
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream){
			ProtoReader reader = new ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader){
			ClearArray();

			int i;
			while ((i = reader.ReadFieldHeader()) != 0){
				switch (i){
					
					case 1: {
							Id = reader.ReadInt64();
							break;
						}
					
					case 2: {
							// Each occurrence of field 2 creates a new Vector3Data, so if the
							// field repeats, the last decoded vector is kept.
							Vector3Data dataItemToken = new Vector3Data();
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							Vector3 = dataItemToken;
							break;
						}
					default: {
							reader.SkipField();
							break;
						}
									}
			}
		}

		public override void WriteTo(Stream stream){
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoWriter writer){

			if(memberSets.ContainsKey(1)){
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}
			
			if(memberSets.ContainsKey(2)){
				
				// The group header, child fields and end marker are written in this order.
				// StartSubItem must come before the child's WriteTo and EndSubItem after it.
				if(Vector3!=null){
					ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
					SubItemToken vector3WriteToken = ProtoWriter.StartSubItem(Vector3, writer);
					Vector3.WriteTo(writer);
					ProtoWriter.EndSubItem(vector3WriteToken, writer);
				}
			}
		}

		public override string ToString(){
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:" +Id.ToString());
			sb.Append(",");
			
			if(Vector3!=null){
				sb.Append("Vector3:" +Vector3.ToString());
				sb.Append(",");
			}
			if(sb[sb.Length - 1] == ',')
				sb.Remove(sb.Length - 1, 1);
			sb.Append("}");
			return sb.ToString();
		}

		private void ClearArray(){
		}
	}

	/// <summary>
	/// Pairs a long identifier (field 1) with a nested QuaternionData (field 2).
	/// </summary>
	public class IDQuaternionData : ProtoObject{

		#region Define

		private long _id;
		public long Id { 
			get{
				return this._id;
			}
			set{
				this._id = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					++memberSets[1];
				}
			}
		}
		

		private QuaternionData _quaternion;
		public QuaternionData Quaternion { 
			get{
				return this._quaternion;
			}
			set{
				this._quaternion = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					++memberSets[2];
				}
			}
		}
		

		#endregion

		public override void ReadFrom(byte[] bytes,int index,int count){
			using (System.IO.Stream stream = new MemoryStream(bytes, index, count)){
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream){
			ProtoReader reader = new ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader){
			ClearArray();

			int i;
			while ((i = reader.ReadFieldHeader()) != 0){
				switch (i){
					
					case 1: {
							Id = reader.ReadInt64();
							break;
						}
					
					case 2: {
							// Decoding is delegated to QuaternionData.ReadFrom while the reader is
							// limited to the sub-item.
							QuaternionData dataItemToken = new QuaternionData();
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							Quaternion = dataItemToken;
							break;
						}
					default: {
							reader.SkipField();
							break;
						}
									}
			}
		}

		public override void WriteTo(Stream stream){
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoWriter writer){

			if(memberSets.ContainsKey(1)){
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}
			
			if(memberSets.ContainsKey(2)){
				
				// A null Quaternion leaves field 2 out of the output even though it was recorded
				// as set.
				if(Quaternion!=null){
					ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
					SubItemToken quaternionWriteToken = ProtoWriter.StartSubItem(Quaternion, writer);
					Quaternion.WriteTo(writer);
					ProtoWriter.EndSubItem(quaternionWriteToken, writer);
				}
			}
		}

		public override string ToString(){
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:" +Id.ToString());
			sb.Append(",");
			
			if(Quaternion!=null){
				sb.Append("Quaternion:" +Quaternion.ToString());
				sb.Append(",");
			}
			if(sb[sb.Length - 1] == ',')
				sb.Remove(sb.Length - 1, 1);
			sb.Append("}");
			return sb.ToString();
		}

		private void ClearArray(){
		}
	}

	/// <summary>
	/// Carries an id, a target grid position and an immediacy flag, plus optional action, move and
	/// fire-attack states and a wait time, as fields 1 to 7.
	/// </summary>
	public class MoveToGridData : ProtoObject{

		#region Define

		private long _id;
		public long Id { 
			get{
				return this._id;
			}
			set{
				this._id = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					++memberSets[1];
				}
			}
		}
		

		private IntVector3Data _position;
		public IntVector3Data Position { 
			get{
				return this._position;
			}
			set{
				this._position = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					++memberSets[2];
				}
			}
		}
		

		/// <summary>
		/// Immediately is a value type, so it reads as false until it is set. Only an assignment
		/// makes WriteTo emit it.
		/// </summary>
		private bool _immediately;
		public bool Immediately { 
			get{
				return this._immediately;
			}
			set{
				this._immediately = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					++memberSets[3];
				}
			}
		}
		

		private ActionStatusData _actionstatusdata;
		public ActionStatusData ActionStatusData { 
			get{
				return this._actionstatusdata;
			}
			set{
				this._actionstatusdata = value;
				if (!memberSets.ContainsKey(4))
				{
					memberSets[4] = 1;
				}
				else
				{
					++memberSets[4];
				}
			}
		}
		

		private MoveStatusData _movestatusdata;
		public MoveStatusData MoveStatusData { 
			get{
				return this._movestatusdata;
			}
			set{
				this._movestatusdata = value;
				if (!memberSets.ContainsKey(5))
				{
					memberSets[5] = 1;
				}
				else
				{
					++memberSets[5];
				}
			}
		}
		

		private FireAttackData _fireattackdata;
		public FireAttackData FireAttackData { 
			get{
				return this._fireattackdata;
			}
			set{
				this._fireattackdata = value;
				if (!memberSets.ContainsKey(6))
				{
					memberSets[6] = 1;
				}
				else
				{
					++memberSets[6];
				}
			}
		}
		

		/// <summary>
		/// WaitSeconds is a 32-bit float, which is why field 7 uses a fixed four-byte encoding
		/// rather than a varint.
		/// </summary>
		private float _waitseconds;
		public float WaitSeconds { 
			get{
				return this._waitseconds;
			}
			set{
				this._waitseconds = value;
				if (!memberSets.ContainsKey(7))
				{
					memberSets[7] = 1;
				}
				else
				{
					++memberSets[7];
				}
			}
		}
		

		#endregion

		public override void ReadFrom(byte[] bytes,int index,int count){
			using (System.IO.Stream stream = new MemoryStream(bytes, index, count)){
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream){
			ProtoReader reader = new ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader){
			ClearArray();

			int i;
			while ((i = reader.ReadFieldHeader()) != 0){
				switch (i){
					
					case 1: {
							Id = reader.ReadInt64();
							break;
						}
					
					case 2: {
							IntVector3Data dataItemToken = new IntVector3Data();
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							Position = dataItemToken;
							break;
						}
					
					case 3: {
							// A boolean arrives as a varint of 0 or 1 and is stored through the
							// setter, which marks field 3.
							Immediately = reader.ReadBoolean();
							break;
						}
					
					case 4: {
							// Fields 4, 5 and 6 each repeat the same nested pattern with their own
							// type. A decoded child replaces any earlier object in that slot.
							ActionStatusData dataItemToken = new ActionStatusData();
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							this.ActionStatusData = dataItemToken;
							break;
						}
					
					case 5: {
							MoveStatusData dataItemToken = new MoveStatusData();
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							this.MoveStatusData = dataItemToken;
							break;
						}
					
					case 6: {
							FireAttackData dataItemToken = new FireAttackData();
							SubItemToken iTokenSubItem = ProtoReader.StartSubItem(reader);
							dataItemToken.ReadFrom(reader);
							ProtoReader.EndSubItem(iTokenSubItem, reader);
							this.FireAttackData = dataItemToken;
							break;
						}
					
					case 7: {
							// ReadSingle reads the four-byte value that WriteTo writes with the
							// Fixed32 wire type. The two sides must stay paired.
							WaitSeconds = reader.ReadSingle();
							break;
						}
					default: {
							reader.SkipField();
							break;
						}
									}
			}
		}

		public override void WriteTo(Stream stream){
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoWriter writer){

			if(memberSets.ContainsKey(1)){
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}
			
			if(memberSets.ContainsKey(2)){
				
				if(Position!=null){
					ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
					SubItemToken positionWriteToken = ProtoWriter.StartSubItem(Position, writer);
					Position.WriteTo(writer);
					ProtoWriter.EndSubItem(positionWriteToken, writer);
				}
			}
			
			if(memberSets.ContainsKey(3)){
				// The boolean is written as a varint under the Variant wire type, which matches
				// ReadBoolean.
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteBoolean(Immediately, writer);
			}
			
			if(memberSets.ContainsKey(4)){
				
				if(this.ActionStatusData!=null){
					ProtoWriter.WriteFieldHeader(4, WireType.StartGroup, writer);
					SubItemToken statusdataWriteToken = ProtoWriter.StartSubItem(this.ActionStatusData, writer);
					this.ActionStatusData.WriteTo(writer);
					ProtoWriter.EndSubItem(statusdataWriteToken, writer);
				}
			}
			
			if(memberSets.ContainsKey(5)){
				
				if(this.MoveStatusData!=null){
					ProtoWriter.WriteFieldHeader(5, WireType.StartGroup, writer);
					SubItemToken statusdataWriteToken = ProtoWriter.StartSubItem(this.MoveStatusData, writer);
					this.MoveStatusData.WriteTo(writer);
					ProtoWriter.EndSubItem(statusdataWriteToken, writer);
				}
			}
			
			if(memberSets.ContainsKey(6)){
				
				if(this.FireAttackData!=null){
					ProtoWriter.WriteFieldHeader(6, WireType.StartGroup, writer);
					SubItemToken statusdataWriteToken = ProtoWriter.StartSubItem(this.FireAttackData, writer);
					this.FireAttackData.WriteTo(writer);
					ProtoWriter.EndSubItem(statusdataWriteToken, writer);
				}
			}
			
			if(memberSets.ContainsKey(7)){
				// The Fixed32 wire type is needed for the float. Declaring another wire type here
				// would break decoding by ReadSingle on the other side.
				ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, writer);
				ProtoWriter.WriteSingle(WaitSeconds, writer);
			}
		}

		/// <summary>
		/// Value-type fields (Id, Immediately, WaitSeconds) always appear, while the four reference
		/// fields appear only when they are not null. For example, a default object gives
		/// {Id:0,Immediately:False,WaitSeconds:0}.
		/// </summary>
		public override string ToString(){
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:" +Id.ToString());
			sb.Append(",");
			
			if(Position!=null){
				sb.Append("Position:" +Position.ToString());
				sb.Append(",");
			}
			sb.Append("Immediately:" +Immediately.ToString());
			sb.Append(",");
			
			if(this.ActionStatusData!=null){
				sb.Append("ActionStatusData:" +this.ActionStatusData.ToString());
				sb.Append(",");
			}
			
			if(this.MoveStatusData!=null){
				sb.Append("MoveStatusData:" +this.MoveStatusData.ToString());
				sb.Append(",");
			}
			
			if(this.FireAttackData!=null){
				sb.Append("FireAttackData:" +this.FireAttackData.ToString());
				sb.Append(",");
			}
			sb.Append("WaitSeconds:" +WaitSeconds.ToString());
			sb.Append(",");
			// WaitSeconds always adds a trailing comma, so this check removes it before the
			// closing brace.
			if(sb[sb.Length - 1] == ',')
				sb.Remove(sb.Length - 1, 1);
			sb.Append("}");
			return sb.ToString();
		}

		private void ClearArray(){
		}
	}
}
