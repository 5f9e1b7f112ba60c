/*
 * Converts the society whose capital is fully shadowed into the Dark Empire. Cities of that
 * society whose ruler and settlement both have shadow below 0.9 are put into civil war; the
 * society is then flagged as the Dark Empire, its primary colour is darkened, its secondary colour
 * becomes dark red, and it stops being an alliance. valid permits this only while no society
 * anywhere carries the flag. complete re-checks the location conditions before changing anything,
 * and always appends the ruler message and pops the hint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_DarkEmpire : Ritual
    {
        public UA caster;
        public Rt_DarkEmpire(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Dark Empire";
        }

        public override string getDesc()
        {
            return "Converts a human nation into the Dark Empire, the focal point for enshadowed corrupted human nations. It can be called to war against other human nations. All dukes with personal shadow < 90% will immediately rebel, but any nobles in the Dark Empire will slowly gain shadow";

        }

        public override string getCastFlavour()
        {
            return "In the shadows, the aristocracy organises itself into a newer, darker, power structure. Authority passes down from the dark crown, and the broken souled arm themselves for war";

        }

        public override string getRestriction()
        {
            return "Requires a capital city with 100% shadow. There can only be one Dark Empire at one time.";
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
            return Challenge.challengeStat.COMMAND;
        }


        /// <summary>
        /// Progress is the agent's Command, floored at 1.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
            }
            return Math.Max(1, unit.getStatCommand());
        }


        /// <summary>
        /// The tutorial scenario with the Dark Empire god needs only 1 point of progress;
        /// everywhere else the ritual needs 50.
        /// </summary>
        public override double getComplexity()
        {
            if (map.tutorial && map.overmind.god is God_ScenarioDarkEmpire)
            {
                return 1;
            }
            else {
                return 50;
            }
            
        }

        public override int getCompletionMenace()
        {
            return 25;
        }

        public override int getCompletionProfile()
        {
            return 50;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        /// <summary>
        /// Accepts shadow above 0.99, the same threshold complete uses.
        /// </summary>
        public override bool validFor(UA ua)
        {
            SettlementHuman human = ua.location.settlement as SettlementHuman;
            return (human != null && ua.location.settlement.shadow > 0.99 && ua.location.soc as Society != null && ua.location.index == (ua.location.soc as Society).capital);
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.darkEmpire;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA ua)
        {
            msgString = "";

            SettlementHuman human = ua.location.settlement as SettlementHuman;
            Society sociate;
            // The conditions are repeated here because the location may have changed since
            // validFor was checked. sociate is assigned inside the condition, and short-circuiting
            // means it is set only when the earlier tests pass. It is read only inside this block.
            // Shadow of exactly 0.99 fails.
            if (human != null && ua.location.settlement.shadow > 0.99 && ua.location.soc as Society != null && ua.location.index == (sociate = (ua.location.soc as Society)).capital)
            {
                List<Location> toRebel = new List<Location>();

                // Only Set_City locations of this society that have a ruler are considered for
                // rebellion.
                foreach(Location loc in map.locations)
                {
                    if (loc.soc == sociate)
                    {
                        Set_City city = loc.settlement as Set_City;
                        if (city != null)
                        {
                            if (loc.person() != null)
                            {
                                // Both the ruler's shadow and the city's shadow must be below 0.9
                                // to rebel. Example: ruler 0.5 and city 0.95 stays loyal; ruler
                                // 0.5 and city 0.8 rebels.
                                if (loc.person().shadow < 0.9)
                                {
                                    if (loc.settlement.shadow < 0.9)
                                    {
                                        toRebel.Add(loc);
                                    }
                                }
                            }
                        }
                    }
                }
                if (toRebel.Count > 0)
                {
                    // The civil war is triggered before the society is flagged as the Dark Empire.
                    sociate.triggerCivilWar(toRebel);
                    // The message gives a count for several cities and the city's name for one.
                    if (toRebel.Count > 1)
                    {
                        msgString += toRebel.Count + " cities rebel";
                    }
                    else
                    {
                        msgString += toRebel[0].getName(true) + " rebels";
                    }
                    msgString += " against the new Dark Empire, as their souls revolt against the horrors to come and put up a pitiful show of defiance";
                }

                sociate.isDarkEmpire = true;
                // Only indices 0 to 2 (red, green, blue) are divided, so alpha is untouched. A
                // channel of 0.9 becomes 0.3.
                for (int i = 0; i < 3; i++)
                {
                    sociate.color[i] /= 3;
                }
                sociate.color2 = new Color(0.7f, 0f, 0f);
                // The alliance flag is cleared as part of the conversion.
                sociate.isAlliance = false;
            }


            // Appended whether or not the conversion block ran.
            msgString += "\n\n"+ua.getName()+" is now the ruler of the Dark Empire, and can lead it to war. If she is killed a new ruler can be appointed via a Dark Coronation ceremony, so you can continue to direct its military forces.";

            map.hintSystem.popHint(HintSystem.hintType.DARK_EMPIRE);
        }
        
        /// <summary>
        /// Blocks a second Dark Empire by returning false as soon as any society carries the flag.
        /// </summary>
        public override bool valid()
        {
            //check no dark empires
            foreach(Location loc in map.locations)
            {
                Society soc = loc.soc as Society;
                if (soc != null)
                {
                    if (soc.isDarkEmpire)
                    {
                        return false;
                    }
                }
            }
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
