/*
 * Serializable holder for sound and vibration settings, both kept as strings.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class OptionData 
{
	public OptionData() {}
	public string sound { get; set; }
	public string vibration { get; set; }
}
