/*
 * A command challenge that infiltrates an orc settlement. It is bound to the settlement passed at
 * construction and takes its location from it. An agent qualifies only while carrying a horde
 * banner for the society at this location. The challenge stays valid while the settlement's
 * infiltration is below 1, and completing it sets the settlement's isInfiltrated flag.
 */
using Assets.Code;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Code
{
    public class Ch_Subjugate_Orcs : Challenge
    {
        public Settlement sub;

        /// <summary>
        /// The challenge's location comes from the settlement, so set must not be null.
        /// </summary>
        public Ch_Subjugate_Orcs(Settlement set) : base(set.location)
        {
            sub = set;
        }

        public override string getName()
        {
            return "Subjugate " + sub.getName();
        }

        public override string getDesc()
        {
            return "Infiltrates this orcish camp by besting their leaders in combat. Infiltrated orcs can be recruited or commanded, to serve as a useful instrument to counter the human nations, as long as they do not attract too much threat.";
        }


        public override string getCastFlavour()
        {
            return "The orcs can be brought to heel by any who show strength and promise it to the horde who would follow them";
        }


        public override string getRestriction()
        {
            return "Requires you to be holding a banner of this horde (taken from a killed orc upstart, who will periodically spawn in orc camps)";
        }

        public override double getProfile()
        {
            return 40;
        }

        public override double getMenace()
        {
            return 40;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.infiltrate;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            // Banners match by comparing their orcs with the location's society; items that are
            // not banners are skipped.
            foreach (Item i in ua.person.items)
            {
                I_HordeBanner hor = i as I_HordeBanner;
                if (hor == null) continue;
                if (hor.orcs == location.soc) return true;
            }
            return false;
        }

        public override bool valid()
        {
            return sub.infiltration < 1;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

		public override int getCompletionMenace()
		{
			return 0;
		}

		public override int getCompletionProfile()
		{
			return 3;
		}

		public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
		{
			// Progress is might plus command; e.g. 2 and 1 give 3. A sum below 1 gets one added,
			// so 0 and 0 give 1.
			int res = 0;
			res += unit.getStatMight();
			if (msgs != null)
			{
				msgs.Add(new ReasonMsg("Stat: Might", unit.getStatMight()));
			}

			res += unit.getStatCommand();
			if (msgs != null)
			{
				msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
			}

			if (res < 1)
			{
				res++;
				if (msgs != null)
				{
					msgs.Add(new ReasonMsg("Base", 1));
				}
			}

			return res;
		}

		public override double getComplexity()
		{
			return 25;
		}

		public override void complete(UA u)
        {
            // The flag is set on the settlement bound at construction.
            sub.isInfiltrated = true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
