/*
 * Grows or starts a Deep One cult at a human settlement. If the location already has a
 * Pr_DeepOneCult property, completion adds an influence entry of 25 under the caster's name to it.
 * Otherwise it creates a new cult with charge 1, attaches it to the location and posts a message.
 * Progress is the agent's Lore against a complexity of 60.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_DeepOneReproduce : Ritual
    {
        public UA caster;
        public Rt_DeepOneReproduce(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Start Deep One Cult";
        }

        public override string getCastFlavour()
        {
            return "Dagon calls...";

        }

        public override string getDesc()
        {
            return "Starts a new Deep One Cult at this location";

        }

        public override string getRestriction()
        {
            return "";
        }

            public override double getProfile()
        {
            return 10;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.LORE;
        }


        /// <summary>
        /// Lore is floored at 1, so a zero-Lore agent needs 60 turns.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            return Math.Max(1, unit.getStatLore());
        }


        public override double getComplexity()
        {
            return 60;
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        public override bool validFor(UA ua)
        {
            // validFor only requires the agent's location to hold a human settlement; valid itself
            // accepts everything.
            Location l = ua.location;
            return l.settlement as SettlementHuman != null;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.deepOnes;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA cast)
        {
            // Only the first existing cult is strengthened, and the early return means a second
            // cult is never created at the same location. This path posts no message.
            foreach (Property p in cast.location.properties)
            {
                if (p is Pr_DeepOneCult)
                {
                    // The boost is added as an influence entry rather than a direct charge change.
                    p.influences.Add(new ReasonMsg(cast.getName(), 25));
                    return;
                }
            }
            Pr_DeepOneCult cult = new Pr_DeepOneCult(cast.location);
            // A new cult starts at charge 1.
            cult.charge = 1;
            cast.location.properties.Add(cult);
            // The announcement is only sent when a new cult is founded.
            map.addUnifiedMessage(cast, null, "Deep One Cult Started", cast.getName() + " has established a new Deep One cult at " + cast.location.getName(true) + ", and will attempt to nurture it until it can replace all human life in that location.", UnifiedMessage.messageType.DEEP_ONE_CULT, true);
        }
        
        public override bool valid()
        {
            return true;
        }



        public override int[] buildPositiveTags()
        {
            // DEEPONES is the only positive tag.
            return new int[] { Tags.DEEPONES };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
