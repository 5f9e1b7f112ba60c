/*
 * Lore challenge that revives a dead person, found through the soul property at the location, as a
 * vampire unit of the dark society. It is open to agents with enough blood mastery, and only while
 * that person carries The Hunger trait. Completion creates and registers the unit, marks the
 * person alive at full shadow and awareness, and removes the soul property so it cannot be raised
 * twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Raises the soul of a person who died under The Hunger as a vampire of the dark, consuming
    /// the soul.
    /// </summary>
    public class Mg_Vampire : Challenge
    {
        public Pr_FallenHuman soul;

        public Mg_Vampire(Location loc, Pr_FallenHuman pr_FallenHuman) : base(loc)
        {
            this.soul = pr_FallenHuman;
        }

        public override string getName()
        {
            return "Blood Magic: Vampire";
        }

        public override string getDesc()
        {
            // The person is looked up by soul.personIndex, the same index valid() and complete()
            // use.
            return "Returns " + map.persons[soul.personIndex].getFullName() + " to unlife as a vampire, which will feed on the people of human settlements and spread shadow among them. Consumes the soul.";
        }

        public override string getRestriction()
        {
            // The blood mastery requirement reuses The Hunger's parameter, which validFor also
            // checks.
            return "Requires the soul of a person who died under the effect of The Hunger, and blood magic " + map.param.mg_theHungerReq;
        }

        public override string getCastFlavour()
        {
            return "The grave does not hold those The Hunger has claimed. Called by name, and by blood, the dead rise, and the hunger rises with them.";
        }

        public override double getProfile()
        {
            return 20;
        }

        public override double getMenace()
        {
            return 30;
        }

        public override int getCompletionMenace()
        {
            return 20;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            // Lore is floored at 1; against complexity 30, lore 10 finishes in 3 turns and lore 0
            // in 30.
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 30;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.theHunger;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            return ua.getBloodMastery() >= map.param.mg_theHungerReq;
        }

        public override bool valid()
        {
            // Any trait that is a T_TheHunger, including a subclass, is enough; a person with no
            // traits fails.
            foreach (Trait t in map.persons[soul.personIndex].traits)
            {
                if (t is T_TheHunger)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The dead person becomes the vampire's person, brought back at full shadow and awareness.
        /// </summary>
        public override void complete(UA u)
        {
            Person p = map.persons[soul.personIndex];
            UAEN_Vampire vamp = new UAEN_Vampire(location, map.soc_dark, p);
            location.units.Add(vamp);
            map.units.Add(vamp);
            // The same Person object becomes the vampire's person, so clearing isDead and setting
            // shadow and awareness to 1 applies to the new unit.
            p.isDead = false;
            p.shadow = 1;
            p.awareness = 1;
            // Removing the soul consumes it, taking away the property this challenge was built on.
            location.properties.Remove(soul);
            msgString = p.getFullName() + " rises from the grave as a vampire.";
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.UNDEAD };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
