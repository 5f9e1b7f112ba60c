/*
 * A lore challenge that, when finished by an eligible agent, defeats the player through the
 * overmind and so ends the game. valid gates it on world panic reaching a threshold unless the
 * game has already ended, and validFor limits it to UAG_Mage agents with enough awareness.
 * getUtility sums a fixed self-cost with bonuses for full awareness and world panic, and with
 * penalties for a missing arcane fortress or a recent attempt. onBegin feeds that last penalty by
 * stamping cooldownTurn. The debugLure flag relaxes both gates and adds a large lure to utility.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_ReforgeTheSeals : Challenge
    {
        /// <summary>
        /// Turn on which the latest attempt began. Starting at -1024 makes the gap in getUtility
        /// equal to map.turn plus 1024, so a new challenge starts with that head start against the
        /// cooldown window.
        /// </summary>
        public int cooldownTurn = -1024;
        public bool debugLure = false; // Deus Ex Machina, will auto complete eventually


        public Ch_ReforgeTheSeals(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Reforge The Seal";
        }

        public override double getProfile()
        {
            return 1000;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ut = base.getUtility(ua, msgs);

            double mod = -100; // Do not want to do this, might get captured, etc

            ut += mod;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Cost to Self", mod));
            }

            // Fully aware heroes are drawn to this, less so if touched by shadow

            if (ua.person.awareness == 1)
            {
                // Only an agent whose awareness is exactly 1 gets this. With shadow 0.25 it adds
                // 200 * 0.75 = 150, and at shadow 1 it adds nothing.
                mod = 200 * (1 - ua.person.shadow);
                ut += mod;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Awareness", mod));
                }
            }


            // Scales linearly with panic: a world panic of 0.5 adds 100.
            mod = 200 * map.worldPanic;
            ut += mod;

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("World Panic", mod));
            }

            // Requires an Arcane Fortress

            mod = (-2) * (100 - location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS));
            // The fortress penalty is zero at a property level of 100 and grows by 2 for each
            // missing point. A level of 40 costs -120, and a level of 0 costs -200.
            ut += mod;

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("No Arcane Fotress", mod));
            }

            // onBegin stamps cooldownTurn when an attempt starts, not when it ends. So this -200
            // applies for the cooldown window after any start.
            if (map.turn - cooldownTurn < map.param.ch_reforgeTheSealsCooldown)
            {
                mod = -200;
                ut += mod;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Recent Failure", mod));
                }
            }

            if (debugLure)
            {
                mod = 20000;
                ut += mod;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Debug Lure", mod));
                }
            }


            return ut;
        }

        /// <summary>
        /// Records the start turn that getUtility compares against the ch_reforgeTheSealsCooldown
        /// parameter.
        /// </summary>
        public override void onBegin(Unit unit)
        {
            cooldownTurn = map.turn;
        }


        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", unit.getStatLore()));
            }

            // Progress per turn is the agent's raw lore stat, passed through with no clamp.
            return unit.getStatLore();
        }

        public override double getComplexity()
        {
            return 170;
        }

        /// <summary>
        /// With debugLure set, the awareness requirement is dropped but the UAG_Mage type check
        /// stays. Otherwise the agent's awareness must exceed 0.5.
        /// </summary>
        public override bool validFor(UA ua)
        {
            if (debugLure) // God's power will draw in the bravest of Necromancers ;) Obviously this is only valid for them
            {
                return ua is UAG_Mage;
            }

            return ua.person.awareness > 0.5f && ua is UAG_Mage;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.reforgeTheSeal;
        }

        public override bool isChannelled()
        {
            return true;
        }


        public override int isGoodTernary()
        {
            return 1;
        }

        public override string getDesc()
        {
            return "Seals away your God for the next few thousand years, causing you to lose the game";
        }

        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level1;
        }

        public override void complete(UA u)
        {
            // Completion calls the overmind's defeat with a message naming the agent.
            map.overmind.defeat(u.getName() + " has managed to reforge the seals, and condemend you to waiting thousands of years until you can return to the world");
        }

        public override bool valid()
        {
            // This check runs before debugLure, so once the end of the game is reached the
            // challenge is invalid even with the lure set.
            if (map.overmind.endOfGameAchieved)
            {
                return false;
            }

            if (debugLure)
            {
                return true;
            }

            // Otherwise the challenge is available only while world panic is at or above the
            // panic_forReforgeSeal parameter.
            return map.worldPanic >= map.param.panic_forReforgeSeal;
        }



        public override int[] buildPositiveTags()
        {
            return new int[] { (Tags.COOPERATION) };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
