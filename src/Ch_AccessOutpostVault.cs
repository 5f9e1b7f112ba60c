/*
 * Challenge open only to commandable agents holding some gold. On completion, unless the map runs
 * automatically, it opens a trade screen between the agent's person and an ItemToOutpost. It
 * passes ch_accessVaultMinorLimit, the gold cap named in the description, where Ch_AccessVault
 * passes -1.
 */
using UnityEngine;

namespace Assets.Code
{
    public class Ch_AccessOutpostVault : Challenge
    {
        public Ch_AccessOutpostVault(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Donate To Outpost";
        }

        public override string getDesc()
        {
            return "Opens the trade screen, allowing to to take items and gold from this location's ruler. (Also " +
                   "allows you to forcibly give an item, for example Iastur's Laughing Tome) Can only steal a " +
                   "maximum of " + map.param.ch_accessVaultMinorLimit + " gold. Complexity increases with security";
        }

        public override string getRestriction()
        {
            return "Requires a ruler to exist and infiltration to be 100%";
        }

        public override string getCastFlavour()
        {
            return "In the dead of night, past complacent or distracted guards, a figure slips into the " +
                   "palace, grabs what they came for, and departs. It will be many hours before anyone notices " +
                   "anything was moved.";
        }

        public override double getProfile()
        {
            return 50.0;
        }

        public override double getMenace()
        {
            // Menace is 50 times how much more shadow the heir has than the ruler, and zero unless
            // the settlement is a SettlementHuman with both. Heir 0.6 and ruler 0.2 give 20, and a
            // ruler with more shadow gives a negative value.
            return location.settlement is SettlementHuman settlementHuman && settlementHuman.ruler != null &&
                   settlementHuman.heir != null
                ? 50.0 * (settlementHuman.heir.shadow - settlementHuman.ruler.shadow)
                : 0.0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.accessVault;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            // Both conditions must hold: an agent with no gold, or one not under player command,
            // cannot take this challenge.
            return ua.person.gold > 0 && ua.isCommandable();
        }

        public override bool valid()
        {
            return true;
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
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            return 1.0;
        }

        public override double getComplexity()
        {
            return 1.0;
        }

        public override void complete(UA u)
        {
            // In automatic mode completion has no effect, since the trade screen is the only
            // outcome.
            if (map.automatic)
                return;

            // The ItemToOutpost is built with a null second argument and the agent's person, and
            // is the counterpart shown in the trade screen.
            var itemToOutpost = new ItemToOutpost(map, null, u.person);
            map.world.prefabStore.popItemTrade(u.person, itemToOutpost, "Steal from Ruler",
                map.param.ch_accessVaultMinorLimit, -1);
        }

        public override int[] buildPositiveTags()
        {
            return new[] {Tags.GOLD};
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
