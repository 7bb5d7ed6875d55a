using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShipOrderHelperTests
{
    static void BuildMap(int width, int height)
    {
        EngineLoop.Reset();
        EngineLoop.RegisterScenes(() =>
        {
            GameObject holder = new GameObject("prefabs");
            holder.SetActive(false);
            GameObject cell = new GameObject("cell");
            cell.transform.SetParent(holder.transform);
            GridEntry entry = cell.AddComponent<GridEntry>();
            new GameObject("cell sprite", typeof(SpriteRenderer)).transform.SetParent(cell.transform);
            entry.movePrediction = new GameObject("move");
            entry.attackPrediction = new GameObject("attack");
            entry.shieldPrediction = new GameObject("shield");
            entry.drawPrediction = new GameObject("draw");
            MapConfig config = new GameObject("map config").AddComponent<MapConfig>();
            config.gridWidth = width;
            config.gridHeight = height;
            config.gridDimension = new Vector2(1, 1);
            config.gridEntryPrefab = cell;
            new GameObject("map").AddComponent<MapManager>();
        });
        EngineLoop.LoadSceneNow(0);
        MapManager.instance.CreateMap();
    }

    [Fact]
    public void AttackPathStopsAtTheEdgeOrTheFirstOtherShip()
    {
        BuildMap(5, 5);
        GameObject blockerObject = new GameObject("blocker");
        blockerObject.SetActive(false);
        Ship blocker = blockerObject.AddComponent<Ship>();
        MapManager.instance.grid[2, 3].occupier = blocker;

        List<Vector2> toEdge = ShipOrderHelper.GetAttackPath(new Vector2(2, 2), Vector2.right, 9, null);
        List<Vector2> toShip = ShipOrderHelper.GetAttackPath(new Vector2(2, 0), Vector2.up, 9, null);

        Assert.Equal(new List<Vector2> { new Vector2(3, 2), new Vector2(4, 2) }, toEdge);
        Assert.Equal(new List<Vector2> { new Vector2(2, 1), new Vector2(2, 2), new Vector2(2, 3) }, toShip);
        Assert.Empty(EngineLoop.errors);
    }
}
