/*
 * Holds an effect's duration in seconds and five string fields, plus a wrapper that pairs such a
 * state with a numeric id, each converted to and from the protobuf wire format with ProtoBuf's
 * ProtoReader and ProtoWriter. Setters record their wire tag in memberSets, and WriteTo writes
 * only recorded tags, skipping recorded strings or nested objects that are null.
 * IDEffectStatusData embeds one EffectStatusData as a group under tag 2, reading and writing it
 * through the child's overloads that take the shared reader or writer.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Text;
using System.IO;
using System.IO.Compression;
namespace Proto.GameModel
{
	////Sortname: 特效通用状态数据
	//Brief: 特效通用状态数据
	public class EffectStatusData : ProtoObject
	{
		/// <summary>
		/// Sent as a 4-byte float: WriteTo uses the Fixed32 wire type with WriteSingle, and
		/// ReadFrom reads it back with ReadSingle, so both sides must change together.
		/// </summary>
		private float _seconds;
		////Sortname: 存活时间（秒）
		//Brief: 存活时间（秒）
		public float Seconds
		{
			get
			{
				return _seconds;
			}
			set
			{
				_seconds = value;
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
		
		private string _icon;
		////Sortname: 图标名
		//Brief: 图标名
		public string Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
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
		private string _bone;
		////Sortname: 骨骼点
		//Brief: 骨骼点
		public string Bone
		{
			get
			{
				return _bone;
			}
			set
			{
				_bone = value;
				// Keys skip 3, 4, 8 and 9 because each key equals its field's wire tag: 1, 2, 5,
				// 6, 7 and 10.
				if (!memberSets.ContainsKey(5))
				{
					memberSets[5] = 1;
				}
				else
				{
					memberSets[5]++;
				}
			}
		}
		
		private string _prefabbundle;
		////Sortname: Bundle名称
		//Brief: Bundle名称
		public string PrefabBundle
		{
			get
			{
				return _prefabbundle;
			}
			set
			{
				_prefabbundle = value;
				if (!memberSets.ContainsKey(6))
				{
					memberSets[6] = 1;
				}
				else
				{
					memberSets[6]++;
				}
			}
		}
		
		private string _prefab;
		////Sortname: 预制体名称
		//Brief: 预制体名称
		public string Prefab
		{
			get
			{
				return _prefab;
			}
			set
			{
				_prefab = value;
				if (!memberSets.ContainsKey(7))
				{
					memberSets[7] = 1;
				}
				else
				{
					memberSets[7]++;
				}
			}
		}
		
		private string _group;
		////Sortname: 特效组
		//Brief: 特效组
		public string Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
				if (!memberSets.ContainsKey(10))
				{
					memberSets[10] = 1;
				}
				else
				{
					memberSets[10]++;
				}
			}
		}
		
		/// <summary>
		/// Parses only the count bytes from index onward; the slice stream is disposed after the
		/// read.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom((Stream)stream);
			}
		}
		
		public override void ReadFrom(Stream stream)
		{
			// Owns the reader it creates and disposes it after parsing; nested use goes through
			// the ProtoReader overload with the parent's reader.
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		
		public void ReadFrom(ProtoReader reader)
		{
			// Has no effect here, so fields missing from the new input keep their earlier values.
			ClearArray();
			int tag;
			// A field header of 0 ends the message. Unknown tags such as 3 or 4 hit no case and
			// are skipped, so any new field needs its own case to be kept.
			while ((tag = reader.ReadFieldHeader()) != 0)
			{
				switch (tag)
				{
					case 1: 
						this.Seconds = reader.ReadSingle();
					   break;
					
					case 2: 
						this.Icon = reader.ReadString();
					   break;
					
					case 5: 
						this.Bone = reader.ReadString();
					   break;
					
					case 6: 
						this.PrefabBundle = reader.ReadString();
					   break;
					
					case 7: 
						this.Prefab = reader.ReadString();
					   break;
					
					case 10: 
						this.Group = reader.ReadString();
					   break;
					
					default:
						reader.SkipField();
					   break;
					
				}
			}
		}
		
		public override void WriteTo(Stream stream)
		{
			// Only this entry point closes the writer; the ProtoWriter overload leaves it open for
			// a parent that is still writing.
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}
		
		public void WriteTo(ProtoWriter writer)
		{
			if (memberSets.ContainsKey(1))
			{
				// Fixed32 matches the four bytes WriteSingle emits and the ReadSingle call in
				// ReadFrom.
				ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, writer);
				ProtoWriter.WriteSingle(Seconds, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				// A string marked as set but null is not written, so it reads back as unset rather
				// than as empty.
				if (null != Icon)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
					ProtoWriter.WriteString(Icon, writer);
				}
			}
			if (memberSets.ContainsKey(5))
			{
				if (null != Bone)
				{
					ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
					ProtoWriter.WriteString(Bone, writer);
				}
			}
			if (memberSets.ContainsKey(6))
			{
				if (null != PrefabBundle)
				{
					ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
					ProtoWriter.WriteString(PrefabBundle, writer);
				}
			}
			if (memberSets.ContainsKey(7))
			{
				if (null != Prefab)
				{
					ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
					ProtoWriter.WriteString(Prefab, writer);
				}
			}
			if (memberSets.ContainsKey(10))
			{
				if (null != Group)
				{
					ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
					ProtoWriter.WriteString(Group, writer);
				}
			}
		}
		
		/// <summary>
		/// Seconds is always printed; each string appears only when it is non-null. For example, if
		/// only Icon is set, to fx, the result is {Seconds:0,Icon:fx}.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder_ = new StringBuilder();
			stringBuilder_.Append("{");
			stringBuilder_.Append("Seconds:"+Seconds.ToString());
			stringBuilder_.Append(",");
			if (null != Icon)
			{
				stringBuilder_.Append("Icon:"+((null==Icon)?"null":Icon.ToString()));
				stringBuilder_.Append(",");
			}
			if (null != Bone)
			{
				stringBuilder_.Append("Bone:"+((null==Bone)?"null":Bone.ToString()));
				stringBuilder_.Append(",");
			}
			if (null != PrefabBundle)
			{
				stringBuilder_.Append("PrefabBundle:"+((null==PrefabBundle)?"null":PrefabBundle.ToString()));
				stringBuilder_.Append(",");
			}
			if (null != Prefab)
			{
				stringBuilder_.Append("Prefab:"+((null==Prefab)?"null":Prefab.ToString()));
				stringBuilder_.Append(",");
			}
			if (null != Group)
			{
				stringBuilder_.Append("Group:"+((null==Group)?"null":Group.ToString()));
				stringBuilder_.Append(",");
			}
			// The last part appended always ends in a comma, which is cut here before the closing
			// brace.
			if(stringBuilder_[stringBuilder_.Length-1] == ','){
					stringBuilder_.Remove(stringBuilder_.Length-1, 1);
			}
			stringBuilder_.Append("}");
			return stringBuilder_.ToString();
		}
		
		private void ClearArray() {
		}
	}
	
	////Brief:  带ID的特效状态
	public class IDEffectStatusData : ProtoObject
	{
		private long _id;
		////Brief:  特效ID
		public long Id
		{
			get
			{
				return _id;
			}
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
		
		private EffectStatusData _statusdata;
		////Brief:  特效状态数据
		public EffectStatusData StatusData
		{
			get
			{
				return _statusdata;
			}
			// Stores the reference as given; assigning null still marks tag 2, but WriteTo then
			// skips the field.
			set
			{
				_statusdata = value;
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
						this.Id = reader.ReadInt64();
					   break;
					
					case 2: 
						// A fresh instance is built for each tag 2 occurrence, so if the field
						// appears twice the later one replaces the earlier.
						EffectStatusData _StatusData_ = new EffectStatusData();
						// StartSubItem bounds the child's ReadFrom to this nested item; EndSubItem
						// then returns the reader to this message's level.
						SubItemToken token = ProtoReader.StartSubItem(reader);
						_StatusData_.ReadFrom(reader);
						ProtoReader.EndSubItem(token, reader);
						this.StatusData = _StatusData_;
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
			if (memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				if (null != StatusData)
				{
					// Written as a group with the StartGroup wire type, which StartSubItem in
					// ReadFrom reads back as one nested item.
					ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
					SubItemToken token = ProtoWriter.StartSubItem(StatusData, writer);
					this.StatusData.WriteTo(writer);
					ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		
		/// <summary>
		/// StatusData prints through its own ToString, giving nested braces such as
		/// {Id:3,StatusData:{Seconds:2}}.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder_ = new StringBuilder();
			stringBuilder_.Append("{");
			stringBuilder_.Append("Id:"+Id.ToString());
			stringBuilder_.Append(",");
			if (null != StatusData)
			{
				stringBuilder_.Append("StatusData:"+((null==StatusData)?"null":StatusData.ToString()));
				stringBuilder_.Append(",");
			}
			if(stringBuilder_[stringBuilder_.Length-1] == ','){
					stringBuilder_.Remove(stringBuilder_.Length-1, 1);
			}
			stringBuilder_.Append("}");
			return stringBuilder_.ToString();
		}
		
		private void ClearArray() {
		}
	}
}
