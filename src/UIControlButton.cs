/*
 * Toggles the keyboard and controller help panels. Each panel flips its own state, so panels that
 * start in opposite states swap on every call.
 */
using UnityEngine;

public class UIControlButton : MonoBehaviour
{
    public static UIControlButton instance;
    public GameObject keyboardPanel;
    public GameObject xboxPanel;
    void Awake()
    {
        instance = this;
    }

    public void ShowHideControls()
    {
        keyboardPanel.SetActive(!keyboardPanel.activeSelf);
        xboxPanel.SetActive(!xboxPanel.activeSelf);
    }
}
