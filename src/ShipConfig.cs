/*
 * Holds scene-wide ship prefabs, animation curves and settings behind a static instance set in
 * Awake, plus static helpers for direction math. Directions are relative to a ship's facing.
 * DetermineDirection turns Forward, Back, Left or Right into a world vector, with a float version
 * and a grid-integer version. GetShipRotation maps a facing vector to a z rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipConfig : MonoBehaviour
{
    public enum Direction
    {
        Forward,
        Back,
        Left,
        Right
    }

    public static ShipConfig instance;


    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject shipShellPrefab;
    public GameObject shieldBuffPrefab;
    public GameObject drawEffectPrefab;
    public GameObject shieldRegenPRefab;
    public GameObject shipDestroyedPrefab;
    public GameObject shieldDownPrefab;
    public GameObject healedPrefab;
    public GameObject transmitPrefab;

    [Header("Animation Curves")]
    public AnimationCurve spawnSize;
    public float spawnDuration;
    public AnimationCurve deathSize;
    public float deathDuration;

    [Header("Settings")]
    public int shieldsPerRound;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Builds a new single Forward move on each call, so callers can insert it into their own lists
    /// without sharing one instance.
    /// </summary>
    public static TransmissionData_Move GetScoutMoveTransmission()
    {
        TransmissionData_Move move = new TransmissionData_Move();
        move.Type = TransmissionData.TransmissionType.Move;
        move.Movement = new List<Direction>();
        move.Movement.Insert(0, Direction.Forward);
        return move;
    }

    public static Vector2 DetermineDirection(Vector2 shipFacing, Direction direction)
    {
        switch (direction)
        {
            case Direction.Forward:
                return shipFacing;
            case Direction.Back:
                return -shipFacing;
            case Direction.Right:
                return Quaternion.Euler(0f, 0f, 90f) * shipFacing;
            case Direction.Left:
                return Quaternion.Euler(0f, 0f, -90f) * shipFacing;
            default:
                return shipFacing;
        }
    }

    /// <summary>
    /// Rotates on the grid by swapping components. A facing of (0,1) gives (-1,0) for Right and
    /// (1,0) for Left, matching the +90 and -90 degree z rotations of the float version.
    /// </summary>
    public static Vector2Int DetermineDirection(Vector2Int shipFacing, Direction direction)
    {
        switch(direction)
        {
            case Direction.Forward:
                return shipFacing;
            case Direction.Back:
                return shipFacing * -1;
            case Direction.Right:
                return new Vector2Int(-shipFacing.y, shipFacing.x);
            case Direction.Left:
                return new Vector2Int(shipFacing.y, -shipFacing.x);
            default:
                return shipFacing;
        }
    }
    
    /// <summary>
    /// Any vector that is not exactly up, right or down falls through to a 90 degree rotation. That
    /// includes left and any non-unit vector.
    /// </summary>
    public Quaternion GetShipRotation(Vector2 direction)
    {
        if (direction == Vector2.up)
        {
            return Quaternion.Euler(0f, 0f, 0f);
        }
        else if (direction == Vector2.right)
        {
            return Quaternion.Euler(0f, 0f, -90f);
        }
        else if (direction == Vector2.down)
        {
            return Quaternion.Euler(0f, 0f, 180f);
        }
        else
        {
            return Quaternion.Euler(0f, 0f, 90f);
        }
    }
}
