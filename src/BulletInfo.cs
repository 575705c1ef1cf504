/*
 * Carries a single charge count, given when the object is built.
 */
using UnityEngine;

public class BulletInfo
{
    public int chargeCount;

    public BulletInfo(int chargeCount)
    {
        this.chargeCount = chargeCount;
    }
}
