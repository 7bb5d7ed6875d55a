/*
 * Shows the end screen: the winning faction number, a spinning image, and a fade that starts fully
 * opaque. When any player presses Confirm after gameOverTimeout seconds, it returns to scene 0.
 * Update polls each slot's Confirm press into restart and starts the fade coroutine only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {
	private List<Player> players = new List<Player>();
	public List<bool> restart;
	public int numberOfPlayers = 4;

	public float gameOverTimeout = 3.0f;

	public RectTransform startOverImage;
	public Text factionNumberText;

	public bool fadingIn = true;
	public float fadeSpeed = 0.1f;
	public Image fadeImage;
	private Coroutine fade;
	
	// Use this for initialization
	void Start () {
		if (factionNumberText != null && PlayerInfo.instance != null) {
			factionNumberText.text = (PlayerInfo.instance.winningFaction + 1).ToString();
		}
		for (int i = 0; i < numberOfPlayers; i++) {
			players.Add(ReInput.players.GetPlayer(i));
			// restart is filled here so that GetInput can index it by slot.
			restart.Add(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		SpinShip();
		GetInput();
		ProcessInput();
		if (fadingIn && fade == null) {
			fade = StartCoroutine(FadeIn());
		}
	}

	private void SpinShip() {
		if (startOverImage != null) {
			// Turns two degrees per frame, so the spin speed follows the frame rate.
			startOverImage.Rotate(0, 0, 2);
		}
	}

	private void GetInput() {
		for (int i = 0; i < numberOfPlayers; i++) {
			if(players[i] != null) {
				restart[i] = players[i].GetButtonDown("Confirm");
			}
		}
	}

	private void ProcessInput() {
		// Presses made within gameOverTimeout seconds of the scene loading are ignored.
		if (Time.timeSinceLevelLoad > gameOverTimeout) {
			for (int i = 0; i < numberOfPlayers; i++) {
				if (restart[i]) {
					SceneManager.LoadScene(0);
				}
			}
		}
	}

	private IEnumerator FadeIn() {
		if (fadeImage != null) {
			// Alpha drops by fadeSpeed each frame; with 0.1 it takes about eleven frames to go
			// from 1 to 0.
			for (float i = 1; i >= 0; i-= fadeSpeed) {
				Color c = fadeImage.color;
				c.a = i;
				fadeImage.color = c;
				yield return null;
			}
		}
		fadingIn = false;
	}
}
