/*
 * Defines the channelled Lore challenge that uses an unbound Laughing Tome to drive nearby people
 * insane. It is offered only to a unit whose person holds a tome whose bound flag is false. On
 * completion it gathers every eligible person with their distance from the caster, and sorts a
 * copy of those distances. It then drives insane everyone at or within the distance found at the
 * 5% position of that sorted list. Its complexity and completion profile and menace come from
 * map.param.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_WavesOfMadness : Challenge
    {
        public Pr_Iastur iastur;

        public Ch_WavesOfMadness(Location loc, Pr_Iastur isatur) : base(loc)
        {
            this.iastur = isatur;
        }

        #region overrides
        public override string getName()
        {
            return "Waves of Madness";
        }

        public override string getDesc()
        {
            return "Channelled power. Uses the Laughing Tome to cause rulers and heroes to go insane in an ever-expanding region around the Tomb, leading to your victory.";
        }

        public override string getCastFlavour()
        {
            return "The book returns to its creator, and the tome is read by its writer. It drives the insane yet more so, until they reach a state of madness so profound they can see clearly. Perhaps Iastur simply sees the cycle completing, with the book returning to its start.";
        }

        public override double getProfile()
        {
            return 1000;
        }

        public override double getMenace()
        {
            return 25;
        }

        public override int getCompletionMenace()
        {
            return map.param.ch_strengthenIasturMenace;
        }

        public override int getCompletionProfile()
        {
            return map.param.ch_strengthenIasturProfile;
        }

        public override string getRestriction()
        {
            return "Must be holding the Laughing Tome";
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Uses the same awareness bonus as Ch_BindIastur: awareness * (1 - shadow) * 200.
        /// Awareness 1 with shadow 0 adds 200.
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
		/// Progress is the raw Lore stat with no floor of 1.
		/// </summary>
		public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
		{
			if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", unit.getStatLore()));
			return (unit.getStatLore());
		}

		public override double getComplexity()
        {
            return map.param.ch_strengthenIasturComplexity;
        }

        /// <summary>
        /// A tome with its bound flag set does not qualify, which keeps this challenge apart from
        /// Ch_BindIastur.
        /// </summary>
        public override bool validFor(UA ua)
        {
            foreach (Item i in ua.person.items)
            {
                I_LaughingTome lt = i as I_LaughingTome;
                if (lt != null)
                {
	                if (!lt.bound)
	                {
	                    return true;
	                }
                }
            }
            return false;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.i_laughingTome;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // victims and dists are parallel lists: index i in dists holds the distance of
            // victims[i] from the caster's hex.
            List<Person> victims = new List<Person>();
            List<double> dists = new List<double>();
            List<double> distsOrdered = new List<double>();
            foreach (Person p in map.persons)
            {
                // Dead persons, commandable units, UAEN units and people who are already insane
                // are excluded. So is anyone with no unit whose rulerOf is -1.
                if (p.isDead) continue;
                if (p.unit != null)
                {
                    if (p.unit.isCommandable())
                    {
                        continue;
                    }
                    if (p.unit is UAEN)
                    {
                        continue;
                    }
                }
                if (p.isInsane()) continue;
                if (p.unit == null && p.rulerOf == -1) continue;
                victims.Add(p);
                dists.Add(map.getSqrDist(p.getLocation().hex, u.location.hex));
            }
            // With no eligible persons, the sorted list would be empty and could not be indexed,
            // so only a message is shown.
            if (victims.Count == 0)
            {
                map.world.prefabStore.popMsg("No victims found for the waves of madness to affect");
            }
            else
            {
                distsOrdered.AddRange(dists);
                distsOrdered.Sort();
                double percent = 0.05;
                // The index truncates, so it is always below the count. With 40 victims the index
                // is 2, and the cutoff is the third-smallest distance. With fewer than 20 victims
                // the index is 0, and only the nearest distance counts.
                int cutoffIndex = (int)(distsOrdered.Count * percent);
                double cutoff = distsOrdered[cutoffIndex];

                int count = 0;
                for (int i = 0; i < victims.Count; i++)
                {
                    // The test is <= cutoff, so everyone tied at the cutoff distance is also
                    // affected, and at least cutoffIndex + 1 people go insane.
                    if (dists[i] <= cutoff)
                    {
                        // Sanity is set to 0 before goInsane is called, so each victim reaches
                        // zero sanity.
                        victims[i].sanity = 0;
                        victims[i].goInsane(); 
                        count++;
                    }
                }

                msgString = count.ToString() + " victims were turned insane by this wave of madness, as Iastur's soul bleeds into the fabric of reality, and all returns to its demented creator.";
            }
        }

        public override bool valid()
        {
            return true;
        }

        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level3;
        }

        public override bool isChannelled()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
        #endregion
    }
}
