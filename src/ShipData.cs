/*
 * Ship stat asset. health and shield are the maximums Ship clamps to, bandwidth sets the per-round
 * icons, and restoreCost prices respawning a lost ship.
 */
using UnityEngine;

public class ShipData : ScriptableObject
{
    public string displayName;
    public int health;
    public int shield;
    public int damage;
    public int bandwidth;
    public int restoreCost;
    public GameObject shipGraphic;
    public bool isMothership;
    public bool isTerrain;
    public bool onlyShootForward;
    public bool doubleTap;
    public bool scoutMove;
    public bool noDamageDegrade;
    public string shipInfo;
}
