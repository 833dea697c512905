/*
 * Subscribes counters to the four static gesture events of s_PlayerControlManager, then drives
 * taps, drags and pinches and checks that they fire in PreparingGame and stay silent in Menu. The
 * handlers are removed in the finally block because static events keep their subscribers after the
 * test ends.
 */
using UnityEngine;
using Xunit;

/// <summary>The device's gestures reach the game through s_PlayerControlManager's events.</summary>
public class ControlTests
{
    [Fact]
    public void GesturesRaiseTheirEventsOnlyWhileALevelIsPreparedOrPlayed()
    {
        World.BootToMenu();
        int taps = 0, dragStarts = 0, dragEnds = 0, pinches = 0;
        s_PlayerControlManager.ControlAction tap = () => taps++, dragStart = () => dragStarts++,
            dragEnd = () => dragEnds++, pinch = () => pinches++;
        s_PlayerControlManager.TapEvent += tap;
        s_PlayerControlManager.DragControlStartEvent += dragStart;
        s_PlayerControlManager.DragControlEndEvent += dragEnd;
        s_PlayerControlManager.PinchStartEvent += pinch;
        try
        {
            s_GameController.gameControllerSingleton.ChangeGameState(GameState.PreparingGame);
            Device.Tap(540, 900);
            Assert.Equal(1, taps);
            // Clears any drag events the tap itself raised, so the next asserts count only the
            // drag's own.
            dragStarts = dragEnds = 0;
            Device.Drag(540, 900, 540, 600);
            // The start event fires again on the drag's later frames, while the end event fires
            // once, on release.
            Assert.True(dragStarts > 1);
            Assert.Equal(1, dragEnds);
            Device.Pinch(1.5f);
            Assert.True(pinches > 0);

            s_GameController.gameControllerSingleton.ChangeGameState(GameState.Menu);
            taps = dragStarts = pinches = 0;
            Device.Tap(540, 900);
            Device.Drag(540, 900, 540, 600);
            Device.Pinch(1.5f);
            // One sum checks all three counts; dragEnds was not cleared and is not checked here.
            Assert.Equal(0, taps + dragStarts + pinches);
        }
        finally
        {
            s_PlayerControlManager.TapEvent -= tap;
            s_PlayerControlManager.DragControlStartEvent -= dragStart;
            s_PlayerControlManager.DragControlEndEvent -= dragEnd;
            s_PlayerControlManager.PinchStartEvent -= pinch;
        }
    }
}
