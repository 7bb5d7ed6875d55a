/*
 * Builds and owns the 2D array of cell objects indexed by integer x and y, and answers lookups by
 * rounding a Vector2 to the nearest cell. It also keeps a list of terrain ships. After CreateMap,
 * SpawnAsteroids scatters asteroid ships on cells that are in bounds and empty, and whose four
 * neighbours are too.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static MapManager instance;

    public GridEntry[,] grid;
    public List<Ship> mapTerrain;

    private void Awake()
    {
        instance = this;
    }
    
    public void RegisterTerrain(Ship ship)
    {
        mapTerrain.Add(ship);
    }

    public void UnregisterTerrain(Ship ship)
    {
        mapTerrain.Remove(ship);
    }

    public void CreateMap()
    {
        // Must run before any lookup, bounds check or SpawnAsteroids, as they all read grid.
        grid = new GridEntry[MapConfig.instance.gridWidth,MapConfig.instance.gridHeight];

        for (int i = 0; i < MapConfig.instance.gridWidth; i++)
        {
            for (int j = 0; j < MapConfig.instance.gridHeight; j++)
            {
                CreateGridEntry(i, j);
            }
        }
    }
    public void CreateGridEntry(int x, int y)
    {
        // spawn a square that represents the given point on the grid
        Vector3 spawnLoc = new Vector3(x * MapConfig.instance.gridDimension.x, y * MapConfig.instance.gridDimension.y);
        // Cell (x, y) sits at (x * gridDimension.x, y * gridDimension.y) in world space and keeps
        // the prefab's own rotation.
        GameObject grdEntry = Instantiate(MapConfig.instance.gridEntryPrefab, spawnLoc, MapConfig.instance.gridEntryPrefab.transform.rotation);

        grid[x,y] = grdEntry.GetComponent<GridEntry>();
        grid[x, y].SetPosition(x, y);
        grdEntry.transform.parent = this.transform;
    }

    /// <summary>
    /// Rounds each coordinate to the nearest integer, so (2.4, 3.6) reads cell (2, 4). Coordinates
    /// outside the array throw IndexOutOfRangeException, so CheckInBounds must pass first.
    /// </summary>
    public GridEntry GetGridEntry(Vector2 target)
    {
        return grid[Mathf.RoundToInt(target.x), Mathf.RoundToInt(target.y)];
    }
    public Ship GetOccupier(Vector2 target)
    {
        return grid[Mathf.RoundToInt(target.x), Mathf.RoundToInt(target.y)].occupier;
    }

    public void SpawnAsteroids()
    {
        // Get all open spaces
        // check none are adjacent
        List<GridEntry> checkedEntries = new List<GridEntry>();

        // Candidates are judged against the occupiers present before this method spawns anything.
        foreach (GridEntry gridEntry in grid)
        {
            if (CheckNoAdjacent(gridEntry))
            {
                checkedEntries.Add(gridEntry);
            }
        }

        foreach (GridEntry gridEntry in checkedEntries)
        {
            // Random.value lies in [0, 1], so a chance of 0 spawns nothing, and each candidate is
            // tried once.
            if (Random.value < MapConfig.instance.asteroidChance)
            {
                GameObject newAsteroid = Instantiate(ShipConfig.instance.shipShellPrefab, gridEntry.transform.position, Quaternion.identity);
                newAsteroid.GetComponent<Ship>().Initialize(null, MapConfig.instance.asteroidData, gridEntry.location);
            }
        }
    }
    
    /// <summary>
    /// A cell qualifies only when it and all four orthogonal neighbours are inside the grid and
    /// unoccupied, so border cells never qualify.
    /// </summary>
    bool CheckNoAdjacent(GridEntry gridEntry)
    {
        bool validCenter = CheckInBounds(gridEntry.location) && gridEntry.occupier == null;

        bool validLeft = CheckInBounds(gridEntry.location + Vector2.left) && GetGridEntry(gridEntry.location + Vector2.left).occupier == null;
        bool validRight = CheckInBounds(gridEntry.location + Vector2.right) && GetGridEntry(gridEntry.location + Vector2.right).occupier == null;

        bool validUpper = CheckInBounds(gridEntry.location + Vector2.up) && GetGridEntry(gridEntry.location + Vector2.up).occupier == null;
        bool validLower = CheckInBounds(gridEntry.location + Vector2.down) && GetGridEntry(gridEntry.location + Vector2.down).occupier == null;

        return validCenter && validLeft && validRight && validUpper && validLower;
    }

    /// <summary>
    /// Compares the raw floats to the array lengths, without rounding.
    /// </summary>
    public bool CheckInBounds(Vector2 target)
    {
        return target.x >= 0 && target.x < grid.GetLength(0) && target.y >= 0 && target.y < grid.GetLength(1);
    }

    public void SetShipLocationAndRotation(Ship ship, Vector2 newPosition, Vector2 newDirection)
    {
        ship.SetGridLocation(grid[Mathf.RoundToInt(newPosition.x), Mathf.RoundToInt(newPosition.y)]);
        ship.SetDirection(newDirection);
    }
}
