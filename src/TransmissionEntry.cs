/*
 * Fills a row of images with the sprites for one transmission of the card shown by the parent
 * HandPanelEntry, and checks again every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TransmissionEntry : MonoBehaviour {
    public Image[] images;
    public int index;

    private HandPanelEntry handPanelEntry;
    private HandPanelEntry HandPanelEntry {
        get {
            if (handPanelEntry == null) {
                handPanelEntry = GetComponentInParent<HandPanelEntry>();
            }
            return handPanelEntry;
        }
    }

    private void OnEnable() {
        UpdateAppearance();
    }

    private void Update() {
        UpdateAppearance();
    }

    private void UpdateAppearance() {
        TransmissionData transmissionData = null;
        // index picks the transmission; if there is no card or index is out of range, the data
        // stays null, and that null is still passed to GetTransmissionSprites.
        if (HandPanelEntry != null && HandPanelEntry.cardInstance != null && index < HandPanelEntry.cardInstance.cardData.transmissionData.Count) {
            transmissionData = HandPanelEntry.cardInstance.cardData.transmissionData[index];
        }
        List<Sprite> sprites = CardConfig.instance.GetTransmissionSprites(transmissionData);
        // Images pair with sprites by position and extra images are hidden: three images and two
        // sprites show the first two and hide the third.
        for (int i = 0; i < images.Length; i++) {
            if (sprites.Count > i) {
                images[i].sprite = sprites[i];
                images[i].gameObject.SetActive(true);
            } else {
                images[i].gameObject.SetActive(false);
            }
        }
    }
}
