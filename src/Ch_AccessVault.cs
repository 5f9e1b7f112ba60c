/*
 * Challenge that lets an agent take gold and items from a location's ruler. Its name, flavour
 * text, completion menace and profile, and complexity all change when the location's society is
 * the dark empire or Ophanim-controlled, where it becomes free and trivial. Elsewhere it needs a
 * ruler and full infiltration, and it is harder where security is high. On completion an automatic
 * map moves the ruler's gold straight to the agent; otherwise a trade screen opens.
 */
using UnityEngine;

namespace Assets.Code
{
    public class Ch_AccessVault : Challenge
    {
        public Ch_AccessVault(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            if (location.soc is Society society && (society.isDarkEmpire || society.isOphanimControlled))
                return "Access Vault";
            return "Rob Treasury";
        }

        public override string getDesc()
        {
            return "Opens the trade screen, allowing to to take items and gold from this location's ruler. (Also " +
                   "allows you to forcibly give an item, for example Iastur's Laughing Tome) Complexity increases " +
                   "with security.";
        }

        public override string getRestriction()
        {
            return "Requires a ruler to exist and infiltration to be 100% OR for this to be The Dark Empire/An Ophanim Theocracy";
        }

        public override string getCastFlavour()
        {
            if (location.soc is Society society && (society.isDarkEmpire || society.isOphanimControlled))
                return "The agents of the Elder God are given free access, to arm themselves against the nation's " +
                       "many enemies, or perhaps to donate towards a worthy noble, to further their personal ends.";
            return "A small army of cultists carefully infiltrate the guard network of the vault, preparing for " +
                   "weeks, planning every single movement and rehearsing to perfection. When the time is right, " +
                   "and the moon gone from the sky, the vault is opened, and dark-clad figures ransack the place, " +
                   "fleeing into the night before loyal guards can discover them.";
        }

        public override double getProfile()
        {
            return 50.0;
        }

        public override double getMenace()
        {
            // The same shadow-gap menace as the outpost vault: 50 × (heir.shadow − ruler.shadow),
            // and zero without a human settlement, a ruler and an heir.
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
            return challengeStat.INTRIGUE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // Tutorial checks come first: before the loot-vault step the challenge is invalid, and
            // at exactly that step it is offered regardless of ruler or infiltration; after it,
            // the normal rules apply.
            if (map.tutorial && map.tutorialState < ManagerTutorial.STATE_LOOT_VAULT)
                return false;
            if (map.tutorial && map.tutorialState == ManagerTutorial.STATE_LOOT_VAULT)
                return true;
            if (location.soc is Society society && (society.isDarkEmpire || society.isOphanimControlled))
                return true;
            // Outside the special societies, infiltration must equal exactly 1.0; any lower value,
            // even 0.99, makes the challenge invalid.
            return location.person() != null && location.settlement != null &&
                   location.settlement.infiltration == 1.0;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            // Completing it elsewhere raises menace and profile by 12 each; in the special
            // societies it adds neither.
            return location.soc is Society society && (society.isDarkEmpire || society.isOphanimControlled)
                ? 0
                : 12;
        }

        public override int getCompletionProfile()
        {
            return location.soc is Society society && (society.isDarkEmpire || society.isOphanimControlled)
                ? 0
                : 12;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            // Progress is the agent's intrigue with a floor of one, so an agent with intrigue 0 or
            // less still advances by one per turn.
            msgs?.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            return System.Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            // Elsewhere complexity is 20 plus 8 per point of settlement security, so security 3
            // gives 44.
            return location.soc is Society society && (society.isDarkEmpire || society.isOphanimControlled)
                ? 1.0
                : 20 + 8 * location.settlement.getSecurity(null);
        }

        public override void complete(UA u)
        {
            // The ruler is checked again at completion, since valid() can pass on a tutorial or
            // special-society path without one; a popup reports that case and nothing moves.
            if (location.person() == null)
            {
                map.world.prefabStore.popMsg("No ruler exists to steal from in " + location.getName(true), false, false);
            }
            else if (map.automatic)
            {
                // Automatic maps skip the trade screen and move all of the ruler's gold, but no
                // items, to the agent.
                u.person.gold += location.person().gold;
                location.person().gold = 0;
            }
            else
            {
                map.world.prefabStore.popItemTrade(u.person, location.person(), "Swap Items", -1, -1);
            }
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
