/*
 * Tests the game's views by driving them through their buttons from a started program, then
 * compares what they show against the model. Most tests begin a game with "She Who Will Feast" and
 * seed "7", and close the opening popups. The mods test starts from the main menu instead, writing
 * folders into the mods directory first. press and closeAll each run a frame after acting, so the
 * UI has updated before the test reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The views of a ruler's family, a nation's relations, the world's history, the alliance and the mods.</summary>
    public class ViewTests : GameTest
    {
        public ViewTests()
        {
            start();
        }

        /// <summary>
        /// A seeded new game from the main menu, with the start's hint dismissed.
        /// </summary>
        private Map newGame()
        {
            newGame(godEntry("She Who Will Feast"), "7");
            closeAll();
            return world.map;
        }

        private void closeAll()
        {
            dismissAll(world.ui);
            Runtime.frame();
        }

        private void press(Transform parent, string name)
        {
            click(parent, name);
            Runtime.frame();
        }

        private static Location capital(Map map, Func<Person, bool> ruler)
        {
            // Returns the first city whose ruler exists and satisfies the predicate, or null if
            // there is none.
            return map.locations.Find(l => l.settlement is Set_City && ((Set_City)l.settlement).ruler != null && ruler(((Set_City)l.settlement).ruler));
        }

        [Fact]
        public void familyButton_listsTheRulersRelatives_andAPortraitRecentresTheViewOnItsPerson()
        {
            Map map = newGame();
            // A ruler with at least one relation is chosen, so the family view has people to list.
            Location loc = capital(map, p => p.relations.Count > 0);
            Person ruler = loc.person();
            click(loc.hex, 0);

            press(world.ui.uiLeftPrimary.uiLocation.transform, "bFamily");

            PopupFamilyView view = world.ui.blocker.GetComponent<PopupFamilyView>();
            Assert.Equal(ruler.getName(), view.title.text);
            List<Person> listed = new List<Person>();
            foreach (UIE_PersonFromFamily row in view.content.gameObject.GetComponentsInChildren<UIE_PersonFromFamily>())
            {
                listed.Add(row.target);
            }
            List<Person> relatives = new List<Person>();
            foreach (RelObj rel in ruler.relations.Values)
            {
                // Relatives are the relations whose type is not NONE, each looked up in
                // map.persons. The listed rows must match them in both count and membership.
                if (rel.relation != RelObj.relType.NONE) relatives.Add(map.persons[rel.them]);
            }
            Assert.Equal(relatives.Count, listed.Count);
            Assert.All(relatives, p => Assert.Contains(p, listed));

            UIE_FamilyPortrait other = null;
            foreach (UIE_FamilyPortrait portrait in view.contentTree.gameObject.GetComponentsInChildren<UIE_FamilyPortrait>())
            {
                // Keeps the last portrait that is not the ruler. Clicking it re-centres the view
                // on that person, and the assert below checks that nothing is left queued behind
                // it.
                if (portrait.p != ruler) other = portrait;
            }
            other.bAgent.onClick.Invoke();
            Runtime.frame();

            Assert.Equal(other.p.getName(), world.ui.blocker.GetComponent<PopupFamilyView>().title.text);
            Assert.Empty(world.ui.blockerQueue);
        }

        [Fact]
        public void internationalView_showsARowForEachOtherNation_nearestFirst_withTheirStatus()
        {
            Map map = newGame();
            Location loc = map.locations.Find(l => l.soc is Society && l.settlement is Set_City);
            Society soc = (Society)loc.soc;
            click(loc.hex, 0);

            press(world.ui.uiLeftPrimary.uiLocation.internationalView.transform, "bInternationalView");

            PopupInternationalView view = world.ui.blocker.GetComponent<PopupInternationalView>();
            UIE_InternationalRelation[] rows = view.content.gameObject.GetComponentsInChildren<UIE_InternationalRelation>();
            // The expected rows are every other social group that has normal diplomacy and is not
            // gone.
            List<SocialGroup> others = map.socialGroups.FindAll(sg => sg != soc && sg.hasNormalDiplomacy() && !sg.isGone());
            Assert.Equal(others.Count, rows.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                Assert.Contains(rows[i].them, others);
                // Status is shown as a truncated percentage: a status of 0.456 becomes 45.6, cast
                // to 45, shown as "45%".
                Assert.Equal(((int)(soc.getRel(rows[i].them).status * 100)) + "%", rows[i].tRelStat.text);
                // Rows must be in non-decreasing step distance from the selected society.
                if (i > 0) Assert.True(map.getStepDist(soc, rows[i - 1].them) <= map.getStepDist(soc, rows[i].them));
            }
        }

        [Fact]
        public void playback_replaysTheRecordedTurnsInOrder_endingOnTheWorldAsItIsNow()
        {
            Map map = newGame();
            // Three turn ticks are recorded before playback is opened through the cheat command.
            for (int i = 0; i < 3; i++)
            {
                map.turnTick();
            }
            closeAll();

            Cheat.takeCommand(map, "playback");
            PopupPlayback view = world.ui.blocker.GetComponent<PopupPlayback>();
            Runtime.frame();
            // One frame shows turn 1. After five more frames playback has reached turn 3, and
            // every tile's colour equals the recorder's prevColours for that cell.
            Assert.Equal("Turn 1", view.turn.text);
            for (int i = 0; i < 5; i++)
            {
                Runtime.frame();
            }

            Assert.Equal("Turn 3", view.turn.text);
            for (int x = 0; x < map.sizeX; x++)
            {
                for (int y = 0; y < map.sizeY; y++)
                {
                    float[] now = map.statRecorder.prevColours[x][y];
                    Assert.Equal(new Color(now[0], now[1], now[2]), view.tiles[x][y].color);
                }
            }
        }

        [Fact]
        public void alliance_formedByANation_isAnnounced()
        {
            Map map = newGame();
            Society soc = (Society)capital(map, p => true).soc;

            // The alliance action is completed directly, without waiting for the nation to choose
            // it. Its popup has the flavour text "The Alliance".
            soc.an_formAlliance.complete();

            Assert.True(soc.isAlliance);
            Assert.Equal("The Alliance", world.ui.blocker.GetComponent<PopupImgMsg>().textFlavour.text);
        }

        [Fact]
        public void yourMods_listsTheModsFolders_andAChosenOneIsCheckedForUpload()
        {
            // Two folders are created in the real mods folder, and only myMod gets a modData.json.
            // The list must show both folder names, in this order.
            Directory.CreateDirectory(Path.Combine(EventManager.getModsFolder(), "blank"));
            Directory.CreateDirectory(Path.Combine(EventManager.getModsFolder(), "myMod"));
            File.WriteAllText(Path.Combine(EventManager.getModsFolder(), "myMod", "modData.json"), "{\"title\":\"My Mod\",\"description\":\"Crows\",\"tags\":[]}");
            world.ui.uiMainMenu.bMods.onClick.Invoke();
            PopupWorkshop workshop = world.ui.blocker.GetComponent<PopupWorkshop>();

            press(workshop.transform, "bUserMods");

            PopupScrollSet list = workshop.GetComponentInChildren<PopupScrollSet>();
            UIE_SelectableText[] rows = list.content.gameObject.GetComponentsInChildren<UIE_SelectableText>();
            Assert.Equal(new[] { "blank", "myMod" }, Array.ConvertAll(rows, r => r.body.text));
            // Choosing myMod removes the list but keeps the workshop as the blocker. It shows a
            // message built from the JSON title and description, with a Tags line reading "event",
            // and says it is ready to upload.
            rows[1].GetComponent<Button>().onClick.Invoke();
            Runtime.frame();

            Assert.Same(workshop.gameObject, world.ui.blocker);
            Assert.Null(workshop.GetComponentInChildren<PopupScrollSet>());
            string msg = workshop.GetComponentInChildren<PopupMsg>().text.text;
            Assert.Contains("Title: My Mod\nDescription: Crows\nTags: event", msg);
            Assert.Contains("Ready to upload", msg);
        }
    }
}
