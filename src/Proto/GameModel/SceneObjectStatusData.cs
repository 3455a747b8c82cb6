/*
 * Holds a scene object's integer status and animation name, the same state keyed by an object id,
 * and that keyed state tagged with a scene id, nesting three levels deep on the wire. Each type
 * converts to and from protobuf with ProtoBuf's ProtoReader and ProtoWriter. Setters record their
 * wire tag in memberSets, and WriteTo writes only recorded tags, leaving out recorded references
 * that are null. A parent writes its child as a group under tag 2 and reads it by calling the
 * child's ProtoReader overload between StartSubItem and EndSubItem, so one reader or writer
 * handles every level.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Text;
using System.IO;
using System.IO.Compression;
namespace Proto.GameModel
{
	////Sortname: 场景物体通用状态数据
	//Brief: 场景物体通用状态数据
	public class SceneObjectStatusData : ProtoObject
	{
		/// <summary>
		/// Any int is accepted and round-trips unchanged; the values named in the comment below are
		/// not checked anywhere.
		/// </summary>
		private int _status;
		////Sortname: 状态: 1 -激活 , 2 - 隐藏 
		//Brief: 状态: 1 -激活 , 2 - 隐藏 
		public int Status
		{
			get
			{
				return _status;
			}
			// Marks tag 1 even when the value is 0, so an explicit 0 is written, while a Status
			// never assigned is left off.
			set
			{
				_status = value;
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
		
		private string _animation;
		////Sortname: 动画名称
		//Brief: 动画名称
		public string Animation
		{
			get
			{
				return _animation;
			}
			set
			{
				_animation = value;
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
		
		/// <summary>
		/// Parses only the count bytes from index onward and disposes the slice stream afterwards.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom((Stream)stream);
			}
		}
		
		/// <summary>
		/// Owns and disposes its reader; parents call the ProtoReader overload so this message
		/// reads from their stream.
		/// </summary>
		public override void ReadFrom(Stream stream)
		{
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		
		public void ReadFrom(ProtoReader reader)
		{
			// Has no effect here, so Status and Animation keep earlier values when the new input
			// lacks them.
			ClearArray();
			int tag;
			// Stops at a 0 header, which marks the end of the stream or of the enclosing nested
			// item.
			while ((tag = reader.ReadFieldHeader()) != 0)
			{
				switch (tag)
				{
					case 1: 
						// Read as a varint, matching the Variant header and WriteInt32 in WriteTo.
						this.Status = reader.ReadInt32();
					   break;
					
					case 2: 
						this.Animation = reader.ReadString();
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
				ProtoWriter.WriteInt32(Status, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				// A null Animation is skipped even when it is marked as set, so no empty header is
				// written.
				if (null != Animation)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
					ProtoWriter.WriteString(Animation, writer);
				}
			}
		}
		
		/// <summary>
		/// Status is always printed, Animation only when non-null; for example, Status 2 with a
		/// null Animation gives {Status:2}.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder_ = new StringBuilder();
			stringBuilder_.Append("{");
			stringBuilder_.Append("Status:"+Status.ToString());
			stringBuilder_.Append(",");
			if (null != Animation)
			{
				stringBuilder_.Append("Animation:"+((null==Animation)?"null":Animation.ToString()));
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
	
	////Brief:  带ID的场景物体状态
	public class IDSceneObjectStatusData : ProtoObject
	{
		private long _id;
		////Brief:  场景物体ID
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
		
		private SceneObjectStatusData _statusdata;
		////Brief:  场景物体状态数据
		public SceneObjectStatusData StatusData
		{
			get
			{
				return _statusdata;
			}
			set
			{
				// Assigning null still marks tag 2; WriteTo then skips it because of the null
				// check.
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
						// Each tag 2 occurrence builds a new child, so a repeated tag keeps only
						// the last one.
						SceneObjectStatusData _StatusData_ = new SceneObjectStatusData();
						// The child's ReadFrom runs inside these bounds, and EndSubItem hands the
						// reader back to this level for the next header.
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
					// Nested as a group with the StartGroup wire type; the matching ReadFrom reads
					// it back through StartSubItem.
					ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
					SubItemToken token = ProtoWriter.StartSubItem(StatusData, writer);
					this.StatusData.WriteTo(writer);
					ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		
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
	
	
	////Sortname: 场景状态
	//Brief: 场景状态
	public class SceneIDSceneObjectStatusData : ProtoObject
	{
		private long _sceneid;
		////Sortname: 场景ID
		//Brief: 场景ID
		public long SceneID
		{
			get
			{
				return _sceneid;
			}
			set
			{
				_sceneid = value;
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
		
		/// <summary>
		/// Holds one object's state; a scene message carries at most one, and a repeated tag 2
		/// keeps the last.
		/// </summary>
		private IDSceneObjectStatusData _idstatusdata;
		////Sortname: 场景状态
		//Brief: 场景状态
		public IDSceneObjectStatusData IdStatusData
		{
			get
			{
				return _idstatusdata;
			}
			set
			{
				_idstatusdata = value;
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
						this.SceneID = reader.ReadInt64();
					   break;
					
					case 2: 
						// Built fresh on each tag 2, and its ReadFrom reads the whole inner tree,
						// including the SceneObjectStatusData under its own tag 2.
						IDSceneObjectStatusData _IdStatusData_ = new IDSceneObjectStatusData();
						SubItemToken token = ProtoReader.StartSubItem(reader);
						_IdStatusData_.ReadFrom(reader);
						ProtoReader.EndSubItem(token, reader);
						this.IdStatusData = _IdStatusData_;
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
				ProtoWriter.WriteInt64(SceneID, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				if (null != IdStatusData)
				{
					// Writes the child, and through it the grandchild, as nested groups on this
					// same writer; the writer is closed only by the Stream overload at the top.
					ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
					SubItemToken token = ProtoWriter.StartSubItem(IdStatusData, writer);
					this.IdStatusData.WriteTo(writer);
					ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		
		/// <summary>
		/// The nesting shows in the text, for example
		/// {SceneID:4,IdStatusData:{Id:9,StatusData:{Status:1}}}.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder_ = new StringBuilder();
			stringBuilder_.Append("{");
			stringBuilder_.Append("SceneID:"+SceneID.ToString());
			stringBuilder_.Append(",");
			if (null != IdStatusData)
			{
				stringBuilder_.Append("IdStatusData:"+((null==IdStatusData)?"null":IdStatusData.ToString()));
				stringBuilder_.Append(",");
			}
			if(stringBuilder_[stringBuilder_.Length-1] == ','){
					stringBuilder_.Remove(stringBuilder_.Length-1, 1);
			}
			stringBuilder_.Append("}");
			return stringBuilder_.ToString();
		}
		
		/// <summary>
		/// Has no effect here, so SceneID and IdStatusData keep earlier values when the new input
		/// lacks them.
		/// </summary>
		private void ClearArray() {
		}
	}
}
