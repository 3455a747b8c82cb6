/*
 * Text language options; None is 0, so an unset value reads as None.
 */
#region Using Statements
using UnityEngine;

#endregion

public enum TextType
{
    None = 0,
    Chinese = 1,
    English = 2
}
