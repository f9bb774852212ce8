/*
 * Two-value mode setting, Basic or Complex, marked serializable.
 */
using UnityEngine;
[System.Serializable]
public enum TweakMode34
{
/// <summary>
/// Implicit values: Basic is 0, Complex is 1.
/// </summary>
Basic,Complex
}
