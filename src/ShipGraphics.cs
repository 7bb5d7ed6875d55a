/*
 * Plays a ship's visuals as coroutines: spawn and death scaling by curves, weapon fire, move
 * steps, and effect prefabs for shield loss, heals, buffs and card draws. The public coroutines
 * set processing while they run, so callers can wait on it. The Ship is found lazily on a parent.
 * Movement is applied to the ship's transform, and turning is applied to this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipGraphics : MonoBehaviour
{
    public SpriteRenderer ShipRenderer;
    public List<Sprite> FactionSprites;

    AttackHandler attackHandler;
    public bool processing;

    Ship ship;
    private Ship Ship
    {
        get
        {
            if (ship == null) ship = this.GetComponentInParent<Ship>();
            return ship;
        }
    }

    public bool showDestroyed;

    private void Awake()
    {
        attackHandler = this.GetComponentInChildren<AttackHandler>();
    }

    /// <summary>
    /// Scales by the spawnSize curve over spawnDuration seconds, then restores startScale exactly
    /// so that the curve's last sampled value does not stick.
    /// </summary>
    IEnumerator Start()
    {
        Vector3 startScale = this.transform.localScale;

        float timePassed = 0;
        while (timePassed < ShipConfig.instance.spawnDuration)
        {
            timePassed += Time.deltaTime;
            this.transform.localScale = startScale * ShipConfig.instance.spawnSize.Evaluate(timePassed / ShipConfig.instance.spawnDuration);
            yield return null;
        }
        this.transform.localScale = startScale;

        yield break;
    }

    /// <summary>
    /// Reads shield and health before this damage is subtracted. A hit that empties a raised shield
    /// shows the shield-down effect. A hit that takes an unshielded ship to zero plays the death
    /// animation. Zero or negative damage shows the healed effect.
    /// </summary>
    void ShowAttackResultsEffects(AttackResult attackResult)
    {
        if (attackResult.damageDone > 0)
        {
            if(this.Ship.currentShield > 0 && this.Ship.currentShield - attackResult.damageDone <= 0)
            {
                Instantiate(ShipConfig.instance.shieldDownPrefab, this.transform.position, Quaternion.identity);
            }
            else if(this.Ship.currentShield == 0 && this.ship.currentHealth > 0 && this.Ship.currentHealth - attackResult.damageDone <= 0)
            {
                StartCoroutine(ShowDestroyed());
            }
        }
        else
        {
            Instantiate(ShipConfig.instance.healedPrefab, this.transform.position, Quaternion.identity);
        }
    }

    public IEnumerator ShowAttack(List<AttackResult> attackResults)
    {
        processing = true;
        bool usedAnAttack = false;

        foreach(AttackResult result in attackResults)
        {
            // A result whose end square equals its start, as with an attack that found no path,
            // fires nothing.
            if(result.startSquare != result.endSquare)
            {
                // Waits for each shot to finish before showing its hit effects, so shots resolve
                // one after another.
                yield return attackHandler.StartCoroutine(attackHandler.FireWeapon(Ship, MapManager.instance.GetGridEntry(result.endSquare)));

                if(result.hitShip != null)
                {
                    result.hitShip.GetComponentInChildren<ShipGraphics>().ShowAttackResultsEffects(result);
                }

                usedAnAttack = true;
            }
        }

        // The 0.2 s pause is added only when at least one shot fired.
        if (usedAnAttack)
        {
            yield return new WaitForSeconds(0.2f);
        }
        attackHandler.ResetTurret();
        processing = false;

        yield break;


    }

    public IEnumerator ShowMove(MoveResult moveResult)
    {
        processing = true;

        // Each step lerps the ship to the next cell and slerps this object's rotation to the
        // step's facing over 0.2 s. Both are then snapped to their targets, because the last
        // interpolated frame can stop short of t = 1.
        for (int i = 0; i < moveResult.moveTargets.Count; i++)
        {
            float timePassed = 0;
            Quaternion currentRot = transform.rotation;
            Quaternion targetRot = ShipConfig.instance.GetShipRotation(moveResult.directionsAtMove[i]);

            Vector3 currentPos = Ship.transform.position;
            Vector3 targetPos = MapManager.instance.GetGridEntry(moveResult.moveTargets[i]).transform.position;
            while (timePassed <= 0.2f)
            {
                Ship.transform.position = Vector2.Lerp(currentPos, targetPos, timePassed / 0.2f);
                this.transform.rotation = Quaternion.Slerp(currentRot, targetRot, timePassed / 0.2f);
                timePassed += Time.deltaTime;
                yield return null;
            }

            Ship.transform.position = targetPos;
            this.transform.rotation = targetRot;
        }

        processing = false;
        yield break;
    }

    internal void AssignFaction(int faction, int factionCount)
    {
        if (ShipRenderer == null)
        {
            Debug.LogError("name of ship grpahic msising renderer: " + this.gameObject.name);
            return;
        }
            
        // A faction with no sprite in the list keeps the renderer's current sprite.
        if (faction < FactionSprites.Count)
        {
            ShipRenderer.sprite = FactionSprites[faction];
        }

        // Repeat players of one faction shift hue by 35 per repeat and lose a quarter of
        // saturation per repeat. Count 2 gives 35 and 0.75; count 3 gives 70 and 0.5.
        if(factionCount > 1 && ShipRenderer != null)
        {
            _2dxFX_ColorChange colorChange = ShipRenderer.gameObject.AddComponent<_2dxFX_ColorChange>();
            colorChange._HueShift = (factionCount - 1) * 35;
            colorChange._Saturation = 1 - ((factionCount - 1) * 0.25f);
        }
    }

    /// <summary>
    /// Attaches the buff effect to the ship and holds processing for 0.1 s.
    /// </summary>
    public IEnumerator ShowShieldBuff()
    {
        processing = true;
        GameObject shieldObj = Instantiate(ShipConfig.instance.shieldBuffPrefab, Ship.transform);
        shieldObj.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(0.1f);
        processing = false;
    }

    public void SetRotationByDirection(Vector2 direction)
    {
        this.transform.rotation = ShipConfig.instance.GetShipRotation(direction);
    }

    public IEnumerator ShowDrawCard()
    {
        processing = true;
        GameObject drawObj = Instantiate(ShipConfig.instance.drawEffectPrefab, Ship.transform);
        drawObj.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(0.1f);
        processing = false;
    }

    /// <summary>
    /// The showDestroyed flag makes the animation run only once, and the final curve scale is left
    /// in place.
    /// </summary>
    IEnumerator ShowDestroyed()
    {
        if (!showDestroyed)
        {
            showDestroyed = true;
            Vector3 startScale = this.transform.localScale;

            Instantiate(ShipConfig.instance.shipDestroyedPrefab, this.transform.position, Quaternion.identity);

            float timePassed = 0;
            while (timePassed < ShipConfig.instance.deathDuration)
            {
                timePassed += Time.deltaTime;
                this.transform.localScale = startScale * ShipConfig.instance.deathSize.Evaluate(timePassed / ShipConfig.instance.deathDuration);
                yield return null;
            }
        }
        
        yield break;
    }
    
}
