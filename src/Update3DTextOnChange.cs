/*
 * Copies the parent's TextMesh text into this object's TextMesh every frame; both are looked up on
 * enable, so the parent needs one by then.
 */
using UnityEngine;

public class Update3DTextOnChange : MonoBehaviour {
    private TextMesh personal;
    private TextMesh parentMesh; //The Parent's TextMesh Data

    private void OnEnable() {
        personal = GetComponent<TextMesh>();
        parentMesh = transform.parent.GetComponent<TextMesh>();
    }

    private void Update() {
        personal.text = parentMesh.text;
    }
}
