/*
 * Shows a hand-panel entry that either ends the turn or shows progress toward respawning the first
 * lost ship. It refreshes every frame from the owning player's fleet. Start caches the parent
 * HandPanel and sets the initialized flag. That lets OnEnable, which can run before Start, refresh
 * only once that reference exists. Use asks the parent panel to end the turn.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class EndTurnButton : MonoBehaviour, ISelectable
{
    public GameObject selectedObj;
    public GameObject passTurnButton;
    public GameObject respawnShipButton;
    public Text amountSaved;
    public Image shipToSpawn;

    

    private HandPanel handPanel;
    private bool initialized;

    void OnEnable()
    {
        if (initialized)
        {
            UpdateAppearance();
        }
    }

    void Start()
    {
        handPanel = GetComponentInParent<HandPanel>();
        initialized = true;
        UpdateAppearance();
    }

    void Update()
    {
        UpdateAppearance();
    }

    private void UpdateAppearance()
    {
        selectedObj.SetActive(handPanel.IsSelected(this));
        passTurnButton.SetActive(handPanel.gamePlayer.playerFleet.lostShips.Count == 0);
        respawnShipButton.SetActive(handPanel.gamePlayer.playerFleet.lostShips.Count > 0);

        // Only the first lost ship is shown. For example, with two lost ships, amountSaved 3 and a
        // restoreCost of 5, the label reads 3/5 for lostShips[0].
        if (handPanel.gamePlayer.playerFleet.lostShips.Count > 0)
        {
            ShipData shipData = handPanel.gamePlayer.playerFleet.lostShips[0];
            amountSaved.text = string.Format("Turn in for respawn: {0}/{1}", handPanel.gamePlayer.playerFleet.amountSaved, shipData.restoreCost);
            // The sprite is chosen by indexing FactionSprites with the player's faction number, so
            // that number must be a valid index into it.
            shipToSpawn.sprite = shipData.shipGraphic.GetComponent<ShipGraphics>().FactionSprites[handPanel.gamePlayer.faction];
            shipToSpawn.gameObject.SetActive(true);
        }
        else
        {
            amountSaved.text = string.Empty;
            shipToSpawn.gameObject.SetActive(false);
        }
    }

    public bool AvailableForSelection()
    {
        return true;
    }

    public void Reserve()
    {
        
    }

    public void Use()
    {
        GetComponentInParent<HandPanel>().EndTurn();
    }

}
