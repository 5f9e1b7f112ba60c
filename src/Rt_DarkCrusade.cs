/*
 * A Command ritual that sends the Dark Empire to invade the society holding this location. valid
 * only reports whether any location belongs to a society flagged as the Dark Empire. validFor
 * requires a human settlement held by a Society other than the Dark Empire. complete finds the
 * Dark Empire again by scanning locations, declares the war and sets its objective to invasion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_DarkCrusade : Ritual
    {
        public UA caster;
        public Rt_DarkCrusade(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Dark Crusade";
        }

        public override string getDesc()
        {
            return "Cause the Dark Empire to declare war on this location's society, attempting to invade it. The nobles will slowly gain shadow while they are under the rule of the Dark Empire";

        }

        public override string getCastFlavour()
        {
            return "The dark forces march, seeking to expand their terrible domain, and force new lands into compliance";

        }

        public override string getRestriction()
        {
            return "Requires a human settlement held by a human society";
        }

        public override double getProfile()
        {
            return 0;
        }

        public override double getMenace()
        {
            return 50;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }


        /// <summary>
        /// Progress is the agent's Command, floored at 1, against a complexity of 10.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
            }
            return Math.Max(1, unit.getStatCommand());
        }


        public override double getComplexity()
        {
            return 10;
        }

        public override int getCompletionMenace()
        {
            return 7;
        }

        public override int getCompletionProfile()
        {
            return 7;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.war;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA ua)
        {
            // Cleared first, so the message stays empty when no war is declared.
            msgString = "";
            Society dark = null;

            // The first location owned by a Dark Empire society supplies it. The loop breaks
            // there, since only one Dark Empire is expected.
            foreach (Location loc in map.locations)
            {
                Society soc = loc.soc as Society;
                if (soc != null)
                {
                    if (soc.isDarkEmpire)
                    {
                        dark = soc;
                        break;
                    }
                }
            }


            // No war is declared if the location has no society, if no Dark Empire exists any
            // more, or if the location already belongs to the Dark Empire.
            if (ua.location.soc != null && dark != null && ua.location.soc != dark)
            {

                War w = map.declareWar(dark, ua.location.soc, true);
                // The objective is set after declareWar returns, so it replaces whatever objective
                // the war started with.
                w.attackerObjective = War.warType.INVASION;

                msgString = dark.getName() + " begins its dark crusade to conquer " + ua.location.soc.getName();
            }

        }

        public override bool validFor(UA ua)
        {
            SettlementHuman human = ua.location.settlement as SettlementHuman;
            // Casting as Society rejects locations held by other kinds of social group, and the
            // Dark Empire cannot target its own land.
            return (human != null && ua.location.soc as Society != null && !(ua.location.soc as Society).isDarkEmpire);
        }

        public override bool valid()
        {
            // Returns at the first Dark Empire found and false when none exists, so the ritual
            // stays unavailable until one has been founded.
            foreach (Location loc in map.locations)
            {
                Society soc = loc.soc as Society;
                if (soc != null)
                {
                    if (soc.isDarkEmpire)
                    {
                        return true;
                    }
                }
            }
            return false;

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
