#region Using Statements
using ACTContants;
using UIFramework;
using UnityEngine;

#endregion

/// <summary>
/// Zero means no language is set.
/// </summary>
public enum TextType
{
    None = 0,
    Chinese = 1,
    English = 2
}
