/*
 * Inspector settings for the grid: cell counts, world spacing per cell, the cell prefab, and the
 * per-cell asteroid chance with its ship data.
 */
using UnityEngine;

public class MapConfig : MonoBehaviour
{
    public static MapConfig instance;

    public int gridWidth;
    public int gridHeight;
    
    public Vector2 gridDimension;
    public GameObject gridEntryPrefab;

    public float asteroidChance;
    public ShipData asteroidData;

    private void Awake()
    {
        instance = this;
    }
}
