/*
 * Two-value mode setting, marked serializable for stored data.
 */
using UnityEngine;
[System.Serializable]
public enum TweakMode
{
/// <summary>
/// Implicit values: Simple is 0, Advanced is 1.
/// </summary>
Simple,Advanced
}
