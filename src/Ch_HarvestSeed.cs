/*
 * Defines a challenge that gives the completing agent a new I_VinervaSeed item and pops the
 * Vinerva seed hint. It has no preconditions and makes a flat 1 progress per turn against
 * complexity 1. Its own getUtility values it only when the agent has an empty item slot.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_HarvestSeed : Challenge
    {
        public Ch_HarvestSeed(Location loc)
            : base(loc)
        {
        }

        public override string getDesc()
        {
            return "Obtains a Vinerva Seed, allowing you to plant it at another location"; 
        }

        public override string getCastFlavour()
        {
            return "This tiny thing holds a fragment of the whole, and will rejoin the shared consciousness when it matures.";
        }

        public override string getRestriction()
        {
            return ""; 
        }

        public override double getMenace()
        {
            return 0; 
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER; 
        }
        public override string getName()
        {
            return "Harvest Seed"; 
        }

        public override double getProfile()
        {
            return 20; 
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));

            return 1; 
        }

        public override double getComplexity()
        {
            return 1; 
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.i_vinervaSeed;
        }

        public override int isGoodTernary()
        {
            return -1; 
        }

        public override bool validFor(UA ua)
        {
            return true; 
        }

        public override void complete(UA u)
        {
            // The seed is added first, and then HintSystem.hintType.VINERVA_SEED is popped through
            // the agent's map.
            u.person.gainItem(new I_VinervaSeed(map), false);
            u.map.hintSystem.popHint(HintSystem.hintType.VINERVA_SEED);
        }
        public override bool valid()
        {
            return true; 
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        /// <summary>
        /// A null entry in ua.person.items counts as an empty slot. Any number of empty slots adds
        /// utility_ua_fillItemSlotUtility only once. With no empty slot the utility is 0 and no
        /// reason is logged.
        /// </summary>
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            bool emptyItemSlot = false;

            foreach (Item i in ua.person.items)
            {
                if (i == null)
                {
                    emptyItemSlot = true; 
                }
            }

            // Utility starts at 0, so the only thing this override adds is the slot bonus.
            double utility = 0; 
            if (emptyItemSlot)
            {
                utility += map.param.utility_ua_fillItemSlotUtility;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Has open item slot", map.param.utility_ua_fillItemSlotUtility));
                }
            }

            return utility; 
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
