/*
 * Checks the state right after start: the main menu with its god list, the blocker queue showing
 * one popup at a time, the dismiss key blocked while game input is off, locked gods under the demo
 * flag, and the keybinding popup taking the next key for a clicked row. Each test runs on the
 * world started in the constructor. Mappings are static, so the keybinding test puts PAN_UP back
 * in finally.
 */
using System;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The program's start as the host runs it: a World object put in the scene, then frames.</summary>
    public class StartTests : GameTest
    {
        public StartTests()
        {
            start();
        }

        [Fact]
        public void start_showsTheMainMenuWithEveryGod_andHidesTheGamePanels()
        {
            Assert.True(world.ui.uiMainMenu.gameObject.activeInHierarchy);
            Assert.False(world.ui.uiTopLeft.gameObject.activeInHierarchy);
            // Eight god entries are expected in the list.
            Assert.Equal(8, world.ui.uiMainMenu.godList.childCount);
            Assert.NotNull(godEntry("She Who Will Feast"));
            world.ui.checkData();
        }

        [Fact]
        public void blockerQueue_aSecondPopupWaitsUntilTheFirstIsRemoved()
        {
            world.prefabStore.popMsg("first");
            world.prefabStore.popMsg("second");
            GameObject first = world.ui.blocker;
            // The second popup waits at the front of the queue, inactive, while the first is the
            // blocker.
            GameObject second = world.ui.blockerQueue[0];
            Assert.Equal("first", first.GetComponent<PopupMsg>().text.text);
            Assert.False(second.activeInHierarchy);

            first.GetComponent<PopupMsg>().bDismiss.onClick.Invoke();
            Runtime.frame();

            // Uses Unity's overloaded ==, under which a destroyed object compares equal to null
            // even though the C# reference still exists.
            Assert.True(first == null);
            Assert.Same(second, world.ui.blocker);
            Assert.True(second.activeInHierarchy);
            Assert.Empty(world.ui.blockerQueue);
        }

        [Fact]
        public void dismissKey_closesTheBlocker_butNotWhileGameInputIsOff()
        {
            world.prefabStore.popMsg("message");
            // With game input disabled, the key must leave the popup open.
            world.ui.uiInputs.disable = true;
            Input.pressKey(UIKeybinds.mappings[UIKeybinds.Action.DISMISS_POPUP]);
            Runtime.frame();
            Assert.NotNull(world.ui.blocker);

            world.ui.uiInputs.disable = false;
            Input.pressKey(UIKeybinds.mappings[UIKeybinds.Action.DISMISS_POPUP]);
            Runtime.frame();
            Assert.True(world.ui.blocker == null);
        }

        [Fact]
        public void lockedGod_showsItsLockMessage_whileTheDemoFlagStands()
        {
            godEntry("Vinerva").onClick.Invoke();
            Assert.Equal("Unavailable in demo", world.ui.blocker.GetComponent<PopupMsg>().text.text);
            // A locked god leaves no god chosen.
            Assert.Null(world.ui.uiMainMenu.chosen);

            godEntry("She Who Will Feast").onClick.Invoke();
            Assert.IsType<God_Snake>(world.ui.uiMainMenu.chosen);
            Assert.True(world.ui.uiMainMenu.bStart.gameObject.activeSelf);
        }

        [Fact]
        public void keyBindings_listEveryAction_andARowClickedTakesTheNextKey()
        {
            KeyCode before = UIKeybinds.mappings[UIKeybinds.Action.PAN_UP];
            try
            {
                world.ui.uiMainMenu.bKeyBindings.onClick.Invoke();
                PopupKeybindsANW popup = world.ui.blocker.GetComponent<PopupKeybindsANW>();
                // One row is expected for each Action value.
                Assert.Equal(Enum.GetValues(typeof(UIKeybinds.Action)).Length, popup.content.childCount);
                // Opening the popup is expected to switch game input off while rebinding.
                Assert.True(world.ui.uiInputs.disable);

                popup.content.GetChild(0).GetComponent<Button>().onClick.Invoke();
                // The next key event after a row click becomes that row's binding, both in the
                // mappings and in the row's label.
                Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.F };
                Runtime.frame();

                Assert.Equal(KeyCode.F, UIKeybinds.mappings[UIKeybinds.Action.PAN_UP]);
                Assert.Equal("F", popup.content.GetChild(0).GetComponent<UIE_Keybind>().currentValue.text);
            }
            finally
            {
                UIKeybinds.mappings[UIKeybinds.Action.PAN_UP] = before;
            }
        }
    }
}
