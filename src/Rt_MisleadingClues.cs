/*
 * Spends a personal item carried by the caster to plant Pr_MisleadingClues at the location, naming
 * the item's owner. valid() checks the stored caster's items for any I_PersonalItem. complete
 * picks one of the completing unit's personal items at random. If that item's owner has a UA unit,
 * it adds the clues property pointing at that unit and removes the item from the inventory.
 * Otherwise nothing is added and the item is kept.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Places misleading clues which lead the next challenge's menace and profile astray onto a specific hero
    /// The clues will require a personal item from that hero
    /// </summary>
    public class Rt_MisleadingClues : Ritual
    {
        /// <summary>
        /// The unit whose inventory valid() searches for a personal item.
        /// </summary>
        public UA caster;

        public Rt_MisleadingClues(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Misleading Clues";
        }

        public override string getCastFlavour()
        {
            return "The enemy is insiduous, the cult slips in past even the most vigilant and watchful guards, and an atmosphere of suspicion and paranoia arises. Anyone could be a suspect, and any clues found will be taken as certain proof, as long as a few subtle magics are used to fascinate the investigators and further their fears and biases.";
        }

        public override string getDesc()
        {
            return "Places a misleading set of clues which indicate that a hero is responsible for the crimes of your agent. The next challenge to be accomplished in this location will give its <b>menace</b> and <b>profile</b> to a hero instead of your agent, using a <b>personal item</b> stolen from them. Does not affect heroes/rulers from blaming your agents for assassinations.";
        }

        public override string getRestriction()
        {
            return "Requires a personal item from a hero (or agent)";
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
            return Challenge.challengeStat.INTRIGUE;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }
            // Intrigue floored at 1 gives at least one point of progress per turn.
            return Math.Max(1, unit.getStatIntrigue());

        }
        public override double getComplexity()
        {
            return 30;
        }
        public override int getCompletionMenace()
        {
            return 5;
        }
        public override int getCompletionProfile()
        {
            return 0;
        }
        public override bool validFor(UA ua)
        {
            return true;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.clues;
        }
        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA cast)
        {

            int candidateCount = 0;
            I_PersonalItem chosen = null;
            UA chosenPerson;

            // Reservoir sampling over personal items: the k-th one found replaces the pick with
            // chance 1/k, so with three items each ends up chosen with chance 1/3. Null slots and
            // other item types give null from the as cast and are skipped.
            foreach (Item item in cast.person.items)
            {
                I_PersonalItem i = item as I_PersonalItem;
                if (i != null)
                {
                    candidateCount++;
                    if (Eleven.random.Next(candidateCount) == 0)
                    {
                        chosen = i;
                    }
                }
            }
            // The item's person must have a unit that is a UA. Otherwise the ritual completes with
            // no clues placed and the item stays in the inventory.
            if (chosen != null && chosen.person().unit is UA)
            {
                chosenPerson = chosen.person().unit as UA;
                cast.location.properties.Add(new Pr_MisleadingClues(cast.location, chosenPerson));
                // Every slot holding the chosen item, matched by reference, is set to null. Later
                // items are not shifted down.
                for (int q = 0; q < cast.person.items.Length; q++)
                {
                    if (cast.person.items[q] == chosen)
                    {
                        cast.person.items[q] = null;
                    }
                }
            }
        }
        public override bool valid()
        {
            // Returns true on the first personal item; empty slots and other items do not count.
            foreach (Item item in caster.person.items)
            {
                I_PersonalItem i = item as I_PersonalItem;
                if (i != null)
                {
                    return true;
                }
            }
            return false;
        }
        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.GOLD };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] {  };
        }
    }
}
