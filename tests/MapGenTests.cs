/*
 * Tests map generation through the game's static constructors, and hosts the helpers that other
 * test classes, such as the automatic-play tests, use to get a fresh map. The options helper
 * clears the shared static map first, then generate puts a new World in the scene, runs one frame
 * and builds a map on it. The facts check that generation is repeatable for a seed, runs for each
 * listed god and honours the options.
 */
using System.Collections.Generic;
using Assets.Code;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MapGenTests : GameTest
    {
        /// <summary>
        /// The new-game screen's options with the given seed. They take their sizes from the last
        /// map, so there is none, as at the program's start.
        /// </summary>
        public static GameOptions options(int seed)
        {
            World.staticMap = null;
            GameOptions options = new GameOptions();
            options.seed = seed;
            return options;
        }

        /// <summary>
        /// A new game's map on the World the engine starts, made as the new-game screen makes it:
        /// new Map(world, god, options), then gen().
        /// </summary>
        public static Map generate(God god, GameOptions options)
        {
            World world = new GameObject("World").AddComponent<World>();
            // The frame runs the World's Start, which sets the interface to the main menu before
            // any map exists on it.
            Runtime.frame();
            Map map = new Map(world, god, options);
            map.gen();
            return map;
        }

        public static Map generate(int seed, God god)
        {
            return generate(god, options(seed));
        }

        [Fact]
        public void gen_buildsASeededWorld()
        {
            // Earlier Worlds stay in the scene until the test's Dispose destroys them.
            Map map = generate(7, new God_Snake());

            for (int i = 0; i < map.locations.Count; i++)
            {
                // Each location's index must equal its position in the list.
                Assert.Equal(i, map.locations[i].index);
            }
            for (int x = 0; x < map.sizeX; x++)
            {
                for (int y = 0; y < map.sizeY; y++)
                {
                    if (map.landmass[x][y])
                    {
                        // Every land hex must sit in the territory of the location its
                        // locationIndex names.
                        Assert.Contains(map.grid[x][y], map.locations[map.grid[x][y].locationIndex].territory);
                    }
                }
            }
            Society kingdom = null;
            // The last society found with both a capital and a sovereign is kept.
            foreach (SocialGroup sg in map.socialGroups)
            {
                Society soc = sg as Society;
                if (soc != null && soc.getCapital() != null && soc.getSovreign() != null)
                {
                    kingdom = soc;
                }
            }
            Assert.NotNull(kingdom);
            Assert.IsType<Set_City>(kingdom.getCapital().settlement);

            // A second map from the same seed and god must match the first in location count,
            // location positions and names, and in each person's first name, in the same order.
            Map again = generate(7, new God_Snake());
            Assert.Equal(map.locations.Count, again.locations.Count);
            for (int i = 0; i < map.locations.Count; i++)
            {
                Assert.Equal(map.locations[i].hex.x, again.locations[i].hex.x);
                Assert.Equal(map.locations[i].hex.y, again.locations[i].hex.y);
                Assert.Equal(map.locations[i].getName(), again.locations[i].getName());
            }
            Assert.Equal(map.persons.Count, again.persons.Count);
            for (int i = 0; i < map.persons.Count; i++)
            {
                Assert.Equal(map.persons[i].firstName, again.persons[i].firstName);
            }
        }

        /// <summary>
        /// Each god's world is made, and the first turn's challenges are those of the world as the
        /// god's start left it (its tomb may take a settlement's place).
        /// </summary>
        [Fact]
        public void gen_runsForEveryGod_andTheFirstTurnsChallengesAreTheWorldsAsStarted()
        {
            // Eight gods, each given seed 5.
            God[] gods = new God[] { new God_Snake(), new God_LaughingKing(), new God_Vinerva(), new God_Ophanim(), new God_Mammon(), new God_SimpleKing(), new God_ScenarioDarkEmpire(), new God_MapGen() };
            foreach (God god in gods)
            {
                Map map = generate(5, god);
                foreach (Location loc in map.locations)
                {
                    List<string> listed = loc.GetChallenges().ConvertAll(c => c.getName());
                    // The names are listed before repopulating, so the check passes only if
                    // generation left each location's challenges, in order, as
                    // populateStandardChallenges makes them.
                    loc.populateStandardChallenges();
                    Assert.Equal(loc.GetChallenges().ConvertAll(c => c.getName()), listed);
                }
            }
        }

        [Fact]
        public void gen_followsTheOptions()
        {
            GameOptions opts = options(5);
            opts.pangea = true;
            opts.noOrcs = true;
            opts.noDeepOnes = true;
            Map map = generate(new God_Snake(), opts);

            for (int x = 0; x < map.sizeX; x++)
            {
                for (int y = 0; y < map.sizeY; y++)
                {
                    // With pangea on, every land hex has landmass ID 0 and every sea hex has -1.
                    Assert.Equal(map.landmass[x][y] ? 0 : -1, map.landmassID[x][y]);
                }
            }
            foreach (SocialGroup sg in map.socialGroups)
            {
                Assert.False(sg is SG_Orc || sg is SG_DeepOnes);
            }
        }
    }
}
