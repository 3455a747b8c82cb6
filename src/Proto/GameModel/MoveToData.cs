/*
 * Protobuf message describing a move, with coding written by hand on protobuf-net's ProtoReader
 * and ProtoWriter. Each setter records its field number in the inherited memberSets map, and
 * WriteTo emits only recorded fields, so unassigned properties are left off the wire. Four fields
 * are nested messages encoded as groups: a start-group header, then a sub-item token wrapping the
 * child's own WriteTo, then the end marker. ReadFrom mirrors this by building a fresh child,
 * reading it between StartSubItem and EndSubItem, and assigning it through the setter. WaitSeconds
 * is a 32-bit float sent as fixed32.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ProtoBuf;
using GameModel;

namespace Proto.GameModel
{
	#region MoveToData
	public class MoveToData : ProtoObject
	{
		#region Variable Define

			private Int64 _id;

			private Vector3Data _vector3;

			private Boolean _immediately;

			private ActionStatusData _actionstatusdata;

			private MoveStatusData _movestatusdata;

			private FireAttackData _fireattackdata;

			private Single _waitseconds;

		#endregion

		#region Property Define
		/// <summary>
		/// Setters store the value, then add their field number (1 to 7) to memberSets or bump its
		/// count. Presence, not the count, decides what WriteTo emits.
		/// </summary>
		public Int64 Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
				
				if(!memberSets.ContainsKey(1)) 
				{
					memberSets[1] =  1;
				}
				else 
				{
					memberSets[1]++;
				}
				
				
			}
			
		}

		public Vector3Data Vector3
		{
			get
			{
				return _vector3;
			}
			set
			{
				_vector3 = value;
				
				if(!memberSets.ContainsKey(2)) 
				{
					memberSets[2] =  1;
				}
				else 
				{
					memberSets[2]++;
				}
				
				
			}
			
		}

		/// <summary>
		/// A bool field is written only once it has been assigned. A false that was set explicitly
		/// is sent, but a false that was never set is not.
		/// </summary>
		public Boolean Immediately
		{
			get
			{
				return _immediately;
			}
			set
			{
				_immediately = value;
				
				if(!memberSets.ContainsKey(3)) 
				{
					memberSets[3] =  1;
				}
				else 
				{
					memberSets[3]++;
				}
				
				
			}
			
		}

		public ActionStatusData ActionStatusData
		{
			get
			{
				return _actionstatusdata;
			}
			set
			{
				_actionstatusdata = value;
				
				if(!memberSets.ContainsKey(4)) 
				{
					memberSets[4] =  1;
				}
				else 
				{
					memberSets[4]++;
				}
				
				
			}
			
		}

		public MoveStatusData MoveStatusData
		{
			get
			{
				return _movestatusdata;
			}
			set
			{
				_movestatusdata = value;
				
				if(!memberSets.ContainsKey(5)) 
				{
					memberSets[5] =  1;
				}
				else 
				{
					memberSets[5]++;
				}
				
				
			}
			
		}

		public FireAttackData FireAttackData
		{
			get
			{
				return _fireattackdata;
			}
			set
			{
				_fireattackdata = value;
				
				if(!memberSets.ContainsKey(6)) 
				{
					memberSets[6] =  1;
				}
				else 
				{
					memberSets[6]++;
				}
				
				
			}
			
		}

		/// <summary>
		/// WaitSeconds is single precision. Like Immediately, its default of 0 is omitted unless it
		/// has been assigned.
		/// </summary>
		public Single WaitSeconds
		{
			get
			{
				return _waitseconds;
			}
			set
			{
				_waitseconds = value;
				
				if(!memberSets.ContainsKey(7)) 
				{
					memberSets[7] =  1;
				}
				else 
				{
					memberSets[7]++;
				}
				
				
			}
			
		}

		#endregion
		
		#region Method Define

		/// <summary>
		/// Reads from a read-only window of count bytes starting at index, and disposes the stream
		/// afterwards.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using(var stream = new MemoryStream(bytes,index,count, false))
				ReadFrom(stream);
		}
		
		/// <summary>
		/// Uses a writer with no type model or context, then closes it to finish the output.
		/// </summary>
		public override void WriteTo(Stream stream)
		{
			var writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}
		
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if(memberSets.ContainsKey(1))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(Id, writer);
			}
			
			if(memberSets.ContainsKey(2))
			{
				// A nested message that is marked but null is skipped, so a field set to null is
				// not written.
				if(Vector3!=null)
				{
					// Paired with a StartGroup header, StartSubItem lets EndSubItem write the
					// matching end-group marker after the child's fields.
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					var token = ProtoBuf.ProtoWriter.StartSubItem(Vector3,writer);
					Vector3.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
			
			if(memberSets.ContainsKey(3))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteBoolean(Immediately, writer);
			}
		
			if(memberSets.ContainsKey(4))
			{
				if(ActionStatusData!=null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.StartGroup, writer);
					var token = ProtoBuf.ProtoWriter.StartSubItem(ActionStatusData,writer);
					ActionStatusData.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
			
			if(memberSets.ContainsKey(5))
			{
				if(MoveStatusData!=null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.StartGroup, writer);
					var token = ProtoBuf.ProtoWriter.StartSubItem(MoveStatusData,writer);
					MoveStatusData.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
			
			if(memberSets.ContainsKey(6))
			{
				if(FireAttackData!=null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.StartGroup, writer);
					var token = ProtoBuf.ProtoWriter.StartSubItem(FireAttackData,writer);
					FireAttackData.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
			
			if(memberSets.ContainsKey(7))
			{
				// Fixed32 matches the 4-byte IEEE float that WriteSingle emits.
				ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Fixed32, writer);
				ProtoBuf.ProtoWriter.WriteSingle(WaitSeconds, writer);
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
			// ClearArray does nothing here because this message has no repeated fields. Fields
			// missing from the input keep their previous values.
			ClearArray();
			int num;
			// ReadFieldHeader returns zero at end of message or group; unknown field numbers are
			// skipped by the switch default.
			while((num = reader.ReadFieldHeader())>0)
			{
				switch(num)
				{
					case 1:
						Id = reader.ReadInt64();
						break;
					case 2:
						// A new child is built for each occurrence, so if field 2 appears twice,
						// the last one read is kept.
						var var_Vector3 = new Vector3Data();
						// StartSubItem limits the child's ReadFrom to the group, whose end marker
						// makes the child's ReadFieldHeader return zero. EndSubItem then returns
						// to the outer message.
						var token_Vector3 = ProtoBuf.ProtoReader.StartSubItem(reader);
						var_Vector3.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token_Vector3, reader);
						Vector3 = var_Vector3;
						break;
					case 3:
						Immediately = reader.ReadBoolean();
						break;
					case 4:
						var var_ActionStatusData = new ActionStatusData();
						var token_ActionStatusData = ProtoBuf.ProtoReader.StartSubItem(reader);
						var_ActionStatusData.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token_ActionStatusData, reader);
						ActionStatusData = var_ActionStatusData;
						break;
					case 5:
						var var_MoveStatusData = new MoveStatusData();
						var token_MoveStatusData = ProtoBuf.ProtoReader.StartSubItem(reader);
						var_MoveStatusData.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token_MoveStatusData, reader);
						MoveStatusData = var_MoveStatusData;
						break;
					case 6:
						var var_FireAttackData = new FireAttackData();
						var token_FireAttackData = ProtoBuf.ProtoReader.StartSubItem(reader);
						var_FireAttackData.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token_FireAttackData, reader);
						FireAttackData = var_FireAttackData;
						break;
					case 7:
						WaitSeconds = reader.ReadSingle();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}

		/// <summary>
		/// Debug string. Id, Immediately and WaitSeconds always appear, null nested messages are
		/// left out, and nested ones use their own ToString. With only Id 3 set it gives
		/// {Id:3,Immediately:False,WaitSeconds:0}.
		/// </summary>
		public override string  ToString()
		{
			var sb = new StringBuilder();
			sb.Append("{");
			
			sb.Append("Id:" + Id.ToString());
			sb.Append(",");
			
				if(Vector3!=null)
				{
					sb.Append("Vector3:" + Vector3.ToString());
					sb.Append(",");
				}
				
			sb.Append("Immediately:" + Immediately.ToString());
			sb.Append(",");
			
				if(ActionStatusData!=null)
				{
					sb.Append("ActionStatusData:" + ActionStatusData.ToString());
					sb.Append(",");
				}
				
				if(MoveStatusData!=null)
				{
					sb.Append("MoveStatusData:" + MoveStatusData.ToString());
					sb.Append(",");
				}
				
				if(FireAttackData!=null)
				{
					sb.Append("FireAttackData:" + FireAttackData.ToString());
					sb.Append(",");
				}
				
			sb.Append("WaitSeconds:" + WaitSeconds.ToString());
			sb.Append(",");
			
			// WaitSeconds is always followed by a comma, so this trim always removes one.
			if(sb[sb.Length-1] == ',') sb.Remove(sb.Length-1,1);
			sb.Append("}");
			return sb.ToString();
		}
		
		/// <summary>
		/// Empty because there are no repeated fields to reset before a read.
		/// </summary>
		private void ClearArray()
		{
			
		}

		#endregion
	}
	#endregion
}
