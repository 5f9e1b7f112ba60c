/*
 * A monster action in which an orc horde spends five turns preparing, then declares war on one
 * social group and sets that war's objective to invasion. getUtility builds a score from fixed
 * reluctance, the current diplomatic state, the military balance and suppression. When a list is
 * passed in, it also records each part as a reason.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The horde goes to war with a neighbour, its armies then razing the neighbour's lands.
    /// </summary>
    public class MA_Orc_Attack : MonsterAction
    {
        public SG_Orc orcs;
        public SocialGroup target;

        public MA_Orc_Attack(SG_Orc sG_Orc, SocialGroup soc2)
        {
            orcs = sG_Orc;
            target = soc2;
        }
        public override Sprite getIconFore()
        {
            return orcs.map.world.iconStore.war;
        }
        public override string getName()
        {
            return "Attack " + target.getName();
        }
        public override string getShortDesc()
        {
            return orcs.getName() + " go to war against " + target.getName() + ", sending their armies to raze their lands";
        }
        public override int getTurnsRequired()
        {
            return 5;
        }
        /// <summary>
        /// Starts at -20 and gains with the horde's share of the two sides' military: a share of
        /// 0.8 gives +30. Other wars and suppression count against it; a target already fought is
        /// ruled out.
        /// </summary>
        public override double getUtility(List<ReasonMsg> msgs)
        {
            double utility = -20;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base reluctance", -20));
            }

            double part;
            // War with this very target costs -1000, which rules the action out. Only when that is
            // not so does a war elsewhere cost -150; the two penalties never stack.
            if (orcs.getRel(target).state == DipRel.dipState.war)
            {
                part = -1000;
                utility += part;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Already at war with them", part));
                }
            }
            else if (orcs.isAtWar())
            {
                part = -150;
                utility += part;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("We are already at war", part));
                }
            }

            // The 1 in the divisor keeps it from being zero. Orcs 4 against 0 gives 4/5 = 0.8, so
            // +30. Orcs 10 against 9 gives 0.5, so 0. With both at zero the share is 0, giving
            // -50.
            part = 100 * (orcs.currentMilitary / (1 + orcs.currentMilitary + target.currentMilitary) - 0.5);
            utility += part;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Military strength comparison", part));
            }

            if (orcs.suppression > 0)
            {
                part = -orcs.suppression;
                utility += part;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Suppression", part));
                }
            }
            return utility;
        }
        public override void complete()
        {
            // The check is made again because the target may have vanished, or war may have begun,
            // during the five turns.
            if (target.isGone() || orcs.getRel(target).state == DipRel.dipState.war)
            {
                return;
            }
            War war = orcs.map.declareWar(orcs, target, true);
            // Only the attacker's objective is set. The meaning of the final argument to
            // declareWar is left to Map.
            war.attackerObjective = War.warType.INVASION;
        }
    }
}
