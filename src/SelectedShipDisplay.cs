/*
 * Keeps this object at the parent HandPanel's selected ship plus offset, or moves it to (1000, 0,
 * 0) when no ship is selected.
 */
using UnityEngine;

public class SelectedShipDisplay : MonoBehaviour {
    public Vector3 offset;
    private HandPanel handPanel;

    /// <summary>
    /// Found among the parents on first use and cached; the lookup is tried again while no panel is
    /// found.
    /// </summary>
    private HandPanel HandPanel {
        get {
            if (handPanel == null) {
                handPanel = GetComponentInParent<HandPanel>();
            }
            return handPanel;
        }
    }

    private void OnEnable() {
        UpdateAppearance();
    }

    // Update is called once per frame
    void Update () {
        UpdateAppearance();
    }

    private void UpdateAppearance() {
        if (HandPanel != null && HandPanel.selectedShip != null) {
            transform.position = HandPanel.selectedShip.transform.position + offset;
        } else {
            transform.position = new Vector3(1000, 0);
        }
    }
}
