/*
 * Runs a card's transmissions on a ship as a chain of coroutines, one card at a time, guarded by
 * the processing flag. HandleCard starts ProcessCard only when idle. ProcessCard plays the
 * transmit effect, waits, runs a scout move first if the ship has one, then runs transmissions
 * while bandwidth and the list last. Each transmission type starts an animation on the ship's
 * graphics, polls its processing flag until it clears, then applies the result. Once the card
 * finishes, dead ships and terrain are destroyed and dead players are culled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ShipManager : MonoBehaviour
{
    public static ShipManager instance;
    public bool processing;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns false instead of queuing when a card is already running, so callers must handle a
    /// rejected card.
    /// </summary>
    public bool HandleCard(CardData cardData, Ship ship)
    {
        if (!processing)
        {
            StartCoroutine(ProcessCard(cardData, ship));
            return true;
        }else
        {
            return false;
        }
    }

    private IEnumerator ShowTransmit(Ship ship)
    {
        // Sends three transmit pulses from the mothership to the ship, 0.1 s apart. With no owner
        // or no mothership, nothing is shown and the coroutine ends at once.
        if (ship.owner != null)
        { 
            Ship mothership = ship.owner.GetMothership();
            if (mothership != null)
            {
                Vector3 startPos = mothership.transform.position;
                Vector3 endPos = ship.transform.position;
                GameObject transmitObj = Instantiate(ShipConfig.instance.transmitPrefab, startPos, Quaternion.identity);
                transmitObj.GetComponent<TweenToTarget>().Tween(startPos, endPos);
                yield return new WaitForSeconds(0.1f);
                transmitObj = Instantiate(ShipConfig.instance.transmitPrefab, startPos, Quaternion.identity);
                transmitObj.GetComponent<TweenToTarget>().Tween(startPos, endPos);
                yield return new WaitForSeconds(0.1f);
                transmitObj = Instantiate(ShipConfig.instance.transmitPrefab, startPos, Quaternion.identity);
                transmitObj.GetComponent<TweenToTarget>().Tween(startPos, endPos);
                yield return new WaitForSeconds(0.1f);
            }
        }

    }

    private IEnumerator ProcessCard(CardData cardData, Ship ship)
    {
        processing = true;
        int index = 0;
        // ShowTransmit runs alongside and is not awaited; the fixed 0.8 s wait is what delays the
        // card's effects.
        StartCoroutine(ShowTransmit(ship));
        yield return new WaitForSeconds(0.8f);
        SoundConfig.instance.PlaySound(SoundConfig.Sound.Acknolwedge);

        if (ship.shipData.scoutMove)
        {
            // Lowering bandwidthUsed first gives the scout move an extra unit of bandwidth,
            // matching the extra unit CreatePrediction adds to bandwidthLeft.
            ship.bandwidthUsed--;
            yield return StartCoroutine(ProcessTransmission(ShipConfig.GetScoutMoveTransmission(), ship));
        }
        // The loop stops when the ship is gone, its bandwidth is spent, or the card has no more
        // transmissions, whichever comes first.
        while (ship != null && ship.bandwidthUsed < ship.shipData.bandwidth && index < cardData.transmissionData.Count)
        {
            yield return StartCoroutine(ProcessTransmission(cardData.transmissionData[index], ship));
            index++;
        }
        // Cleanup runs only after every transmission has resolved, so ships marked dead partway
        // through a card stay in the fleet lists until here.
        CullDeadShips();
        PlayerManager.instance.CullDeadPlayers();
        processing = false;
    }

    private void CullDeadShips()
    {
        foreach (GamePlayer player in PlayerManager.instance.players)
        {
            for (int i = player.playerFleet.fleet.Count - 1; i >= 0; i--)
            {
                if (player.playerFleet.fleet[i].dead)
                {
                    // Dead ships other than motherships have their data queued for respawn before
                    // their object is destroyed.
                    if (!player.playerFleet.fleet[i].shipData.isMothership)
                    {
                        player.playerFleet.AddShipToRespawnQueue(player.playerFleet.fleet[i].shipData);
                    }
                    Destroy(player.playerFleet.fleet[i].gameObject);
                }
            }
        }
        for (int i = MapManager.instance.mapTerrain.Count - 1; i >= 0; i--)
        {
            // Terrain entries may already be null, so they are checked before dead is read.
            if (MapManager.instance.mapTerrain[i] != null && MapManager.instance.mapTerrain[i].dead)
            {
                Destroy(MapManager.instance.mapTerrain[i].gameObject);
            }
        }
    }

    private IEnumerator ProcessTransmission(TransmissionData transmissionData, Ship ship)
    {
        if (transmissionData.Type == TransmissionData.TransmissionType.Attack)
        {
            yield return StartCoroutine(ProcessAttackTransmission((TransmissionData_Attack)transmissionData, ship));
        } else if (transmissionData.Type == TransmissionData.TransmissionType.Move)
        {
            yield return StartCoroutine(ProcessMoveTransmission((TransmissionData_Move)transmissionData, ship));
        } else if (transmissionData.Type == TransmissionData.TransmissionType.Shield)
        {
            yield return StartCoroutine(ProcessShieldTransmission((TransmissionData_Shield)transmissionData, ship));
        } else if (transmissionData.Type == TransmissionData.TransmissionType.Draw)
        {
            yield return StartCoroutine(ProcessCardDrawTransmission((TransmissionData_DrawCard)transmissionData, ship));
        }
        // Bandwidth is charged after the transmission resolves, and is skipped if the ship was
        // destroyed during it.
        if (ship != null)
        {
            ship.UseBandwidth();
        }

    }

    private IEnumerator ProcessAttackTransmission(TransmissionData_Attack attack, Ship attacker)
    {
        int count = attacker.shipData.doubleTap ? 2 : 1; //Some ships will attack twice.
        for (int i = 0; i < count; i++)
        {
            // Each doubleTap repeat builds fresh results, so the second shot is computed from the
            // state the first shot left.
            List<AttackResult> attackResults = new List<AttackResult>();
            foreach (ShipConfig.Direction dir in attack.Attacks)
            {
                // Ships flagged onlyShootForward ignore every direction in the attack except
                // Forward.
                if (dir == ShipConfig.Direction.Forward || !attacker.shipData.onlyShootForward)
                {
                    attackResults.Add(ShipOrderHelper.DetermineAttackResult(attacker, dir));
                }
            }
            attacker.shipGraphics.StartCoroutine(attacker.shipGraphics.ShowAttack(attackResults));

            //Wait for the attack to finish
            while (attacker != null && attacker.shipGraphics.processing)
            {
                yield return null;
            }

            // Results are applied only after the animation ends, so damage lands after the
            // visuals.
            foreach (AttackResult attackResult in attackResults)
            {
                ShipOrderHelper.ProcessAttackResult(attackResult);
            }
        }

    }

    private IEnumerator ProcessMoveTransmission(TransmissionData_Move move, Ship mover)
    {

        // The move is computed from the ship's current grid position and facing before animating,
        // then applied once the animation stops.
        MoveResult moveResult = ShipOrderHelper.DetermineMoveResult(mover.gridLocation.location, mover.direction, move.Movement, mover);
        mover.shipGraphics.StartCoroutine(mover.shipGraphics.ShowMove(moveResult));

        //Wait for the move to finish
        while (mover != null && mover.shipGraphics.processing)
        {
            yield return null;
        }

        ShipOrderHelper.ProcessMoveResult(moveResult);
    }

    private IEnumerator ProcessShieldTransmission(TransmissionData_Shield shield, Ship shielder)
    {
        shielder.shipGraphics.StartCoroutine(shielder.shipGraphics.ShowShieldBuff());
        while (shielder != null && shielder.shipGraphics.processing)
        {
            yield return null;
        }
        shielder.AddShields(shield.shieldAmount);
    }

    private IEnumerator ProcessCardDrawTransmission(TransmissionData_DrawCard draw, Ship drawer)
    {
        drawer.shipGraphics.StartCoroutine(drawer.shipGraphics.ShowDrawCard());
        while (drawer != null && drawer.shipGraphics.processing)
        {
            yield return null;
        }
        // Cards go into the deck of the player who owns the ship.
        drawer.owner.player.playerDeck.DrawCardFromTransmission(draw.drawAmount);
    }
}
