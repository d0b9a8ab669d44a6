/*
 * Holds Diff (default 4) and Mode in static fields kept only in memory, not saved. Tutorial is
 * stored in PlayerPrefs under "Tutorial" and reads 1 when never set. All the enums below are
 * byte-backed.
 */
using UnityEngine;

public class WJData : MonoBehaviour 
{
		static GameMode mode;
		private static int diff = 4; // default 4 

		public static int Diff 
		{
				get { return diff; }	
		}

		public static int Tutorial 
		{
				set { PlayerPrefs.SetInt("Tutorial", value); }	
				get { return PlayerPrefs.GetInt("Tutorial", 1); }	
		}

		public static void SetDiff(int tempDiff)
		{
				diff = tempDiff;
		}
			
		public static void SetMode(GameMode tempMode)
		{
				mode = tempMode;
		}

		public static GameMode Mode 
		{
				get { return mode; }	
		}
}

public enum ColorRaw : byte {
		Normal,
		One,
		Two
}

public enum GameMode : byte
{
		None,
		Distance,
		Time,
		Run
}

public enum NumberMethod : byte
{
		Multiply,
		Division
}

public enum NumberMode : byte
{
		M2,
		D2,
		Random
}

public enum State : byte
{
		None,
		True,
		False
}
