/*
 * Defines an intrigue challenge that lets an agent take gold and items from a location's ruler,
 * with the gold capped at a configured limit. valid() allows it only when a ruler exists and
 * infiltration is exactly 1, though the tutorial overrides that check. getComplexity scales with
 * settlement security. complete either moves gold directly when the map runs automatically or
 * opens the trade screen with the cap passed in.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_AccessVaultLimited : Challenge
    {
        public Ch_AccessVaultLimited(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Subtle Thievery";
        }

        public override string getDesc()
        {
            return "Opens the trade screen, allowing to to take items and gold from this location's ruler. (Also allows you to forcibly give an item, for example Iastur's Laughing Tome)"
                + " Can only steal a maximum of " + map.param.ch_accessVaultMinorLimit + " gold. Complexity increases with security";
        }

        public override string getRestriction()
        {
            return "Requires a ruler to exist and infiltration to be 100%";
        }

        public override string getCastFlavour()
        {
            return "In the dead of night, past complacent or distracted guards, a figure slips into the palace, grabs what they came for, and departs. It will be many hours before anyone notices anything was moved.";
        }

        public override double getProfile()
        {
            return 50;
        }

        /// <summary>
        /// Menace is 50 times how much more shadow the heir has than the ruler, so heir shadow 0.8
        /// and ruler shadow 0.2 gives 30. It is negative when the ruler is the more shadowed one,
        /// and 0 without a human settlement, ruler or heir.
        /// </summary>
        public override double getMenace()
        {
            SettlementHuman sh = location.settlement as SettlementHuman;
            if (sh != null)
            {
                if (sh.ruler != null && sh.heir != null)
                {
                    return 50 * (sh.heir.shadow - sh.ruler.shadow);
                }
            }
            return 0;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.accessVault;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            //TUTORIAL
            if (map.tutorial && map.tutorialState < ManagerTutorial.STATE_LOOT_VAULT)
            {
                // Before the tutorial reaches the loot-vault step the challenge is hidden, and at
                // that exact step it is offered whether or not there is a ruler or infiltration.
                return false;
            }
            else if (map.tutorial && map.tutorialState == ManagerTutorial.STATE_LOOT_VAULT)
            {
                return true;
            }

            // Outside the tutorial it needs a person at the location, a settlement, and
            // infiltration of exactly 1; any partial infiltration keeps it unavailable.
            return (location.person() != null && location.settlement != null && location.settlement.infiltration == 1);
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 5;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }

            return Math.Max(1, unit.getStatIntrigue());
        }

		public override double getComplexity()
		{
			// With security 3 the complexity is 10 + 12 = 22. valid() requires a settlement here
			// outside the tutorial step.
			return 10 + 4 * location.settlement.getSecurity();
		}

		public override void complete(UA u)
        {
            // The ruler is checked again at completion because the ruler can be gone by the time
            // progress finishes; the agent gets a message and nothing is taken.
            if (location.person() == null)
            {
                map.world.prefabStore.popMsg("No ruler exists to steal from in "+ location.getName(true), false, false);
                return;
            }

            if (map.automatic)
            {
                // Automatic play skips the trade screen. The agent gains the smaller of the
                // ruler's gold and the cap, and the ruler loses the cap but never drops below 0,
                // so a ruler with 30 gold and a cap of 50 gives the agent 30 and ends at 0.
                u.person.gold += Math.Min(location.person().gold, map.param.ch_accessVaultMinorLimit);
                location.person().gold = Math.Max(0, location.person().gold - map.param.ch_accessVaultMinorLimit);
                return;
            }
            else
            {
                // Interactive play opens the trade screen between the agent and the ruler with the
                // cap passed along, so the actual transfer happens there.
                map.world.prefabStore.popItemTrade(u.person, location.person(), "Steal from Ruler", map.param.ch_accessVaultMinorLimit);
                return;  
            }

        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.GOLD };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }

    }
}
