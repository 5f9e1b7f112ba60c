/*
 * Executes the person of a location within the Dark Empire. valid() requires the caster's location
 * to have a person and to belong to a Society flagged isDarkEmpire. It also needs either unrest of
 * at least 50 or political agitation above 0. On completion the person dies, and Pr_Unrest charge
 * is zeroed at that location and each neighbour. Pr_PoliticalAgitation charge is then zeroed at
 * every location on the map whose society has isDarkEmpire set.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Kills a noble to reduce unrest
    /// </summary>
    public class Rt_MakeAnExample : Ritual
    {
        /// <summary>
        /// The unit whose location valid() checks; complete uses its own argument instead.
        /// </summary>
        public UA caster;

        public Rt_MakeAnExample(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Make an Example";
        }

        public override string getCastFlavour()
        {
            return "The nobles of the Dark Empire are lost in their sins, and will not respond to pleas for unity, honorability or dedication to their country. Fear must be used to keep them in line";
        }

        public override string getDesc()
        {
            return "Executes a noble in the Dark Empire to reduce all <b>unrest</b> in that location and neighbouring to 0, and to remove all <b>political agitation</b> in the Dark Empire";
        }

        public override string getRestriction()
        {
            return "Requires a location with either <b>unrest</b> > 50%, or <b>political agitation</b> > 0% within the Dark Empire with a noble";
        }
        public override double getProfile()
        {
            return 10;
        }
        public override double getMenace()
        {
            return 20;
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
            }
            // Command floored at 1 gives at least one point of progress per turn.
            return Math.Max(1, unit.getStatCommand());

        }
        public override double getComplexity()
        {
            return 20;
        }
        public override int getCompletionMenace()
        {
            return 0;
        }
        public override int getCompletionProfile()
        {
            return 0;
        }
        public override bool validFor(UA ua)
        {
            return true;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.brutalJustice;
        }
        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // If the location has no person when the ritual completes, nothing happens: no
            // execution, and no unrest or agitation is cleared.
            if (u.location.person() == null)
            {
                return;
            }
            // The completing unit is passed to die and named in the cause text.
            u.location.person().die("Executed by "+u.getName(), true, u, true);
            // Every unrest property at the location is zeroed, not just the first one found.
            foreach (Property p in u.location.properties)
            {
                if (p is Pr_Unrest)
                {
                    p.charge = 0;
                }
            }
            // Unrest is also cleared one step out, at each neighbouring location, but no further.
            foreach (Location location in u.location.getNeighbours())
            {
                foreach (Property p in location.properties)
                {
                    if (p is Pr_Unrest)
                    {
                        p.charge = 0;
                    }
                }
            }
            // Unlike unrest, agitation is cleared across the whole map, at every location whose
            // soc is a Society flagged isDarkEmpire.
            foreach (Location location in map.locations)
            {
                if ((location.soc is Society) && (location.soc as Society).isDarkEmpire)
                {
                    foreach (Property p in location.properties)
                    {
                        if (p is Pr_PoliticalAgitation)
                        {
                            p.charge = 0;
                        }
                    }
                }
            }
        }

        public override bool valid()
        {
            if (caster.location.person() == null)
            {
                return false;
            }
            // Unrest of exactly 50 passes because the test is >=, while agitation must be strictly
            // above 0. Locations outside the Dark Empire always return false.
            if (caster.location.soc is Society && (caster.location.soc as Society).isDarkEmpire)
            {
                return caster.location.getStandardPropertyLevel(Property.standardProperties.UNREST) >= 50
                    || caster.location.getStandardPropertyLevel(Property.standardProperties.POLITICAL_AGITATION) > 0;
            }
            return false;
        }
        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.SHADOW, Tags.CRUEL };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] {  };
        }
    }
}
