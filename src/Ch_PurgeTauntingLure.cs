/*
 * Intrigue-based challenge that removes a taunting lure but leaves behind a personal item of the
 * purging hero. Utility rises with the lure's strength and gains fixed bonuses when the location's
 * ruler shares the unit's house or when the location is the unit's home. Completion deletes the
 * first Pr_TauntingLure among the location's properties. It then places a new Pr_ItemCache at the
 * unit's location, holding an I_PersonalItem for the unit's person, and announces the drop.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Allows removing a taunting lure
    /// </summary>
    public class Ch_PurgeTauntingLure : Challenge
    {
        /// <summary>
        /// The lure this challenge was built for. Only its strength is read here, while completion
        /// removes the first taunting lure it finds.
        /// </summary>
        public Pr_TauntingLure lure;

        public Ch_PurgeTauntingLure(Location loc, Pr_TauntingLure pr) : base(loc)
        {
            lure = pr;
        }
        override public string getName()
        {
            return "Purge Taunting Lure";
        }
        
        override public string getDesc()
        {
            return "Removes the Taunting Lure in this location, but drop a personal item";
        }

        override public double getProfile()
        {
            return map.param.mg_purgeTauntingLureProfile;
        }
        override public double getMenace()
        {
            return map.param.mg_purgeTauntingLureMenace;
        }
        public override int getCompletionProfile()
        {
            return 2;
        }
        public override int getSimplificationLevel()
        {
            return 0;
        }
        override public challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE;
        }
        

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            return (System.Math.Max(1, unit.getStatIntrigue()));
        }

        override public double getComplexity()
        {
            return 5;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }
        override public Sprite getSprite()
        {
            return map.world.iconStore.tauntingLure;
        }
        public override int isGoodTernary()
        {
            return 1;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs = null)
        {
            double utility = base.getUtility(ua, msgs);
            // Extra value added if the location's ruler is a family member
            if (location.person() != null)
            {
                if (ua.person.house == location.person().house)
                {
                    double extraValue = map.param.mg_purgeTauntingLureMenaceBonus;
                    utility += extraValue;
                    if(msgs != null)
                        msgs.Add(new ReasonMsg("Near Family Member", extraValue));
                }
            }
            // homeLocation is compared against the location's index. Both bonuses use the same
            // parameter, so a unit at home near its family gains it twice.
            if(location.index == ua.homeLocation)
            {
                double extraValue = map.param.mg_purgeTauntingLureMenaceBonus;
                utility += extraValue;
                if (msgs != null)
                    msgs.Add(new ReasonMsg("In my home location", extraValue));
            }
            // Lure strength adds directly to utility; strength 12 adds 12.
            double extraValue2 = lure.str;
            utility += extraValue2;
            if(msgs != null)
                msgs.Add(new ReasonMsg("Growing Lure Strength", extraValue2));
            return utility;
        }
        override public void complete(UA u)
        {
            Property tl = null;
            foreach (Property pr in location.properties)
            {
                if (pr is Pr_TauntingLure)
                {
                    tl = pr;
                    break;
                }
            }
            if (tl != null)
            {
                location.properties.Remove(tl);
                // The item is tied to the completing unit's person. The cache gets a three-slot
                // array with the item in the first slot and two empty slots.
                Item item = new I_PersonalItem(u.map, u.person);
                // The cache is only created when a lure was found and removed.
                Pr_ItemCache newCache = new Pr_ItemCache(u.location);
                newCache.items = new Item[3] { item, null, null };
                u.location.properties.Add(newCache);
                map.addUnifiedMessage(u, null, "Item Dropped", u.getName() + " has purged the Taunting Lure at " + u.location.getName(true) + ", but has failed to realise the true intent, the theft of a personal item. It is now left as an item cache in the location. Retrieve it to employ it in rituals or schemes against the hero (challenge available next turn)", UnifiedMessage.messageType.TAUNTING_LURE, true);

            }
        }

        override public bool valid()
        {
            return true;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.SHADOW };
        }
    }
}
