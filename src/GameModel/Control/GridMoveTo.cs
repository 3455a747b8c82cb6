using UnityEngine;
using Proto.GameModel;
using GameModel.Data;

namespace GameModel.Control
{
	/// <summary>
	/// 远程控制的格子接口
	/// </summary>
	public class GridMoveTo : RemoteMove
	{

	}	
}
