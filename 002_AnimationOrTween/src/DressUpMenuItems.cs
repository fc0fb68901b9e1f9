/*
 * Flag set naming dress-up menu sections; All (15) equals 1|2|4|8 combined.
 */
using UnityEngine;
using System;

[Flags]
[Serializable]
public enum DressUpMenuItems
{
    Dress = 1 << 0,
    Tiara = 1 << 1,
    Necklace = 1 << 2,
    Shoes = 1 << 3,
        
    All = 15
}
