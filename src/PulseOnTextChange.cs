/*
 * Holds a pulse animation curve and fields for a 3D or UI text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulseOnTextChange : MonoBehaviour {
    public AnimationCurve pulseCurve;

    private TextMesh textMesh;
    private Text textGUI;

    void OnEnable () {
		
	}
}
