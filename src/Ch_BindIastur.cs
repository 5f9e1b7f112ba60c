/*
 * Defines the challenge that uses a bound Laughing Tome against Iastur's soul. It is offered only
 * to a unit whose person carries a bound tome, and its progress comes from that unit's Lore.
 * Completing it removes the tome from the holder and deals ten points of damage, which Iastur's
 * power reserve absorbs first. Only damage the reserve cannot cover is multiplied and taken from
 * the shared Pr_Iastur charge, and a charge of zero or less ends the game through the overmind.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_BindIastur : Challenge
    {
        /// <summary>
        /// The Pr_Iastur whose charge complete() lowers, passed in by the constructor.
        /// </summary>
        public Pr_Iastur iastur;

        public Ch_BindIastur(Location loc, Pr_Iastur isatur) : base(loc)
        {
            this.iastur = isatur;
        }

        #region overrides
        public override string getName()
        {
            return "Bind Iastur";
        }

        public override string getDesc()
        {
            return "Harms Iastur's very soul, weakening to the point where it is rebound into the ";
        }

        public override double getProfile()
        {
            return 1000;
        }

        public override double getMenace()
        {
            return 100;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Adds an awareness bonus to the base utility, scaled down by the person's shadow.
        /// Example: awareness 0.5 and shadow 0.2 give 0.5 * 0.8 * 200 = 80. A fully enshadowed
        /// person gets no bonus.
        /// </summary>
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double u = base.getUtility(ua, msgs);

            double awareness = (ua.person.awareness * (1 - ua.person.shadow));
            double awarenessBonus = awareness * 200;
            u += awarenessBonus;
            if (msgs != null) msgs.Add(new ReasonMsg("Awareness of Iastur", awarenessBonus));


            return u;
        }

		/// <summary>
		/// Progress per turn is the raw Lore stat with no floor of 1, unlike the challenges that
		/// use Math.Max.
		/// </summary>
		public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
		{
			if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", unit.getStatLore()));
			return (unit.getStatLore());
		}

		public override double getComplexity()
        {
            return 25;
        }

        public override string getRestriction()
        {
            return "Iastur must be revealed";
        }

        /// <summary>
        /// Scans every item slot. A null slot fails the cast and is skipped. The result is true
        /// only when the unit holds a tome whose bound flag is set; an unbound tome does not
        /// qualify.
        /// </summary>
        public override bool validFor(UA ua)
        {
            foreach (Item i in ua.person.items)
            {
                I_LaughingTome lt = i as I_LaughingTome;
                {
                    if (lt != null)
                    {
                        if (lt.bound)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.i_laughingTomeBound;
        }

        public override int isGoodTernary()
        {
            return 1;
        }


        /// <summary>
        /// Every Laughing Tome slot is cleared before damage is resolved, so the holder loses the
        /// tome whichever branch runs.
        /// </summary>
        public override void complete(UA u)
        {
            for (int i = 0; i < u.person.items.Length; i++)
            {
                if (u.person.items[i] is I_LaughingTome)
                {
                    u.person.items[i] = null;
                }
            }
            int damage = 10;
            int powerUse = 8;
            // While the reserve covers all of the damage, only power is spent and Iastur's charge
            // is untouched.
            if (map.overmind.power >= damage)
            {
                map.overmind.power -= damage;
                map.addUnifiedMessage(u, null, "Tome Used", u.getName() + " has used the Laughing Tome has been used to counter attack Iastur's Soul at the Elder Tomb. Iastur's current power reserves were not enough to defend completely against the attack and Iastur's Soul is weakened. Iastur's Soul weakened by  " + damage + "%.\n\nThe Tome is now asleep, and can be recovered by an agent for your own ends", UnifiedMessage.messageType.TOME_USED_BUT_BLOCKED);
            }
            else
            {
                damage -= (int)map.overmind.power;
                map.overmind.power = 0;

                damage *= powerUse;
                map.addUnifiedMessage(u, null, "Tome Used", u.getName() + " has used the Laughing Tome has been used to counter attack Iastur's Soul at the Elder Tomb. Iastur's current power reserves were not enough to defend completely against the attack and Iastur's Soul is weakened. Iastur's Soul weakened by  " + damage + "%.\n\nThe Tome is now asleep, and can be recovered by an agent for your own ends", UnifiedMessage.messageType.TOME_USED_SUCCESSFULLY);
                iastur.charge -= damage;

                // Reaching zero or below ends the game through overmind.defeat. A charge that is
                // still positive only leaves Iastur weakened.
                if (iastur.charge <= 0)
                {
                    map.overmind.defeat(u.getName() + " has used the Laughing Tome against Iastur and has succeeded in ending the game and killing the Elder God, for this cycle.");
                }
            }
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.MADNESS };
        }
        #endregion
    }
}
