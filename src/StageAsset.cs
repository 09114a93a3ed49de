/*
 * Serializable stage description kept as a ScriptableObject resource: a floor gimmick per cell,
 * per-type panel counts, a bomb-cube flag and hint placements, all read by the stage loader.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Parse;

public class StageAsset : ScriptableObject
{
	public static readonly int VERSION = 1;

	[Serializable]
	public class PanelData
	{
		public int num;

		public PanelData()
		{
			num = 0;
		}
	}

	[Serializable]
	public class StageData
	{
		public Define.Gimmick Type = Define.Gimmick.Normal;

		public StageData( Define.Gimmick type )
		{
			Type = type;
		}
	}

	[Serializable]
	public class HintData
	{
		public Position Pos;
		public Define.Gimmick Type = Define.Gimmick.Invalid;

		public HintData( Define.Gimmick type, Position pos )
		{
			Type = type;
			Pos = pos.Clone();
		}
	}

	[Serializable]
	public class Asset
	{
		public int Version = StageAsset.VERSION;
		public bool IsBombCube;
		/// <summary>
		/// Indexed by Define.Panel; each num is the count of that panel type.
		/// </summary>
		public PanelData[] Panel;
		/// <summary>
		/// One entry per cell in row-major order; the loader reads cell (x, y) at index y * FLOOR_X
		/// + x.
		/// </summary>
		public StageData[] Floor;
		public List< HintData > Hint;
	}

	public Asset Data;

}
