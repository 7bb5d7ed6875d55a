/*
 * Manages one player's ships. SpawnFleet places each fleetData entry at the player's anchor cell
 * plus a per-slot offset, and Ship.Initialize adds each ship to fleet through RegisterShip. At
 * every round start, bandwidth resets and shields regenerate. GetNextShip cycles through the
 * fleet, skipping the mothership, and discarded cards are banked toward restoring the first lost
 * ship beside the mothership.
 */
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFleet : MonoBehaviour
{
    public List<Ship> fleet;
    public List<ShipData> fleetData;

    public List<ShipData> lostShips;

    /// <summary>
    /// Anchor cell for each player, indexed by player.playerNum along with PlayerSpawnDirections.
    /// </summary>
    public static Vector2Int[] PlayerSpawnLocations = new Vector2Int[] { new Vector2Int(12, 4),
                                                                      new Vector2Int(12, 20),
                                                                      new Vector2Int(4, 12),
                                                                      new Vector2Int(20, 12)};

    public static ShipConfig.Direction[] PlayerSpawnDirections = new ShipConfig.Direction[] {ShipConfig.Direction.Forward,
                                                                                            ShipConfig.Direction.Back,
                                                                                            ShipConfig.Direction.Left,
                                                                                            ShipConfig.Direction.Right };

    /// <summary>
    /// Per-slot offsets, passed with the player's direction to ShipConfig.DetermineDirection and
    /// then added to the anchor. fleetData may hold at most eight ships, one per entry.
    /// </summary>
    public static Vector2Int[] RelativeSpawningLocations = new Vector2Int[] { new Vector2Int(0, 0),
                                                                             new Vector2Int(0, 3),
                                                                             new Vector2Int(-2, 3),
                                                                             new Vector2Int(2, 3),
                                                                             new Vector2Int(-1, 5),
                                                                             new Vector2Int(1, 5),
                                                                             new Vector2Int(-1, 2),
                                                                             new Vector2Int(1, 2)};


    /// <summary>
    /// Cards banked toward the first queued ship's restoreCost.
    /// </summary>
    public int amountSaved;

    public GamePlayer player { get; private set; }

    void Awake()
    {
        player = GetComponent<GamePlayer>();
        player.OnStartRound += RefreshFleet;
    }
    void RefreshFleet()
    {
        foreach (var ship in fleet)
        {
            ship.RefreshBandwidth();
            // Shields regain ShipConfig's shieldsPerRound, capped at each ship's maximum inside
            // RegenerateShields.
            ship.RegenerateShields(ShipConfig.instance.shieldsPerRound);
        }
    }

    public void RegisterShip(Ship ship)
    {
        fleet.Add(ship);
    }

    public void UnregisterShip(Ship ship)
    {
        fleet.Remove(ship);
    }

    public void SpawnFleet()
    {
        for(int i = 0; i < fleetData.Count; i++)
        {
            SpawnShip(fleetData[i], PlayerSpawnLocations[player.playerNum] + ShipConfig.DetermineDirection(RelativeSpawningLocations[i], PlayerSpawnDirections[player.playerNum]));
        }
    }

    public void SpawnShip(ShipData shipData, Vector2 location)
    {
        GameObject ship = Instantiate(ShipConfig.instance.shipShellPrefab, MapManager.instance.GetGridEntry(location).transform.position, Quaternion.identity);

        ship.GetComponent<Ship>().Initialize(this, shipData, location);
    }

    public Ship GetNextShip(Ship selectedShip, int direction)
    {
        if(fleet.Count == 0)
        {
            return null;
        }
        if(selectedShip == null)
        {
            // With no valid selection, the search starts at index 0.
            return NotMothership(direction, 0);
        }
        int index = fleet.IndexOf(selectedShip);
        if(index == -1)
        {
            return NotMothership(direction, 0);
        }
        // Wraps at both ends: with 4 ships, index 3 plus 1 becomes 0, and index 0 minus 1 becomes
        // 3.
        index += direction;
        if (index >= fleet.Count)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = fleet.Count - 1;
        }
        return NotMothership(direction, index);
    }

    public void RecycleCards(int amount)
    {
        if(lostShips.Count > 0)
        {
            // Savings are capped at the cost. For example, restoreCost 5 with 3 saved and 4
            // recycled gives 5 and triggers a restore. With an empty queue, the count is not
            // banked.
            amountSaved = Mathf.Min(amountSaved + amount, lostShips[0].restoreCost);
            if(amountSaved >= lostShips[0].restoreCost)
            {
                RestoreFirstShipInQueue();
            }
        }
    }

    public void AddShipToRespawnQueue(ShipData shipData)
    {
        lostShips.Add(shipData);
    }

    void RestoreFirstShipInQueue()
    {
        ShipData shipToRestore = lostShips[0];

        GridEntry location = FindSpawnLocation();
        // If no free cell exists, the ship stays queued and amountSaved stays at its cap, so the
        // next RecycleCards call retries.
        if(location != null && location.occupier == null)
        {
            amountSaved = 0;
            SpawnShip(shipToRestore, location.location);
            lostShips.RemoveAt(0);
        }
    }

    Ship NotMothership(int direction, int index)
    {
        // A mothership at index is skipped by stepping again in the same direction through
        // GetNextShip.
        return fleet[index].shipData.isMothership ? GetNextShip(fleet[index], direction) : fleet[index];
    }

    public Ship GetMothership()
    {
        // Returns the first fleet ship flagged as mothership, or null when there is none.
        return fleet.Find(x => x.shipData.isMothership);
    }

    GridEntry FindSpawnLocation()
    {
        Ship mothership = GetMothership();

        if(mothership == null)
        {
            return null;
        }
        var usable = new List<GridEntry>();
        var allEntries = MapManager.instance.grid;
        int maxX = allEntries.GetLength(0);
        int maxY = allEntries.GetLength(1);
        GridEntry currentEntry;
        for(int x = 0; x < maxX; x++)
        {
            for(int y = 0; y < maxY; y++)
            {
                currentEntry = allEntries[x,y];
                // A Manhattan distance below 2 covers the mothership's cell and its four
                // orthogonal neighbours. Occupied cells are skipped, including the mothership's
                // own.
                if((Mathf.Abs(currentEntry.x - mothership.gridLocation.x) + Mathf.Abs(currentEntry.y - mothership.gridLocation.y)) < 2 && currentEntry.occupier == null)
                {
                    usable.Add(currentEntry);
                }
            }
        }
        if(usable.Count > 0)
        {
            return usable[UnityEngine.Random.Range(0, usable.Count)];
        }
        return null;
    }
}
