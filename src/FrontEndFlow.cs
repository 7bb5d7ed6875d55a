/*
 * Runs a lobby where up to numberOfPlayers controller slots join, pick a faction and then a race,
 * and the next scene starts once all of them are ready. Each frame, Update reads buttons and the
 * stick into a PlayerActions record per slot, moves each slot's selection state forward or back,
 * and writes the shown numbers from PlayerInfo. It then reads those texts back to decide whether
 * the countdown runs. Selections live in PlayerInfo's shared arrays, which Start resets, while
 * each slot's join state stays in the private records. When the countdown drops below zero, scene
 * index 1 is loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;

public class FrontEndFlow : MonoBehaviour {
    /// <summary>
    /// Set in Awake; a later instance overwrites it.
    /// </summary>
    public static FrontEndFlow instance;

    private List<Player> players = new List<Player>();
    private List<PlayerActions> actions = new List<PlayerActions>();

    /// <summary>
    /// Also the modulus for faction cycling, so the range of factions grows and shrinks with the
    /// number of joined slots.
    /// </summary>
    public int playersInGame;
    
    public bool allReady;
    public int numberOfPlayers = 4;
    public int numberOfRaces = 1;

    public List<GameObject> playerPanels;
    public List<GameObject> readyObjects;
    public List<Text> factionTexts;
    public List<Text> raceTexts;

    public float defautlTimeBetween = 0.25f;

    /// <summary>
    /// Seconds left before the game scene loads; Update resets it to 5 on any frame the start
    /// conditions fail, so it only runs out over unbroken ready frames.
    /// </summary>
    public float countdown = 5.0f;

    /// <summary>
    /// When true, confirming a faction also marks the race as chosen and shows the ready marker, so
    /// the race step is skipped.
    /// </summary>
    public bool raceBypass;

    public Text countdownText;

    private void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        // Shared selections are reset before any slot is read; index i in each list matches
        // Rewired player id i.
        PlayerInfo.instance.Reset(numberOfPlayers);
        for (int i = 0; i < numberOfPlayers; i++) {
            players.Add(ReInput.players.GetPlayer(i));
            actions.Add(new PlayerActions());
            actions[i].cardCycleTimer = 0;
            actions[i].playerPlaying = false;
            actions[i].factionSelected = false;
            actions[i].raceSelected = false;
        }

    }
    
    // Update is called once per frame
    void Update () {
        // Loading a scene does not end this frame, so the rest of Update still runs once more.
        if (countdown < 0) {
            SceneManager.LoadScene(1);
        }
        GetInput();
        ProcessInput();
        UpdateUI();

        // These counts are taken after UpdateUI, so the faction texts read below already show this
        // frame's choices.
        playersInGame = 0;
        int raceSelectedCount = 0;

        int lastFaction = 0;
        int newFaction = 0;

        for (int i = 0; i < numberOfPlayers; i++) {
            if (actions[i].playerPlaying)
                playersInGame++;
            if (actions[i].raceSelected)
                raceSelectedCount++;
            // Slots that have not joined still show faction 1, so only joined slots are compared.
            if (!actions[i].playerPlaying)
                continue;

            // The first joined slot sets lastFaction, and later slots overwrite newFaction until
            // it differs. Shown factions 1,1,2 give last 1 and new 2, while 1,1,1 leave both at 1,
            // so the countdown stays reset.
            if (lastFaction == 0) {
                int.TryParse(factionTexts[i].text, out lastFaction);
            } else if(newFaction == 0 || lastFaction == newFaction) {
                int.TryParse(factionTexts[i].text, out newFaction);
            }
        }
        // Counts down only with at least two joined slots, as many race-ready slots as joined
        // ones, and at least two different factions among them.
        if (playersInGame > 1 && raceSelectedCount == playersInGame && lastFaction != 0 && lastFaction != newFaction) {
            countdown -= Time.deltaTime;
        } else {
            countdown = 5.0f;
        }
    }

    /// <summary>
    /// GetButtonDown is true only on the frame of the press, so one press moves a slot by one step.
    /// </summary>
    private void GetInput() {
        for (int i = 0; i < numberOfPlayers; i++) {
            if ( players[i] != null ) {
                 actions[i].confirm = players[i].GetButtonDown("Confirm");
                 actions[i].cancel = players[i].GetButtonDown("Cancel");
                 actions[i].leftRight = players[i].GetAxis("CycleCard");
            }
        }
    }

    /// <summary>
    /// Confirm moves a slot forward through join, faction and race, and Cancel moves it back; the
    /// else-if chains make each press change at most one step.
    /// </summary>
    private void ProcessInput() {
        for (int i = 0; i < numberOfPlayers; i++) {
            if (actions[i].confirm) {
                if (!actions[i].playerPlaying) {
                    actions[i].playerPlaying = true;
                    if (playerPanels.Count > i && playerPanels != null) {
                        playerPanels[i].SetActive(true);
                    }
                } else if (!actions[i].factionSelected) {
                    actions[i].factionSelected = true;
                    if (raceBypass) {
                        actions[i].raceSelected = true;
                        if (readyObjects.Count > i && readyObjects != null) {
                            readyObjects[i].SetActive(true);
                            PlayerInfo.instance.activePlayers[i] = true;
                        }
                    }
                } else if (!actions[i].raceSelected && !raceBypass) {
                    actions[i].raceSelected = true;
                    if (readyObjects.Count > i && readyObjects != null) {
                        readyObjects[i].SetActive(true);
                        PlayerInfo.instance.activePlayers[i] = true;
                    }
                }
            }
            if (actions[i].cancel) {
                // With raceBypass the race flag follows the faction flag, so this branch is
                // skipped and Cancel falls to the faction step, which clears both flags.
                if (actions[i].raceSelected && !raceBypass) {
                    actions[i].raceSelected = false;
                    if (readyObjects.Count > i && readyObjects != null) {
                        readyObjects[i].SetActive(false);
                        PlayerInfo.instance.activePlayers[i] = false;
                    }
                } else if (actions[i].factionSelected) {
                    if(raceBypass)
                        actions[i].raceSelected = false;
                    actions[i].factionSelected = false;
                    if (readyObjects.Count > i && readyObjects != null) {
                        readyObjects[i].SetActive(false);
                        PlayerInfo.instance.activePlayers[i] = false;
                    }
                } else if (actions[i].playerPlaying){
                    actions[i].playerPlaying = false;
                    if (playerPanels.Count > i && playerPanels != null) {
                        playerPanels[i].SetActive(false);
                    }
                }
            }

            // Throttles a held stick to one change per defautlTimeBetween seconds. The timer below
            // grows every frame and resets on each change. playersInGame is last frame's count, so
            // a player who joins on this frame cycles from the next one.
            if (actions[i].leftRight != 0 && actions[i].cardCycleTimer > defautlTimeBetween && actions[i].playerPlaying && playersInGame > 0) {
                if (!actions[i].factionSelected) {
                    //Cycle card left and right
                    if (actions[i].leftRight > 0) {
                        // Wraps over the joined count: with 3 joined, right from 2 gives 0, and
                        // left from 0 gives (0+3-1)%3 = 2.
                        PlayerInfo.instance.playerFactions[i] = (PlayerInfo.instance.playerFactions[i] + 1) % playersInGame;
                        actions[i].cardCycleTimer = 0;
                    } else {
                        PlayerInfo.instance.playerFactions[i] = (PlayerInfo.instance.playerFactions[i] + playersInGame - 1) % playersInGame;
                        actions[i].cardCycleTimer = 0;
                    }
                } else if(!actions[i].raceSelected) {
                    //Cycle card left and right
                    if (actions[i].leftRight > 0) {
                        // Races wrap the same way over numberOfRaces; with the default of 1, every
                        // step lands on 0.
                        PlayerInfo.instance.playerRaces[i] = (PlayerInfo.instance.playerRaces[i] + 1) % numberOfRaces;
                        actions[i].cardCycleTimer = 0;
                    } else {
                        PlayerInfo.instance.playerRaces[i] = (PlayerInfo.instance.playerRaces[i] + numberOfRaces - 1) % numberOfRaces;
                        actions[i].cardCycleTimer = 0;
                    }
                }
            }
            actions[i].cardCycleTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Stored choices are zero-based but shown one-based.
    /// </summary>
    private void UpdateUI() {
        for (int i = 0; i < numberOfPlayers; i++) {
            if (factionTexts.Count > i && factionTexts[i] != null) {
                factionTexts[i].text = (PlayerInfo.instance.playerFactions[i] + 1).ToString();
            }
            if (raceTexts.Count > i && raceTexts[i] != null) {
                raceTexts[i].text = (PlayerInfo.instance.playerRaces[i] + 1).ToString();
            }
        }
        if (countdownText != null) {
            // The cast truncates, so 4.7 seconds shows 4 and the last second shows 0.
            countdownText.text = ((int)countdown).ToString();

        }
    }

    /// <summary>
    /// Holds one slot's input snapshot and progress; the flags move forward in the order
    /// playerPlaying, factionSelected, raceSelected.
    /// </summary>
    private class PlayerActions {
        public float leftRight;
        public bool confirm;
        public bool cancel;

        public float cardCycleTimer;

        public bool playerPlaying;
        public bool factionSelected;
        public bool raceSelected;
    }
}
