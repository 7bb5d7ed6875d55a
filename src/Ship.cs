/*
 * Runtime state of one ship or terrain piece: health, shield, bandwidth use, facing and grid cell.
 * Initialize wires it to a fleet or to the map's terrain list, claims its starting cell and builds
 * graphics from ShipData. Update mirrors the stats onto labels and icons each frame. ApplyDamage
 * both damages and heals.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
    public Vector2 direction;

    public ShipData shipData;

    public TextMesh shieldText;
    public TextMesh healthText;
    public TextMesh attackText;
    public GameObject disconnectSprite;

    public Transform bandwidthIcons;

    public int faction;

    public int factionCount;

    public int bandwidthUsed;

    public int currentShield;
    public int currentHealth;

    public bool dead;

    public GridEntry gridLocation { get; private set; }
    public ShipGraphics shipGraphics { get; private set; }

    public PlayerFleet owner { get; private set; }

    public void Initialize(PlayerFleet playerFleet, ShipData shipData, Vector2 startLocation)
    {
        if(playerFleet != null)
        {
            owner = playerFleet;
            owner.RegisterShip(this);
            faction = playerFleet.player.faction;
            factionCount = playerFleet.player.factionCount;
            // Each fleet ship starts facing the player's spawn direction, derived from up (0, 1).
            direction = ShipConfig.DetermineDirection(new Vector2(0, 1), PlayerFleet.PlayerSpawnDirections[playerFleet.player.playerNum]);
        }
        else if(shipData.isTerrain)
        {
            MapManager.instance.RegisterTerrain(this);
            direction = Vector3.up;
            // Terrain gets a fixed faction value. A null fleet without isTerrain keeps the
            // serialized faction and direction.
            faction = 4;
        }
        SetGridLocation(MapManager.instance.GetGridEntry(startLocation));
        // SetData must follow the faction and direction setup, because it rotates the graphic and
        // assigns its faction from them.
        SetData(shipData);
        // Puts the three stat labels on the GameUI sorting layer.
        shieldText.GetComponent<Renderer>().sortingLayerName = "GameUI";
        shieldText.GetComponent<Renderer>().sortingOrder = 0;
        healthText.GetComponent<Renderer>().sortingLayerName = "GameUI";
        healthText.GetComponent<Renderer>().sortingOrder = 0;
        attackText.GetComponent<Renderer>().sortingLayerName = "GameUI";
        attackText.GetComponent<Renderer>().sortingOrder = 0;
    }

    public void SetData(ShipData data)
    {
        shipData = data;
        GameObject shipGraph = Instantiate(shipData.shipGraphic, transform);
        shipGraphics = shipGraph.GetComponent<ShipGraphics>();
        shipGraphics.SetRotationByDirection(direction);
        currentHealth = data.health;
        currentShield = data.shield;
        shipGraphics.AssignFaction(faction, factionCount);
    }

    private void OnDestroy()
    {
        if (shipData.isTerrain)
        {
            if(MapManager.instance != null)
            {
                MapManager.instance.UnregisterTerrain(this);
            }
        }
        else if(owner != null)
        {
            owner.UnregisterShip(this);
        }
    }

    void Update()
    {
        if(!shipGraphics.showDestroyed)
        {
            attackText.text = shipData.damage.ToString();
            attackText.gameObject.SetActive(shipData.damage != 0);

            healthText.text = currentHealth.ToString();
            shieldText.text = currentShield.ToString();
            shieldText.gameObject.SetActive(currentShield > 0);

            for (int i = 0; i < bandwidthIcons.childCount; i++)
            {
                // Icon i stays visible while i is below the remaining bandwidth; for example,
                // bandwidth 3 with 1 used shows icons 0 and 1.
                bandwidthIcons.GetChild(i).gameObject.SetActive(i < shipData.bandwidth - bandwidthUsed);
            }
        }
        else
        {
            healthText.gameObject.SetActive(false);
            shieldText.gameObject.SetActive(false);
            attackText.gameObject.SetActive(false);
            for(int i = 0; i < bandwidthIcons.childCount; i++)
            {
                bandwidthIcons.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void ApplyDamage(int damageDone)
    {
        // Negative damage heals and never marks the ship dead. For example, currentHealth 4 with
        // -3 becomes 7, capped at shipData.health.
        if(damageDone < 0)
        {
            currentHealth = Mathf.Clamp(currentHealth - damageDone, 0, shipData.health);
        }
        else
        {
            // Shields absorb positive damage first, and excess does not carry over. For example,
            // shield 2 hit for 5 leaves shield 0 and health unchanged.
            if (currentShield > 0)
            {
                currentShield = Mathf.Clamp(currentShield - damageDone, 0, shipData.shield);
            }
            else
            {
                currentHealth = Mathf.Clamp(currentHealth - damageDone, 0, shipData.health);
            }
            // dead is set whenever a non-negative hit leaves health at 0, including a hit of 0 on
            // a ship already at 0.
            if (currentHealth == 0)
            {
                dead = true;
            }
        }
    }

    public void UseBandwidth()
    {
        bandwidthUsed++;
    }

    public void SetGridLocation(GridEntry gridEntry)
    {
        // Releases the old cell before claiming the new one so the old cell no longer lists this
        // ship; passing null just vacates.
        if(gridLocation != null)
        {
            gridLocation.occupier = null;
        }
        gridLocation = gridEntry;
        if(gridLocation != null)
        {
            gridLocation.occupier = this;
        }
    }

    public void SetDirection(Vector2 newDirection)
    {
        direction = newDirection;
    }

    public void RefreshBandwidth()
    {
        bandwidthUsed = 0;
    }

    public void RegenerateShields(int regen)
    {
        int startShield = currentShield;
        currentShield = Mathf.Clamp(currentShield + regen, 0, shipData.shield);
        // The regen effect spawns only when the shield value actually changed, so a full shield
        // shows nothing.
        if(currentShield != startShield)
        {
            var shieldRegen = Instantiate(ShipConfig.instance.shieldRegenPRefab, transform);
            shieldRegen.transform.localPosition = Vector3.zero;
        }
    }

    public void AddShields(int shieldAmount)
    {
        // Not clamped, so shields may exceed shipData.shield until RegenerateShields or a shield
        // hit in ApplyDamage clamps them back into range.
        currentShield += shieldAmount;
    }
}
