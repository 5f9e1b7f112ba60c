/*
 * Defines a might challenge that kills the location's ruler openly and carries high completion
 * profile and menace. valid() needs only a person at the location, and getComplexity grows with
 * security. complete kills the human settlement's ruler and clears its ruler index, or falls back
 * to whoever location.person() returns for other settlements.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_AssassinateBrutal : Challenge
    {

        public Ch_AssassinateBrutal(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Brutal Assassination";
        }

        public override string getDesc()
        {
            return "Assassinates the ruler of this location, without trying to hide the action. Agent will suffer large profile and menace gain. Ruler will be replaced by their heir afterwards.";
        }
        public override string getCastFlavour()
        {
            return "Ultimately, with enough brute force, all that is required is patience. Wait until the target travels with guards, and overpower them with uncomplicated violence."
                + " The plan is so simple an ogre could perform it, by design.";
        }
        public override string getRestriction()
        {
            return "Requires a ruler to exist";
        }

        public override double getProfile()
        {
            return 50;
        }

        /// <summary>
        /// Menace is 50 times the heir's shadow minus the ruler's, so heir 0.6 and ruler 0.1 gives
        /// 25. The challenge rates higher when the successor is darker, and gives 0 without a human
        /// settlement, ruler or heir.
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
            return map.world.iconStore.brutalAssassination;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.MIGHT;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // Unlike the silent variant, no infiltration is required here.
            return (location.person() != null);
        }
        
        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 20;
        }

        public override int getCompletionProfile()
        {
            return 20;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", Math.Max(1, unit.getStatMight())));
            }

            return Math.Max(1, unit.getStatMight());
        }

        public override double getComplexity()
        {
            // With security 4 the complexity is 50 + 20 = 70.
            return 50 + 5 * location.settlement.getSecurity();
        }

        public override void complete(UA u)
        {
            SettlementHuman sh = location.settlement as SettlementHuman;
            if (sh != null)
            {
                if (sh.ruler != null)
                {
                    // The agent's person is passed as the killer. rulerIndex is set to -1 right
                    // after the death, and returning here keeps the fallback below from killing a
                    // second person.
                    sh.ruler.die("Brutally assassinated by " + u.getName(), true, u.person);
                    sh.rulerIndex = -1;
                    return;
                }
            }

            // Reached when the settlement is not a SettlementHuman or has no ruler; whoever
            // location.person() returns is killed instead, and nothing happens when that is null.
            if (location.person() != null)
            {
                location.person().die("Brutally assassinated by " + u.getName(), true, u.person);
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COMBAT, Tags.CRUEL };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
