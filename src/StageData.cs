/*
 * Serializable record of the saved game state, every value held as a string: mode, current, sound
 * and vibration, a cleared flag for each of stages 1 to 15, and a time text for AI mode and each
 * stage. DataModeler fills the defaults and stores an array of these through SecureStore's
 * BinaryFormatter, which writes the properties' backing fields by name, so renaming a property
 * stops earlier saves from loading.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class StageData 
{
	public StageData() {}
	public string mode { get; set; }
	public string current { get; set; }
	public string sound { get; set; }
	public string vibration { get; set; }
	public string stage1clear { get; set; }
	public string stage2clear { get; set; }
	public string stage3clear { get; set; }
	public string stage4clear { get; set; }
	public string stage5clear { get; set; }
	public string stage6clear { get; set; }
	public string stage7clear { get; set; }
	public string stage8clear { get; set; }
	public string stage9clear { get; set; }
	public string stage10clear { get; set; }
	public string stage11clear { get; set; }
	public string stage12clear { get; set; }
	public string stage13clear { get; set; }
	public string stage14clear { get; set; }
	public string stage15clear { get; set; }
	/// <summary>
	/// Holds labelled text such as "AI Mode : 0", not a bare number.
	/// </summary>
	public string aitime { get; set; }
	public string stage1time { get; set; }
	public string stage2time { get; set; }
	public string stage3time { get; set; }
	public string stage4time { get; set; }
	public string stage5time { get; set; }
	public string stage6time { get; set; }
	public string stage7time { get; set; }
	public string stage8time { get; set; }
	public string stage9time { get; set; }
	public string stage10time { get; set; }
	public string stage11time { get; set; }
	public string stage12time { get; set; }
	public string stage13time { get; set; }
	public string stage14time { get; set; }
	public string stage15time { get; set; }
}
