/*
 * Defines a Command ritual that, at a human settlement with shadow exactly 1 and a Society as the
 * location's soc, sets the settlement's defence to 0 and halves the HP of every UM unit whose home
 * location is that location. Progress comes from Command, floored at 1, against complexity 5.
 * valid() always returns true, so validFor() is the only gate, and it checks the performing
 * agent's location.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_WelcomeDefeat : Ritual
    {
        public UA caster;
        public Rt_WelcomeDefeat(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        override public string getName()
        {
            return "Welcome Defeat";
        }

        override public string getDesc()
        {
            return "Causes a city with 100% shadow to reduce its defences to zero, and if an army is supported by this location it loses half its strength";
        }

        public override string getCastFlavour()
        {
            return "They throw down their arms, and wait patiently, almost eagerly, for whatever horrors fate will bring upon them";
        }

        override public string getRestriction()
        {
            return "Requires a human settlement with 100% shadow";
        }

        override public double getProfile()
        {
            return 0;
        }

        override public double getMenace()
        {
            return 50;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        override public Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
            }
            // An agent with zero or negative Command still makes 1 progress per turn.
            return Math.Max(1, unit.getStatCommand());
        }

        override public double getComplexity()
        {
            return 5;
        }

        public override int getCompletionMenace()
        {
            return 4;
        }

        public override int getCompletionProfile()
        {
            return 4;
        }

        override public bool validFor(UA ua)
        {
            SettlementHuman settlement = ua.location.settlement as SettlementHuman;
            // Shadow must equal exactly 1 as a value, so a settlement just below full shadow is
            // rejected.
            if (settlement != null && ua.location.settlement.shadow == 1 && ua.location.soc is Society)
                return true;
            return false;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.brokenWalls;
        }


        public override int isGoodTernary()
        {
            return -1;
        }
        override public void complete(UA ua)
        {
            msgString = "";
            // The settlement is taken from the performing agent's location, not the stored
            // caster's.
            SettlementHuman settlement = ua.location.settlement as SettlementHuman;
            if (settlement != null)
            {
                settlement.setDefence(0);
                // This scans every unit on the map, because armies tied to this location may be
                // elsewhere. Only UM units homed here are affected.
                foreach (Unit u in map.units)
                {
                    UM tUnit = u as UM;
                    if (tUnit != null && u.homeLocation == ua.location.index)
                    {
                        // Example: an army at 10 HP drops to 5. Because this halves the current
                        // HP, repeated completions keep halving it.
                        tUnit.hp /= 2;
                    }
                }
            }

        }


        public override bool valid()
        {
            return true;
        }
        override public int[] buildPositiveTags()
        {
            return new int[] { };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
