/*
 * Defines the one-time Lore challenge that summons the First Daughter through a scripted event. It
 * is valid only on ARID or DESERT hexes, and only until the overmind flag records a summon. It is
 * offered only to an agent with a specific custom-event minion. Completing it fires the
 * "anw.firstDaughter1" event with the summoning unit as context. Setting the flag then shuts the
 * challenge off everywhere.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_SummonFirstDaughter : Challenge
    {
        public Pr_FallenHuman soul;

        public Ch_SummonFirstDaughter(Location loc, Pr_FallenHuman soul) : base(loc)
        {
            this.soul = soul;
        }

		#region overrides
		public override string getName()
		{
			return "Summon First Daughter";
		}

		/// <summary>
		/// The per-daughter HP bonus is read from map.param each time the description is built, so
		/// the text always shows the current parameter.
		/// </summary>
		public override string getDesc()
		{
            return "Summons <b>The First Daughter</b>, a powerful army which damages locations adjacent to it. Her HP increases by " + map.param.ch_summonFirstDaughter_HPPerDaughter.ToString() + " per 'Daughter' minion attached to a unit in this summoning location (does not have to be summoner) (Base HP is 20).";
		}

        public override string getRestriction()
        {
            return "Requires the soul to not be exploited, for this location to be DESERT or ARID, and for your agent to have at least one 'daughter' minion";
        }

        public override string getCastFlavour()
        {
            return "The First Daughter of Iastur is sent to unmake creation, to undo the mistake made by her father, and end life, so that a new world can be made.";
        }

        public override double getProfile()
        {
            return 10;
        }

        public override double getMenace()
        {
            return 20;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Progress is Lore, floored at 1 per turn.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return (System.Math.Max(1, unit.getStatLore()));
        }

		public override double getComplexity()
		{
			return 40;
		}

		public override int getCompletionMenace()
		{
			return 25;
		}


        public override int getCompletionProfile()
        {
            return 15;
        }

        /// <summary>
        /// Only M_EventCustom minions are checked. The unit qualifies as soon as one of them
        /// carries the exact specialValue compared here. Units without minions return false.
        /// </summary>
        public override bool validFor(UA ua)
        {
            foreach (Minion m in ua.minions)
            {
                M_EventCustom mc = m as M_EventCustom;
                if (mc != null)
                {
                    if (mc.specialValue == 1940637111)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override Sprite getSprite()
        {
            return map.world.textureStore.unit_firstDaughter;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        /// <summary>
        /// The event and the flag both depend on the event key being present. If the key is
        /// missing, completion has no effect and the challenge remains valid.
        /// </summary>
        public override void complete(UA u)
        {
            if (EventManager.events.ContainsKey("anw.firstDaughter1"))
            {
                EventContext cont = EventContext.withUnit(map, u);
                cont.map.world.prefabStore.popEvent(EventManager.events["anw.firstDaughter1"].data, cont);
                map.overmind.hasSummonedFirstDaughter = true;
            }
        }

        /// <summary>
        /// Once the flag is set, this returns false at every location, which makes the summon
        /// one-time.
        /// </summary>
        public override bool valid()
        {
            if (map.overmind.hasSummonedFirstDaughter) return false;
            return (location.hex.terrain == Hex.terrainType.ARID || location.hex.terrain == Hex.terrainType.DESERT);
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
