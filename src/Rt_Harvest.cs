/*
 * Consumes a fallen-human property at the caster's location to lengthen howl traits. valid() holds
 * only while that location has a Pr_FallenHuman with positive charge. complete removes one such
 * property and adds ch_harvestHowlDur turns to every T_Howl_Sin and T_Howl_Madness trait on the
 * completing unit. It also sets msgString to name the consumed soul. The location is read through
 * the stored caster, while the traits come from the unit passed to complete.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Consumes a human soul at the location to increase howls
    /// </summary>
    public class Rt_Harvest : Ritual
    {
        /// <summary>
        /// The unit whose location valid and complete search for fallen-human properties.
        /// </summary>
        public UA caster;

        public Rt_Harvest(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Harvest";
        }
        
        public override string getCastFlavour()
        {
            return "The horseman tilts his head back and lets out an inhuman wail, which persists for weeks, piercing the world in ways which mortal sound cannot.";
        }

        public override string getDesc()
        {
            // The turn count shown is read from map parameters each time, so it tracks whatever
            // ch_harvestHowlDur holds.
            return "Harvests a human soul (removing it) in order to increase the charge on all Howl traits by "+map.param.ch_harvestHowlDur.ToString()+" turns remaining";
        }

        public override string getRestriction()
        {
            return "Requires a location with a Human Soul modifier";
        }
        public override double getProfile()
        {
            return 10;
        }
        public override double getMenace()
        {
            return 20;
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.LORE;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            // Lore floored at 1 gives at least one point of progress per turn.
            return Math.Max(1, unit.getStatLore());
        }
        public override double getComplexity()
        {
            return 1;
        }
        public override int getCompletionMenace()
        {
            return 7;
        }
        public override int getCompletionProfile()
        {
            return 1;
        }
        public override bool validFor(UA ua)
        {
            return true;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.harvest;
        }
        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // Reset first, so msgString stays empty when the unit has no howl trait.
            msgString = "";

            Pr_FallenHuman target = null;
            // If several qualifying properties exist, the loop keeps overwriting target, so the
            // last one in list order is the one removed.
            foreach (Property p in caster.location.properties)
            {
                if (p is Pr_FallenHuman && p.charge > 0)
                {
                    target = p as Pr_FallenHuman;
                }
            }
            // Removing the property takes that soul out of the location, so valid() fails
            // afterwards unless another charged one remains.
            caster.location.properties.Remove(target);
            
            // Each matching trait gets the same extension, so a unit with both kinds has both
            // lengthened. For example, 10 and 4 turns left with a parameter of 5 become 15 and 9.
            foreach (Trait t in u.person.traits)
            {
                if (t is T_Howl_Sin)
                {
                    (t as T_Howl_Sin).turnsLeft += u.map.param.ch_harvestHowlDur;
                    msgString = u.getName() + " consumes the soul of " + target.nameOnDeath + " to empower their howl with terrifying magics";
                }
                if (t is T_Howl_Madness)
                {
                    (t as T_Howl_Madness).turnsLeft += u.map.param.ch_harvestHowlDur;
                    msgString = u.getName() + " consumes the soul of " + target.nameOnDeath + " to empower their howl with terrifying magics";
                }

            }
        }

        public override bool valid()
        {
            // Returns true on the first fallen-human property with charge above zero; properties
            // with zero or negative charge do not count.
            foreach(Property p in caster.location.properties)
            {
                if (p is Pr_FallenHuman && p.charge > 0)
                {
                    return true;
                }
            }
            return false;
        }
        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.SHADOW  };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
