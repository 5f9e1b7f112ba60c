using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The horde founds a new camp at its expansion target.
    /// </summary>
    public class MA_Orc_Expand : MonsterAction
    {
        public SG_Orc orcs;

        public MA_Orc_Expand(SG_Orc sG_Orc)
        {
            orcs = sG_Orc;
        }
        public override Sprite getIconFore()
        {
            return orcs.map.world.iconStore.orcishIndustry;
        }
        public override string getName()
        {
            return "Expand";
        }
        public override string getShortDesc()
        {
            return orcs.getName() + " found a new camp in a neighbouring location";
        }
        public override int getTurnsRequired()
        {
            return 10;
        }
        public override double getUtility(List<ReasonMsg> msgs)
        {
            double utility = 10;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Room to expand", 10));
            }
            if (orcs.suppression > 0)
            {
                utility -= orcs.suppression;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Suppression", -orcs.suppression));
                }
            }
            return utility;
        }
        /// <summary>
        /// The target is settled only if it still can be; either way it is used up. Sites of a
        /// settlement it replaces carry over, as in Ch_Orcs_Expand.
        /// </summary>
        public override void complete()
        {
            Location target = orcs.map.locations[orcs.expandTarget];
            orcs.expandTarget = -1;
            if (!orcs.canSettle(target))
            {
                return;
            }
            target.soc = orcs;
            Settlement oldSet = target.settlement;
            target.settlement = new Set_OrcCamp(target);
            if (oldSet != null)
            {
                foreach (Subsettlement sub in oldSet.subs)
                {
                    target.settlement.subs.Add(sub);
                }
            }
            orcs.map.addMessage("Orcs expand into " + target.getName(true), 0.5, true, target.hex);
        }
    }
}
