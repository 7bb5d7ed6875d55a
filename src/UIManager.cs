/*
 * Builds one hand panel per player and draws a card's predicted effect on the map grid. The
 * round-start banner fades by evaluating an animation curve against the time since
 * ShowRoundStarted reset the clock. CreatePrediction replays a card's transmissions against a
 * local copy of the ship's position and facing, spending one bandwidth per transmission. It
 * collects grid positions for moves, attacks, shields and draws, then marks the matching grid
 * entries. ClearPrediction resets every grid cell so the next prediction starts on an unmarked
 * map.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public Transform handPanelParent;
    public CanvasGroup roundStarted;

    public AnimationCurve roundDisplay;
    private float timePassed;

    void Awake()
    {
        instance = this;
    }

    public void ShowRoundStarted()
    {
        timePassed = 0;
    }

    void Update()
    {
        timePassed += Time.deltaTime;
        // Time keeps growing after the banner fades. The alpha shown is whatever the curve returns
        // for that time, until ShowRoundStarted resets it.
        roundStarted.alpha = roundDisplay.Evaluate(timePassed);
    }

    public void SetupUIForPlayers()
    {
        // Existing panels are destroyed first, so repeated setups replace panels instead of adding
        // to them. New panels start hidden.
        for(int i = handPanelParent.childCount - 1; i >= 0; i--)
        {
            Destroy(handPanelParent.GetChild(i).gameObject);
        }
        foreach (GamePlayer player in PlayerManager.instance.players)
        {
            GameObject newPanel = Instantiate(UIConfig.instance.handPanelPrefab, handPanelParent);
            newPanel.GetComponent<HandPanel>().SetPlayer(player);
            newPanel.SetActive(false);
        }
    }

    /// <summary>
    /// These buffers are reused for each prediction and cleared at the start of CreatePrediction.
    /// </summary>
    private List<Vector2> moves = new List<Vector2>();
    private List<Vector2> directions = new List<Vector2>();
    private List<Vector2> attackTargets = new List<Vector2>();
    private List<Vector2> shieldTargets = new List<Vector2>();
    private List<Vector2> drawTargets = new List<Vector2>();

    public void CreatePrediction(Ship ship, CardData cardData)
    {
        Vector2 startPos = ship.gridLocation.location;
        Vector2 direction = ship.direction;
        int bandwidthLeft = ship.shipData.bandwidth - ship.bandwidthUsed;
        this.moves.Clear();
        this.directions.Clear();
        this.attackTargets.Clear();
        this.drawTargets.Clear();
        this.shieldTargets.Clear();
        
        // The card's list is copied so inserting the scout move does not change the card itself.
        List<TransmissionData> transmissions = new List<TransmissionData>(cardData.transmissionData);

        if (ship.shipData.scoutMove) //Some ships get a forward move for free
        {
            transmissions.Insert(0, ShipConfig.GetScoutMoveTransmission());
            // The extra unit pays for the inserted move. For example, bandwidth 2 with 0 used
            // predicts the scout move plus two card transmissions.
            bandwidthLeft++;
        }

        foreach (TransmissionData data in transmissions)
        {
            // Each transmission costs one unit here. With 1 unit left, one more transmission is
            // predicted and the loop then stops.
            if (bandwidthLeft <= 0)
            {
                break;
            }
            if (data is TransmissionData_Attack)
            {
                CalcuateAttackPrediction(ship, (TransmissionData_Attack)data, startPos, direction, attackTargets);
            }
            else if (data is TransmissionData_Move)
            {
                CalculateMovePrediction(ship, (TransmissionData_Move)data, startPos, direction, this.moves, this.directions);
                // Later transmissions start from the last predicted cell and facing, so an attack
                // after a move is predicted from where the ship ends up. A move with no targets
                // leaves position and facing unchanged.
                if (this.moves.Count > 0)
                {
                    startPos = moves[moves.Count - 1];
                    direction = directions[directions.Count - 1];
                }
            }
            else if (data is TransmissionData_DrawCard)
            {
                // Draw and shield markers go on the ship's predicted position at that point in the
                // sequence.
                drawTargets.Add(startPos);
            }
            else if (data is TransmissionData_Shield)
            {
                shieldTargets.Add(startPos);
            }

            bandwidthLeft--;
        }

        foreach (Vector2 target in moves)
        {
            GridEntry entry = MapManager.instance.GetGridEntry(target);
            entry.SetMovePrediction();
        }
        foreach (Vector2 target in attackTargets)
        {
            GridEntry entry = MapManager.instance.GetGridEntry(target);
            entry.SetAttackPrediction();
        }
        foreach (Vector2 target in shieldTargets)
        {
            GridEntry entry = MapManager.instance.GetGridEntry(target);
            entry.SetShieldPrediction();
        }
        foreach (Vector2 target in drawTargets)
        {
            GridEntry entry = MapManager.instance.GetGridEntry(target);
            entry.SetDrawPrediction();
        }
    }

    public void ClearPrediction()
    {
        GridEntry entry;
        GridEntry[,] map = MapManager.instance.grid;
        // Both grid dimensions are read separately, so every cell of a non-square map is reset.
        int xSize = map.GetLength(0);
        int ySize = map.GetLength(1);
        for (int x = 0; x < xSize; x++)
        {
            for (int y = 0; y < ySize; y++)
            {
                entry = map[x, y];
                entry.ClearPredictions();
            }
        }
    }

    private void CalculateMovePrediction(Ship ship, TransmissionData_Move data, Vector2 currentPos, Vector2 currentFacing, List<Vector2> moves, List<Vector2> directions)
    {
        MoveResult result = ShipOrderHelper.DetermineMoveResult(currentPos, currentFacing, data.Movement, ship);
        moves.AddRange(result.moveTargets);
        directions.AddRange(result.directionsAtMove);
    }

    private void CalcuateAttackPrediction(Ship ship, TransmissionData_Attack data, Vector2 currentPos, Vector2 currentFacing, List<Vector2> attackTargets)
    {
        foreach (ShipConfig.Direction dir in data.Attacks)
        {
            if (dir == ShipConfig.Direction.Forward || !ship.shipData.onlyShootForward)
            {
                Vector2 attackDirection = ShipConfig.DetermineDirection(currentFacing, dir);
                // Attack range is the absolute value of the ship's damage.
                List<Vector2> attackTargetsForDirection = ShipOrderHelper.GetAttackPath(currentPos, attackDirection, System.Math.Abs(ship.shipData.damage), ship);
                attackTargets.AddRange(attackTargetsForDirection);
            }
        }
    }
}
