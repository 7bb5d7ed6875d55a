/*
 * Reads one Rewired player's actions each frame and turns them into camera moves, hand-panel
 * selection and button actions for the GamePlayer on the same object. GetInput samples every axis
 * and button first, then ProcessInput acts on those cached values. Stick cycling is rate-limited
 * by timers, so a held stick steps through cards or ships at most once per interval rather than
 * every frame.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    public float cameraSpeed = 1.0f;

    public int playerId;
    private Rewired.Player player;
    private float leftStickAxis;
    private float shoulderAxis;
    private bool confirmBool;
    private bool cancelBool;
    private bool lockCardBool;
    private bool showMenuBool;
    private bool zoomIn;
    private bool zoomOut;
    private Vector3 cameraVector;

    private float droneCycleTimer;
    private float cardCycleTimer;
    public float timeBetweenDroneCycle = 0.25f;
    public float timeBetweenCardCycle = 0.25f;
    private GamePlayer gamePlayer;
    

    void Awake()
    {
        gamePlayer = GetComponent<GamePlayer>();
    }
    void Start()
    {
        // The Rewired player is looked up by playerNum in Start rather than Awake, so playerNum
        // must already be set when Start runs.
        player = Rewired.ReInput.players.GetPlayer(gamePlayer.playerNum);
    }

    void Update()
    {
        GetInput();
        ProcessInput();
    }

    private void GetInput()
    {
        leftStickAxis = player.GetAxis("CycleCard");
        shoulderAxis = player.GetAxis("CycleDrone");
        confirmBool = player.GetButtonDown("Confirm");
        cancelBool = player.GetButtonDown("Cancel");
        lockCardBool = player.GetButtonDown("LockCard");
        showMenuBool = player.GetButtonDown("ShowMenu");
        cameraVector.x = player.GetAxis("MoveCameraX");
        cameraVector.y = player.GetAxis("MoveCameraY");
        // The camera vector holds pan in x and y, and zoom in z.
        cameraVector.z = player.GetAxis("ZoomCamera");
    }

    private void ProcessInput()
    {
        if (cameraVector.x != 0 || cameraVector.y != 0)
        {
            CameraManager.instance.MoveCamera(new Vector2(cameraVector.x, cameraVector.y));
        }
        if (cameraVector.z != 0)
        {
            CameraManager.instance.ZoomCamera(cameraVector.z);
        }

        // Only the sign of the axis matters: positive selects the next card and negative the
        // previous one. With the default 0.25 s interval, a held stick steps once, then again only
        // after the timer passes 0.25 s.
        if (leftStickAxis > 0)
        {
            if(cardCycleTimer > timeBetweenCardCycle)
            {
                gamePlayer.handPanel.SelectNextSelectable(1);
                cardCycleTimer = 0;
            }
        } 
        else if (leftStickAxis < 0)
        {
            if (cardCycleTimer > timeBetweenCardCycle)
            {
                gamePlayer.handPanel.SelectNextSelectable(-1);
                cardCycleTimer = 0;
            }
        }

        if (shoulderAxis > 0)
        {
            if (droneCycleTimer > timeBetweenDroneCycle)
            {
                gamePlayer.handPanel.SelectNextShip(1);
                droneCycleTimer = 0;
            }
        } else if (shoulderAxis < 0)
        {
            if (droneCycleTimer > timeBetweenDroneCycle)
            {
                gamePlayer.handPanel.SelectNextShip(-1);
                droneCycleTimer = 0;
            }
        }
        // Both timers grow every frame, even while the stick is idle, so the first push after a
        // pause acts at once.
        cardCycleTimer += Time.deltaTime;
        droneCycleTimer += Time.deltaTime;

        if (confirmBool)
        {
            gamePlayer.handPanel.UseSubmitClick();
        }
        if (cancelBool)
        {
            gamePlayer.handPanel.UseCancelClick();
        }
        if (lockCardBool)
        {
            gamePlayer.handPanel.Use0ReserveClick();
        }
        if (showMenuBool)
        {
            UIControlButton.instance.ShowHideControls();
        }
    }
}
