/*
 * A ritual that cools the land around the casting agent and then has the map recompute terrain
 * from the new temperatures. Progress comes from the agent's Lore, and completion lowers the
 * temperature offset of every hex close enough to the caster's hex. Both validity checks accept
 * any agent at any location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_BringTheSnows : Ritual
    {
        public UA caster;
        public Rt_BringTheSnows(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Bring the Snows";
        }

        public override string getDesc()
        {
            return "Causes this and surrounding locations to grow colder, reducing <b>habitability</b> if the climate is temperate or colder. Low habilitability can reduce <b>food</b> production which can lead to mass starvation and <b>unrest</b>, which can reduce <b>security</b>. Can eradicate settlements if they were already cold enough.";
        }

        public override string getCastFlavour()
        {
            return "The world begins to freeze, the sun grows colder and the leaves fall. The cold earth gives less each harvest, and the people will grow hungry quickly, without a spring to look forward to.";
        }

        public override string getRestriction()
        {
            return "";
        }

            public override double getProfile()
        {
            return 0;
        }

        public override double getMenace()
        {
            return 50;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.LORE;
        }


        /// <summary>
        /// Lore is floored at 1, so an agent with zero or negative Lore still advances one point
        /// per turn and finishes the fixed complexity of 90 in 90 turns. When a message list is
        /// passed, the same floored value is reported so the breakdown matches the returned
        /// progress.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            return Math.Max(1, unit.getStatLore());
        }


        public override double getComplexity()
        {
            return 90;
        }

        public override int getCompletionMenace()
        {
            return 35;
        }

        public override int getCompletionProfile()
        {
            return 20;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.bringSnow;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // The centre is the hex the completing agent stands on, read at completion time rather
            // than when the ritual was started.
            Hex h = u.location.hex;

            // The message is cleared so that no text from an earlier completion carries over.
            msgString = "";
            // Every hex on the whole grid is tested, so the cost grows with map size rather than
            // with the radius.
            foreach (Hex[] ha in World.staticMap.grid)
            {
                foreach (Hex i in ha)
                {
                    // Straight-line distance in grid coordinates. For example, hexes (10,10) and
                    // (13,14) are 5 apart.
                    double dist = Math.Sqrt((h.x - i.x) * (h.x - i.x) + (h.y - i.y) * (h.y - i.y));
                    // The random term is drawn again for each hex, so the edge of the cooled area
                    // is uneven. A hex at distance 4.5 is cooled only when the draw pushes the
                    // threshold above 4.5.
                    if (dist < 4 + Eleven.random.Next(2))
                    {
                        // The offset is subtracted rather than set, so repeated casts over the
                        // same area keep stacking. Two casts take a hex from 0 to -0.16.
                        i.transientTempDelta -= 0.08f;
                    }
                }
            }
            // Terrain is reassigned once, after all hexes are updated, so the whole cooled area
            // shows its new terrain together.
            GraphicalMap.map.assignTerrainFromClimate();
        }
        
        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
