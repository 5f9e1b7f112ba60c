/*
 * Defines a ten-turn action that raises the charge of the conclave tied to a
 * Pr_Conclave_Opportunity. Only the person set as the opportunity's relevant ruler may take it,
 * its utility is just the base score, and its positive tags come from the awareness manager's
 * chosen one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_SupportConclave : Action
    {
        public Pr_Conclave_Opportunity opportunity;

        public Act_SupportConclave(Location loc, Pr_Conclave_Opportunity trait) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
            opportunity = trait;
        }

        public override string getName()
        {
            return "Support Conclave";
        }

        public override string getShortDesc()
        {
            return "Increases the charge of the conclave, reducing the risk of it being disrupted";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.conclave;
        }

        public override Sprite getIconBack()
        {
            return map.world.iconStore.standardBack;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return ruler == opportunity.relevant;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> msgs)
        {
            double utility = base.getUtility(hum, ruler, msgs);

            return utility;
        }

        public override int getTurnsRequired() {
            return 10;
        }

        public override int[] getNegativeTags()
        {
            return new int[0];
        }

        public override int[] getPositiveTags()
        {
            // With a chosen one, the tags are Eleven.splice of COOPERATION and the chosen one's
            // positive tags; without one the action has no positive tags at all.
            if (map.awarenessManager.getChosenOne() != null)
            {
                return Eleven.splice(new int[1] { Tags.COOPERATION }, map.awarenessManager.getChosenOne().getPositiveTags());
            }
            return new int[0];
        }

        public override void complete()
        {
            // No gain and no message if the location no longer has a ruler.
            if (location.person() == null)
            {
                return;
            }

            // The charge is capped at 300 after the gain, so 280 plus a gain of 50 ends at 300.
            opportunity.conclave.charge += map.param.act_supportConclaveGain;
            if (opportunity.conclave.charge > 300)
            {
                opportunity.conclave.charge = 300;
            }

            map.addUnifiedMessage(location, location.person(), "Conclave Supported", location.person().getFullName() + " has supported the conclave at " + opportunity.conclave.location.getName(true) + ", increasing its charge, and reducing the chance of your agents undermining it", UnifiedMessage.messageType.CONCLAVE_SUPPORTED, false);
        }
    }
}
