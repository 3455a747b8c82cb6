/*
 * Holds one protobuf field, CreateSceneBlockCount, and also looks up default equipment. Reading
 * goes from a byte range to a MemoryStream, then a ProtoReader, then a loop over field headers.
 * Writing emits the field only if its setter has run, as recorded in the inherited memberSets
 * counts. The constructor publishes each new object as the static Instance. The equipment helpers
 * walk an avatar's DefaultEquips list and resolve each EquipReplaceData.Type through
 * DataManager.FindEquipType, either for one matching part or for every entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class GameConfigData : ProtoObject
	{
		#region Defensive

		private int _createsceneblockcount;
		public int CreateSceneBlockCount
		{
			get
			{
				return _createsceneblockcount;
			}
			// Every assignment, even of 0 or of the same value, bumps memberSets[1]. WriteTo
			// checks only that the key is present, not the stored value, when deciding whether to
			// emit field 1.
			set
			{
				_createsceneblockcount = value;
				if(!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1]++;
				}
			}
		}
		#endregion


		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (var stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom(stream);
			}
		}

		public override void ReadFrom(Stream stream)
		{
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}

		/// <summary>
		/// This loop does not reset memberSets, so a field marked before a read stays marked even
		/// if the new input lacks it.
		/// </summary>
		public void ReadFrom(ProtoReader reader)
		{
			this.ClearArray();
			int i;
			// Field header 0 marks end of input; unknown field numbers are skipped.
			while ((i = reader.ReadFieldHeader()) != 0)
			{
				switch (i)
				{					
					case 1:
						this.CreateSceneBlockCount = reader.ReadInt32();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}

		public override void WriteTo(Stream stream)
		{
			var writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}
		public void WriteTo(ProtoWriter writer)
		{

			// An unset field is left out of the output entirely, so a reader gets the default 0
			// rather than an explicit value.
			if(memberSets.ContainsKey(1)) 
			{
				ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.CreateSceneBlockCount, writer);
			}
		}

		public override string ToString()
		{
			StringBuilder main = new StringBuilder();
			main.Append("{");
			
			main.Append("CreateSceneBlockCount:" + this.CreateSceneBlockCount);
			main.Append(",");
			// Trims the trailing separator, so the result reads {CreateSceneBlockCount:3} rather
			// than {CreateSceneBlockCount:3,}.
			if(main[main.Length-1] == ',') 
			{
				main.Remove(main.Length-1, 1);
			}
			main.Append("}");
			return main.ToString();
		}

		private void ClearArray()
		{
		}

		#region Singleton
		private static GameConfigData _instance = null;
		public static GameConfigData Instance
		{
			get { return _instance; }
			private set { _instance = value; }
		}

		/// <summary>
		/// Each construction overwrites Instance, so it holds the latest GameConfigData built, or
		/// null before any is built.
		/// </summary>
		public GameConfigData()
		{
			Instance = this;
		}
		#endregion

		/// <summary>
		/// Returns the equip type of the first DefaultEquips entry whose Part matches. Later
		/// entries for the same part are ignored, and null comes back when the avatar has no list
		/// or no matching entry.
		/// </summary>
		public EquipTypeData GetDefaultEquipType(global::GameModel.Control.ActorBase ab, EquipPart part)
		{
			if(ab.AvatarTypeData.DefaultEquips != null) 
			{
				for(int i = 0; i < ab.AvatarTypeData.DefaultEquips.Count; i++) 
				{
					EquipReplaceData erd = ab.AvatarTypeData.DefaultEquips[i];
					if(erd.Part == part)
                    {
						EquipTypeData etd = global::GameModel.Data.DataManager.FindEquipType(erd.Type);
						return etd;

					}
				}
			}

			return null;
		}

		/// <summary>
		/// Resolves every entry in list order, one result per entry, so duplicates are kept and
		/// each FindEquipType result is added unchanged. A null DefaultEquips gives an empty list.
		/// </summary>
		public List<EquipTypeData> GetAllDefaultEquipType1(AvatarTypeData ab)
        {
			List<EquipTypeData> result = new List<EquipTypeData>();
			if (ab.DefaultEquips != null)
			{
				for (int i = 0; i < ab.DefaultEquips.Count; i++)
				{
					EquipReplaceData erd = ab.DefaultEquips[i];
					result.Add(global::GameModel.Data.DataManager.FindEquipType(erd.Type));
				}
			}
			return result;
		}

		/// <summary>
		/// Takes the role found by FindRoleType(10001) and its MaleAvatar, and returns an empty
		/// list when the avatar lookup yields null.
		/// </summary>
		public List<EquipTypeData> GetBoyDefaultEquipType()
        {
			List<EquipTypeData> result = new List<EquipTypeData>();

			RoleTypeData rtd = global::GameModel.Data.DataManager.FindRoleType(10001);            
			AvatarTypeData atd = global::GameModel.Data.DataManager.FindAvatarTypeData(rtd.MaleAvatar);

			if (atd != null)
			{

				for (int i = 0; i < atd.DefaultEquips.Count; i++)
				{
					EquipReplaceData erd = atd.DefaultEquips[i];
					result.Add(global::GameModel.Data.DataManager.FindEquipType(erd.Type));
				}
			}
			return result;
		}

		/// <summary>
		/// Mirrors GetBoyDefaultEquipType but follows the role's FemaleAvatar.
		/// </summary>
		public List<EquipTypeData> GetGirlDefaultEquipType()
		{
			List<EquipTypeData> result = new List<EquipTypeData>();

            RoleTypeData rtd = global::GameModel.Data.DataManager.FindRoleType(10001);
			AvatarTypeData atd = global::GameModel.Data.DataManager.FindAvatarTypeData(rtd.FemaleAvatar);

			if (atd != null)
			{
				for (int i = 0; i < atd.DefaultEquips.Count; i++)
				{
					EquipReplaceData erd = atd.DefaultEquips[i];
					result.Add(global::GameModel.Data.DataManager.FindEquipType(erd.Type));
				}
			}
			return result;
		}

		public EquipTypeData GetDefaultEquipType(Gender sex, EquipPart part)
		{
			AvatarTypeData atd = null;

			//Default character rtd == 10001
			RoleTypeData rtd = global::GameModel.Data.DataManager.FindRoleType(10001);


			// Any value other than Gender.男 takes the FemaleAvatar branch.
			if (sex == Gender.男)
			{
				atd = global::GameModel.Data.DataManager.FindAvatarTypeData(rtd.MaleAvatar);
			}
			else
			{
				atd = global::GameModel.Data.DataManager.FindAvatarTypeData(rtd.FemaleAvatar);
			}

			if (atd.DefaultEquips != null)
			{
				for (int i = 0; i < atd.DefaultEquips.Count; i++)
				{
					EquipReplaceData erd = atd.DefaultEquips[i];
					if (erd.Part == part)
					{
						EquipTypeData etd = global::GameModel.Data.DataManager.FindEquipType(erd.Type);
						return etd;
					}
				}
			}

			return null;
		}
	}
}
