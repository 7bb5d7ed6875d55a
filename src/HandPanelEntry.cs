/*
 * Shows one hand slot of a player's deck. Each frame it reads the card at its index and hides
 * itself when there is none. It also toggles the selection and reserved markers from the parent
 * HandPanel and the deck. SetPlayer must run before the first Update, because the appearance needs
 * the deck and the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandPanelEntry : MonoBehaviour, ISelectable {
    public GameObject selectedBorder; //Shows you this card is selected for use
    public GameObject reservedIndicator; //Shows you this card is reserved
    private PlayerDeck playerDeck;
    private HandPanel handPanel;
    private int handIndex;

    public CardInstance cardInstance { get; private set; }

    private void Update() {
        UpdateAppearance();
    }

    /// <summary>
    /// Once the slot is hidden its Update no longer runs, so this outside call is what can show it
    /// again.
    /// </summary>
    public void StartTurn() {
        UpdateAppearance();
    }

    private void UpdateAppearance() {
        cardInstance = playerDeck.GetCardAtIndex(handIndex);
        if (cardInstance != null) {
            gameObject.SetActive(true);
            selectedBorder.SetActive(handPanel.IsSelected(this));
            reservedIndicator.SetActive(handPanel.playerDeck.reserved.Contains(cardInstance));            
        } else {
            gameObject.SetActive(false);
        }
    }

    public void Use() {
        handPanel.GoToShipSelect(cardInstance);
    }

    public void Reserve() {
        playerDeck.ReserveCard(cardInstance);
    }

    public void SetPlayer(PlayerDeck playerDeck, int i) {
        handIndex = i;
        handPanel = GetComponentInParent<HandPanel>();
        this.playerDeck = playerDeck;
    }

    /// <summary>
    /// True only while the slot holds a card.
    /// </summary>
    public bool AvailableForSelection() {
        return cardInstance != null;
    }
}
