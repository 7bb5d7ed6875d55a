/*
 * One grid cell. It stores its coordinates and occupying ship, and recolors its sprite each frame
 * to the occupier's faction color or to defaultColor. It also toggles four prediction overlays,
 * which stay on until ClearPredictions.
 */
using UnityEngine;

public class GridEntry : MonoBehaviour
{
    public int x;
    public int y;
    public Ship occupier;
    public GameObject movePrediction;
    public GameObject attackPrediction;

    public GameObject shieldPrediction;

    public GameObject drawPrediction;

    public Color defaultColor;

    SpriteRenderer sRenderer;

    public Vector2 location => new Vector2(x, y);

    private void Awake()
    {
        sRenderer = GetComponentInChildren<SpriteRenderer>();
        // All four prediction objects must be assigned, since each is hidden at startup.
        ClearPredictions();
    }

    private void Update()
    {
        if(occupier != null)
        {
            // The occupier's faction must be a valid index into FactionConfig's factionColors.
            sRenderer.color =  FactionConfig.instance.factionColors[occupier.faction];
        }
        else
        {
            sRenderer.color = defaultColor;
        }
    }

    public void SetPosition(int x, int y)
    {
        // Only the stored coordinates change; the transform stays where it is.
        this.x = x;
        this.y = y;
    }

    public void ClearPredictions()
    {
        movePrediction.SetActive(false);
        attackPrediction.SetActive(false);
        shieldPrediction.SetActive(false);
        drawPrediction.SetActive(false);
    }

    public void SetAttackPrediction()
    {
        attackPrediction.SetActive(true);
    }

    public void SetMovePrediction()
    {
        movePrediction.SetActive(true);
    }
    public void SetShieldPrediction()
    {
        shieldPrediction.SetActive(true);
    }

    public void SetDrawPrediction()
    {
        drawPrediction.SetActive(true);
    }
}
