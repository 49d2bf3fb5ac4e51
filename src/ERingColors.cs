/*
 * Names the eight ring colours, from Red through violet.
 */
using UnityEngine;


public enum ERingColors
{
    Red,
    Green,
    Blue,
    Pink,
    Cyan,
    Orange,
    Yellow,
    violet
}
