/*
 * Flag set naming carriage menu sections; All (7) equals 1|2|4 combined.
 */
using UnityEngine;
using System;

[Flags]
[Serializable]
public enum CarriageMenuItems
{
    Wheels  = 1 << 0,
    Body    = 1 << 1,
    Top     = 1 << 2,
        
    All = 7
}
