/*
 * Defines an intrigue counterpart to the brutal assassination. It has the same result, a kill
 * followed by the heir taking over, but needs full infiltration and carries lower completion
 * profile and menace. Progress comes from intrigue and complexity from security. complete kills
 * the human settlement's ruler and resets its ruler index, or kills location.person() elsewhere.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_AssassinateSilent : Challenge
    {

        public Ch_AssassinateSilent(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Silent Assassination";
        }

        public override string getDesc()
        {
            return "Assassinates the ruler of this location with the assistance of the cult's infiltration. Much lower profile than a direct approach. Ruler will be replaced by their heir.";
        }
        public override string getCastFlavour()
        {
            return "Keys copied, locks swapped for fakes, maps made, latches ruined. Weeks of careful planning. All for an hour's work, and a single blade through a heart,"
                + " silently, in the dead of night.";
        }
        public override string getRestriction()
        {
            return "Requires a ruler to exist and infiltration to be 100%";
        }

        public override double getProfile()
        {
            return 50;
        }

        /// <summary>
        /// Menace is 50 × (heir shadow − ruler shadow), so an equally shadowed heir and ruler give
        /// 0 and an heir at 0.9 over a ruler at 0.3 gives 30.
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
            return map.world.iconStore.silentAssassin;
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
            // Needs a person at the location, a settlement, and infiltration of exactly 1; any
            // partial infiltration keeps the challenge unavailable.
            return (location.person() != null && location.settlement != null && location.settlement.infiltration == 1);
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 15;
        }

        public override int getCompletionProfile()
        {
            return 5;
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
            // Security 4 gives 30 + 20 = 50, which is twenty below the brutal version at the same
            // security.
            return 30 + 5 * location.settlement.getSecurity();
        }

        public override void complete(UA u)
        {
            SettlementHuman sh = location.settlement as SettlementHuman;
            if (sh != null)
            {
                if (sh.ruler != null)
                {
                    // Clearing rulerIndex after the death and then returning keeps the fallback
                    // below from running, so only one person dies.
                    sh.ruler.die("Silently assassinated by " + u.getName(), true, u.person);
                    sh.rulerIndex = -1;
                    return;
                }
            }

            // Used for settlements that are not human or have no ruler; a null person means
            // nothing happens.
            if (location.person() != null)
            {
                location.person().die("Silently assassinated by " + u.getName(), true, u.person);
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.CRUEL };
        }

        public override int[] buildNegativeTags()
        {
            // Combat is a negative tag here, while the brutal version lists it as positive.
            return new int[] { Tags.COMBAT };
        }
    }
}
