/*
 * Plays a match through pad input and checks what the players see and hear: the camera's zoom, pan
 * limits and target, the swap between keyboard and pad control panels, the sounds in order, and
 * the shake, rotation and timed effects when a shot lands. The engine records the sounds played
 * and the visible objects, and the tests read those records.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// What the players see and hear around the turns: camera, controls panel, sounds and effects.
/// </summary>
public class ScreenTests
{
    [Fact]
    public void CameraPansAndZoomsWithinBoundsAndFollowsTheTurnAndTheChosenShip()
    {
        Harness.Match();
        PadInput.Wait(1); // the turn's zoom settles
        CameraConfig view = CameraConfig.instance;
        Transform camera = view.CameraTarget.transform;
        float size = view.GameCamera.orthographicSize;
        Harness.Input("1 ZoomCamera 1");
        // One zoom step scales the orthographic size by 1.1, checked to three decimals.
        Assert.Equal(size * 1.1f, view.GameCamera.orthographicSize, 3);
        size = view.GameCamera.orthographicSize;

        float x = camera.position.x;
        Harness.Input("1 MoveCameraX 1");
        Assert.True(camera.position.x > x);
        // Ten more pans push past the right edge; the pan is clamped so that the view's right
        // side, the centre plus the half-width (size times aspect), lands on the bound.
        for (int i = 0; i < 10; i++)
        {
            Harness.Input("1 MoveCameraX 1");
        }
        Assert.Equal(view.CameraBounds_Right, camera.position.x + size * view.GameCamera.aspect, 3);

        Harness.Input("1 CycleCard -1");
        Harness.Input("1 Confirm"); // pass: player 2's turn
        PadInput.Wait(1.5f);
        // After the turn passes, the camera moves to a fixed point for player 2.
        Assert.Equal(new Vector2(12, 17.5f), (Vector2)camera.position);
        Harness.Input("2 Confirm");
        // Picking a card moves the camera onto the ship it selects.
        Assert.Equal(PlayerManager.instance.players[1].handPanel.selectedShip.transform.position.x, camera.position.x);
        Assert.Equal(PlayerManager.instance.players[1].handPanel.selectedShip.transform.position.y, camera.position.y);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ShowMenuSwapsTheKeyboardAndPadPanels()
    {
        Harness.Match();
        GameObject keyboard = UIControlButton.instance.keyboardPanel;
        GameObject pad = UIControlButton.instance.xboxPanel;
        Assert.True(keyboard.activeSelf && !pad.activeSelf);
        Harness.Input("1 ShowMenu");
        Assert.True(!keyboard.activeSelf && pad.activeSelf);
        // ShowMenu toggles, so a second press restores the first panel.
        Harness.Input("1 ShowMenu");
        Assert.True(keyboard.activeSelf && !pad.activeSelf);
    }

    [Fact]
    public void MenuMovesAcknowledgeAndEffectsPlayTheirSounds()
    {
        Harness.Match();
        EngineLoop.soundsPlayed.Clear();
        Harness.Input("1 Confirm"); // Raise Shields, on the lancer
        Harness.Input("1 Confirm");
        PadInput.Wait(1.5f);
        // Two confirms give these four sounds in this order; the last is named after the spawned
        // effect object.
        Assert.Equal(new[] { "MenuSwitch", "MenuSelect", "Acknolwedge", "shield buff effect(Clone)" }, EngineLoop.soundsPlayed);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void HitShipShakesAndSettlesAsteroidsTurnAndEffectsRemoveThemselves()
    {
        Harness.Match();
        Ship target = Harness.Ship(1, "frigate");
        // The frigate is set in column 10, in line with player 1's gunship, facing down.
        Harness.Place(target, 10, 9, Vector2.down);
        Transform hull = target.GetComponentInChildren<Shake>().transform;
        Vector3 rest = hull.localPosition;
        Transform rock = MapManager.instance.mapTerrain[0].GetComponentInChildren<Rotate>().transform;
        Quaternion startTurn = rock.localRotation;

        Harness.Input("1 CycleCard -1");
        Harness.Input("1 CycleCard -1"); // Open Fire
        Harness.Input("1 Confirm");
        Harness.Input("1 CycleDrone 1"); // the gunship
        Harness.Input("1 Confirm");
        // Playing the card turns the first asteroid's rock by 50 degrees, within one degree, and
        // launches a projectile tween.
        Assert.Equal(50, Quaternion.Angle(startTurn, rock.localRotation), 1);
        Assert.NotEmpty(EngineLoop.Visible<TweenToTarget>());
        bool shook = false;
        bool timedEffect = false;
        // Over 90 frames the hull must move at least once, and a self-removing effect must exist
        // at some point.
        for (int frame = 0; frame < 90; frame++)
        {
            PadInput.Run(1);
            shook |= hull.localPosition != rest;
            timedEffect |= EngineLoop.Visible<DestroyAfterDelay>().Count > 0;
        }
        Assert.True(shook);
        Assert.True(timedEffect);
        // One second later the shake has returned the hull to rest, and the tweens and effects are
        // gone.
        PadInput.Wait(1);
        Assert.Equal(rest, hull.localPosition);
        Assert.Empty(EngineLoop.Visible<TweenToTarget>());
        Assert.Empty(EngineLoop.Visible<DestroyAfterDelay>());
        Assert.Empty(EngineLoop.errors);
    }
}
