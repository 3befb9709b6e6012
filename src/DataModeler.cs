/*
 * Keeps the game's saved progress, an array of STAGE_MAX StageData records stored through
 * SecureStore under the PlayerPrefs key "StageData". InitalizeGameData wipes PlayerPrefs and
 * writes the defaults, IsSecureData reports whether that key exists, and LoadStages and SaveStages
 * read and write the array. The string helpers forward number parsing to SecureStore.
 */
using UnityEngine;


using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

public class DataModeler : MonoBehaviour {
		
	public const int STAGE_MAX = 1;
        
    const string STAGE_BASE_PATH = "Game/Stage/Stage";
		
	public static int ConvStrToInt(string strText)		
	{
		return SecureStore.ConvertStrToInt(strText);			
	}

	public static float ConvStrToFloat(string strText)
	{
		return SecureStore.ConvertStrToFloat(strText);			
	}

	/// <summary>
	/// Reads elements 0, 1 and 2 as x, y and z, so a shorter array throws IndexOutOfRangeException;
	/// each element goes through ConvStrToFloat, which strips non-numeric characters before
	/// parsing.
	/// </summary>
	public static Vector3 ConvStrToPos(string[] pos)
	{
		float x = ConvStrToFloat(pos[0]);
		float y = ConvStrToFloat(pos[1]);
		float z = ConvStrToFloat(pos[2]);

		return new Vector3(x, y, z);
	}

	public static void InitalizeGameData()
	{
		StageData[] stageData = new StageData[STAGE_MAX];

		// Deletes every PlayerPrefs key, not only "StageData", before the defaults are written.
		SecureStore.ClearAll();

		stageData[0] = new StageData();

		stageData[0].mode = "0";
		stageData[0].current = "0";
		stageData[0].sound = "1";
		stageData[0].vibration = "1";
		stageData[0].stage1clear = "0";
		stageData[0].stage2clear = "0";
		stageData[0].stage3clear = "0";
		stageData[0].stage4clear = "0";
		stageData[0].stage5clear = "0";
		stageData[0].stage6clear = "0";
		stageData[0].stage7clear = "0";
		stageData[0].stage8clear = "0";
		stageData[0].stage9clear = "0";
		stageData[0].stage10clear = "0";
		stageData[0].stage11clear = "0";
		stageData[0].stage12clear = "0";
		stageData[0].stage13clear = "0";
		stageData[0].stage14clear = "0";
		stageData[0].stage15clear = "0";
        // Time entries are stored as labelled text, for example "Stage3 : 0", rather than as bare
        // numbers.
        stageData[0].aitime = "AI Mode : 0";
		stageData[0].stage1time = "Stage1 : 0";
		stageData[0].stage2time = "Stage2 : 0";
		stageData[0].stage3time = "Stage3 : 0";
		stageData[0].stage4time = "Stage4 : 0";
		stageData[0].stage5time = "Stage5 : 0";
		stageData[0].stage6time = "Stage6 : 0";
		stageData[0].stage7time = "Stage7 : 0";
		stageData[0].stage8time = "Stage8 : 0";
		stageData[0].stage9time = "Stage9 : 0";
		stageData[0].stage10time = "Stage10 : 0";
		stageData[0].stage11time = "Stage11 : 0";
		stageData[0].stage12time = "Stage12 : 0";
		stageData[0].stage13time = "Stage13 : 0";
		stageData[0].stage14time = "Stage14 : 0";
		stageData[0].stage15time = "Stage15 : 0";

		SaveStages(stageData);
	}
    
    public static bool IsSecureData()
	{
		string[] arrayPref = {
			"StageData"
		};

		int nCount = 0;

		foreach (string strKey in arrayPref) {
			if (PlayerPrefs.HasKey (strKey)) {
				nCount++;
			}
		}

		// True only when every key in arrayPref exists; with the single "StageData" key this means
		// a saved record is present.
		return nCount < arrayPref.Length ? false : true;
	}
    
    public static StageData[] LoadStages()
	{	
		// SecureStore.Load returns default(T) for a missing key, which is null for this array
		// type, so callers get null rather than an exception.
		StageData[] stageData = SecureStore.Load<StageData[]>("StageData");	

		return stageData;
	}
	
	public static void SaveStages(StageData[] stageData)
	{
		SecureStore.Save ("StageData", stageData);	
	}
}
