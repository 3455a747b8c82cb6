/*
 * Carries one character's summary fields and a paged list of such summaries, and converts both to
 * and from the protobuf wire format with ProtoBuf's ProtoReader and ProtoWriter. Every tracked
 * setter records its field tag in memberSets, and WriteTo emits only the tags found there. A value
 * never assigned is therefore left off the wire, while one assigned its default, such as Lv = 0,
 * is still written. ReadFrom assigns through the same setters, so fields read in are marked and
 * written back out. The list type nests each CharacterSpecData as a group under tag 1 and calls
 * the item's own ReadFrom and WriteTo overloads on the shared reader or writer.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Text;
using System.IO;
using System.IO.Compression;
namespace Proto.GameModel
{
	////Sortname: 任意玩家其他信息
	//Brief: 任意玩家其他信息
	public class CharacterSpecData : ProtoObject
	{
		private long _id;
		////Sortname: 角色模型ID
		//Brief: 角色模型ID
		public long Id
		{
			get
			{
				return _id;
			}
			// Key 1 is Id's wire tag. The first assignment stores a count of 1 and each later one
			// adds 1, so two assignments leave memberSets[1] at 2, but WriteTo only checks that
			// the key exists.
			set
			{
				_id = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1]++;
				}
			}
		}
		
		private string _name;
		////Sortname: 名称
		//Brief: 名称
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2]++;
				}
			}
		}
		private Gender _gender;
		////Sortname: 性别
		//Brief: 性别
		public Gender Gender
		{
			get
			{
				return _gender;
			}
			set
			{
				_gender = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					memberSets[3]++;
				}
			}
		}
		private Constellation _constellation;
		////Sortname: 星座
		//Brief: 星座
		public Constellation Constellation
		{
			get
			{
				return _constellation;
			}
			set
			{
				_constellation = value;
				if (!memberSets.ContainsKey(4))
				{
					memberSets[4] = 1;
				}
				else
				{
					memberSets[4]++;
				}
			}
		}
		
		private int _lv;
		////Sortname: 等级
		//Brief: 等级
		public int Lv
		{
			get
			{
				return _lv;
			}
			set
			{
				_lv = value;
				// Key 11 is Lv's wire tag, not its position. Tags here run 1, 2, 3, 4, 11, 15, 21,
				// 22, and each setter key must equal its case in ReadFrom and its header in
				// WriteTo.
				if (!memberSets.ContainsKey(11))
				{
					memberSets[11] = 1;
				}
				else
				{
					memberSets[11]++;
				}
			}
		}
		
		private int _viplv;
		////Sortname: vip等级
		//Brief: vip等级
		public int VIPLv
		{
			get
			{
				return _viplv;
			}
			set
			{
				_viplv = value;
				if (!memberSets.ContainsKey(15))
				{
					memberSets[15] = 1;
				}
				else
				{
					memberSets[15]++;
				}
			}
		}
		
		private long _lastlogouttime;
		////Sortname: 上一次退出登录时间
		//Brief: 上一次退出登录时间
		public long LastLogoutTime
		{
			get
			{
				return _lastlogouttime;
			}
			set
			{
				_lastlogouttime = value;
				if (!memberSets.ContainsKey(21))
				{
					memberSets[21] = 1;
				}
				else
				{
					memberSets[21]++;
				}
			}
		}
		
		private bool _isonline;
		////Sortname: 是否在线
		//Brief: 是否在线
		public bool IsOnline
		{
			get
			{
				return _isonline;
			}
			set
			{
				_isonline = value;
				if (!memberSets.ContainsKey(22))
				{
					memberSets[22] = 1;
				}
				else
				{
					memberSets[22]++;
				}
			}
		}
		
		/// <summary>
		/// Parses only the count bytes starting at index; the MemoryStream over that slice is
		/// disposed once parsing returns.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom((Stream)stream);
			}
		}
		
		/// <summary>
		/// Creates a reader over the whole stream and disposes it after parsing; parent messages
		/// call the ProtoReader overload instead, so the child shares their reader.
		/// </summary>
		public override void ReadFrom(Stream stream)
		{
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		
		public void ReadFrom(ProtoReader reader)
		{
			// ClearArray does nothing for this type, so properties absent from the new input keep
			// the values they had before.
			ClearArray();
			int tag;
			// The loop stops when the header is 0: at the end of the stream, or at the end of the
			// nested item when a parent calls this between StartSubItem and EndSubItem.
			while ((tag = reader.ReadFieldHeader()) != 0)
			{
				switch (tag)
				{
					case 1: 
						this.Id = reader.ReadInt64();
					   break;
					
					case 2: 
						this.Name = reader.ReadString();
					   break;
					
					case 3: 
						// The Int32 is cast with no range check, so a number with no matching
						// Gender member is stored as is and prints as that number in ToString.
						this.Gender = (Gender) reader.ReadInt32();
					   break;
					
					case 4: 
						this.Constellation = (Constellation) reader.ReadInt32();
					   break;
					
					case 11: 
						this.Lv = reader.ReadInt32();
					   break;
					
					case 15: 
						this.VIPLv = reader.ReadInt32();
					   break;
					
					case 21: 
						this.LastLogoutTime = reader.ReadInt64();
					   break;
					
					case 22: 
						this.IsOnline = reader.ReadBoolean();
					   break;
					default:
						// Unknown tags, such as 5, are skipped so input with extra fields still
						// parses; they are not kept, so a rewrite loses them.
						reader.SkipField();
					   break;
					
				}
			}
		}
		
		/// <summary>
		/// Only this overload closes the writer; the ProtoWriter overload leaves it open so a
		/// parent can go on writing after the nested item.
		/// </summary>
		public override void WriteTo(Stream stream)
		{
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}
		
		public void WriteTo(ProtoWriter writer)
		{
			if (memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				// A Name that is marked as set but is null is left off entirely, so no header is
				// ever written without a value.
				if (null != Name)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
					ProtoWriter.WriteString(Name, writer);
				}
			}
			if (memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteInt32((int) Gender, writer);
			}
			if (memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
				ProtoWriter.WriteInt32((int) Constellation, writer);
			}
			if (memberSets.ContainsKey(11))
			{
				ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
				ProtoWriter.WriteInt32(Lv, writer);
			}
			if (memberSets.ContainsKey(15))
			{
				ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
				ProtoWriter.WriteInt32(VIPLv, writer);
			}
			if (memberSets.ContainsKey(21))
			{
				ProtoWriter.WriteFieldHeader(21, WireType.Variant, writer);
				ProtoWriter.WriteInt64(LastLogoutTime, writer);
			}
			if (memberSets.ContainsKey(22))
			{
				ProtoWriter.WriteFieldHeader(22, WireType.Variant, writer);
				ProtoWriter.WriteBoolean(IsOnline, writer);
			}
		}
		
		/// <summary>
		/// Every numeric and enum field is printed whether set or not; only a null Name is omitted.
		/// Each part is followed by a comma, and the last comma is cut before the closing brace, so
		/// the text ends with IsOnline:False} or IsOnline:True}.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder_ = new StringBuilder();
			stringBuilder_.Append("{");
			stringBuilder_.Append("Id:"+Id.ToString());
			stringBuilder_.Append(",");
			if (null != Name)
			{
				stringBuilder_.Append("Name:"+((null==Name)?"null":Name.ToString()));
				stringBuilder_.Append(",");
			}
			stringBuilder_.Append("Gender:" + Gender.ToString());
			stringBuilder_.Append(",");
			stringBuilder_.Append("Constellation:" + Constellation.ToString());
			stringBuilder_.Append(",");
			stringBuilder_.Append("Lv:"+Lv.ToString());
			stringBuilder_.Append(",");
			stringBuilder_.Append("VIPLv:"+VIPLv.ToString());
			stringBuilder_.Append(",");
			stringBuilder_.Append("LastLogoutTime:"+LastLogoutTime.ToString());
			stringBuilder_.Append(",");
			stringBuilder_.Append("IsOnline:"+IsOnline.ToString());
			stringBuilder_.Append(",");
			if(stringBuilder_[stringBuilder_.Length-1] == ','){
					stringBuilder_.Remove(stringBuilder_.Length-1, 1);
			}
			stringBuilder_.Append("}");
			return stringBuilder_.ToString();
		}
		
		private void ClearArray() {
		}
	}
	
	////Sortname: 角色数据
	//Brief: 角色数据
	public class CharacterSpecDataList : ProtoObject
	{
		/// <summary>
		/// Not tracked in memberSets: the list is written whenever it holds items and is emptied at
		/// the start of each ReadFrom.
		/// </summary>
		private List<CharacterSpecData > _datas;
		////Sortname: 角色数据
		//Brief: 角色数据
		public List<CharacterSpecData > Datas
		{
			// Creates the list on first access so callers can Add without a null check; because
			// the setter is private, only this class can replace the list.
			get
			{
				if (_datas == null) {
					_datas = new List<CharacterSpecData>();
				}
				return _datas;
			}
			private set
			{
				_datas = value;
			}
		}
		private int _total;
		////Sortname: 总数
		//Brief: 总数
		public int Total
		{
			get
			{
				return _total;
			}
			set
			{
				_total = value;
				// Key 2 follows Total's wire tag; tag 1 belongs to Datas, which uses no key.
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2]++;
				}
			}
		}
		
		private int _startindex;
		////Sortname: 起始下标
		//Brief: 起始下标
		public int StartIndex
		{
			get
			{
				return _startindex;
			}
			set
			{
				_startindex = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					memberSets[3]++;
				}
			}
		}
		
		private int _group;
		////Sortname: 组
		//Brief: 组
		public int Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
				if (!memberSets.ContainsKey(4))
				{
					memberSets[4] = 1;
				}
				else
				{
					memberSets[4]++;
				}
			}
		}
		
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom((Stream)stream);
			}
		}
		
		public override void ReadFrom(Stream stream)
		{
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		
		public void ReadFrom(ProtoReader reader)
		{
			ClearArray();
			int tag;
			while ((tag = reader.ReadFieldHeader()) != 0)
			{
				switch (tag)
				{
					case 1: 
						// Each tag 1 entry is one item, so a list of three arrives as three
						// separate tag 1 groups and is appended in that order.
						CharacterSpecData item_Datas_ = new CharacterSpecData();
						// StartSubItem limits the item's ReadFrom to this nested item, and
						// EndSubItem returns the reader to the list's level before the next header
						// is read.
						SubItemToken token_Datas_ = ProtoReader.StartSubItem(reader);
						item_Datas_.ReadFrom(reader);
						ProtoReader.EndSubItem(token_Datas_, reader);
						this.Datas.Add(item_Datas_);
					   break;
					
					case 2: 
						this.Total = reader.ReadInt32();
					   break;
					
					case 3: 
						this.StartIndex = reader.ReadInt32();
					   break;
					
					case 4: 
						this.Group = reader.ReadInt32();
					   break;
					default:
						reader.SkipField();
					   break;
					
				}
			}
		}
		
		public override void WriteTo(Stream stream)
		{
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}
		
		public void WriteTo(ProtoWriter writer)
		{
			// Tests the field rather than Datas, so writing a list that was never used does not
			// create one.
			if (this._datas != null && this._datas.Count > 0)
			{
				for (int _i = 0; _i < Datas.Count; ++_i)
				{
					CharacterSpecData item_Datas_ = Datas[_i];
					// Each item gets its own tag 1 header and is written as a group (StartGroup
					// wire type), not length-prefixed.
					ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
					SubItemToken token_Datas_ = ProtoWriter.StartSubItem(Datas, writer);
					item_Datas_.WriteTo(writer);
					ProtoWriter.EndSubItem(token_Datas_, writer);
				}
			}
			if (memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
				ProtoWriter.WriteInt32(Total, writer);
			}
			if (memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteInt32(StartIndex, writer);
			}
			if (memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
				ProtoWriter.WriteInt32(Group, writer);
			}
		}
		
		public override string ToString()
		{
			StringBuilder stringBuilder_ = new StringBuilder();
			stringBuilder_.Append("{");
			if (this._datas != null && this._datas.Count > 0)
			{
				stringBuilder_.Append("Datas:[");
				// Items are joined with no separator, so two items print as
				// Datas:[{...}{...}],Total:...
				for (int i = 0; i < Datas.Count; ++i)
				{
					stringBuilder_.Append(Datas[i].ToString());
				}
				stringBuilder_.Append("],");
			}
			stringBuilder_.Append("Total:"+Total.ToString());
			stringBuilder_.Append(",");
			stringBuilder_.Append("StartIndex:"+StartIndex.ToString());
			stringBuilder_.Append(",");
			stringBuilder_.Append("Group:"+Group.ToString());
			stringBuilder_.Append(",");
			if(stringBuilder_[stringBuilder_.Length-1] == ','){
					stringBuilder_.Remove(stringBuilder_.Length-1, 1);
			}
			stringBuilder_.Append("}");
			return stringBuilder_.ToString();
		}
		
		/// <summary>
		/// Empties the existing list in place so a new read replaces the items; Total, StartIndex
		/// and Group are not reset.
		/// </summary>
		private void ClearArray() {
			if (null != _datas)
				_datas.Clear();
		}
	}
}
