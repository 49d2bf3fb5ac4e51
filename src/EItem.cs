/*
 * Names three ring item kinds: RingS, RingM and RingL.
 */
using UnityEngine;

public enum EItem
{
    RingS,
    RingM,
    RingL,
}
