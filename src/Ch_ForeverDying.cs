/*
 * Defines a LORE challenge that puts a Curse_ForeverDying on the house of the person ruling this
 * location, paid for from the charge of a death property. valid and complete both require a ruling
 * person whose house does not already carry this curse. valid also requires enough charge, and
 * complete adds the curse and subtracts the cost from that charge.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_ForeverDying : Challenge
    {
        /// <summary>
        /// The death property whose charge pays for the curse. It is set in the constructor and
        /// read by valid and complete.
        /// </summary>
        public Pr_Death prDeath;
        public Ch_ForeverDying(Location loc, Pr_Death death)
            : base(loc)
        {
            this.prDeath = death; 
        }

        public override string getName()
        {
            return "Forever Dying"; 
        }

        public override string getDesc()
        {
            return "Causes the family of the ruler here to suffer a curse to their bloodline, which causes heroes to occasionally lose HP, and rulers to occasionally be disrupted and force their settlement into political gridlock. It can't kill the victim, but will reduce their effectiveness."; 
        }

        public override string getRestriction()
        {
            return "Requires the modifier <b>death</b> to be > " + map.param.ch_foreverDyingDeathCost.ToString() + "%"; 
        }

        public override string getCastFlavour()
        {
            return "Death seems to possess them, and be a part of their very beings, slowly killing them, without ever finishing the job."; 
        }

        public override double getProfile()
        {
            return 50;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.foreverDying;
        }

        public override double getMenace()
        {
            // Menace equals the location's death level.
            return location.getStandardPropertyLevel(Property.standardProperties.DEATH);
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE; 
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // With no ruling person there is no house to curse, so the challenge is invalid.
            if (location.person() != null)
            {
                Person p = location.person();

                // An existing Curse_ForeverDying on the house makes the challenge invalid, so this
                // path puts at most one such curse on a house.
                foreach (Curse c in p.house.curses)
                {
                    if (c is Curse_ForeverDying)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false; 
            }
            // A charge equal to the cost is enough. With a cost of 20, a charge of 20 passes and
            // is left at 0 after completion.
            return prDeath.charge >= map.param.ch_foreverDyingDeathCost;
        }

        public override int isGoodTernary()
        {
            return -1; 
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 5; 
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));

            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 40; 
        }

        public override void complete(UA u)
        {
            // Without a settlement, completion does nothing and no charge is spent.
            if (location.settlement == null)
            {
                return; 
            }
            if (location.person() != null)
            {
                Person p = location.person();

                foreach (Curse c in p.house.curses)
                {
                    if (c is Curse_ForeverDying)
                    {
                        //already exists, ignore
                        return; 
                    }
                }

                // The charge is deducted only after a curse has been added. The duplicate path and
                // the no-person path return without spending anything.
                p.house.curses.Add(new Curse_ForeverDying());
                prDeath.charge -= map.param.ch_foreverDyingDeathCost;
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.CRUEL };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
