/*
 * Defines a lore challenge that spreads shadow outward from a fully infiltrated location and adds
 * menace to its subsettlement. complete walks the link graph ring by ring from this location. Each
 * ring of unvisited neighbours either absorbs the remaining shadow budget, spread evenly, or is
 * filled to full shadow while the budget carries on to the next ring. When no unvisited neighbours
 * remain it sets unableToFindFurther, which turns getMenace negative for later choices.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_DarkWorship : Challenge
    {
        public Subsettlement subset;
        /// <summary>
        /// Set by complete once the spread runs out of reachable locations; this class never clears
        /// it.
        /// </summary>
        public bool unableToFindFurther = false;

        public Ch_DarkWorship(Location loc, Subsettlement sub) : base(loc)
        {
            subset = sub;
        }

        public override string getName()
        {
            return "Dark Worship";
        }

        public override string getDesc()
        {
            return "Spreads <b>shadow</b> out from this location, expanding the edges of the region of shadow it is in. An amount of shadow (maximum total of "
                +((int)(map.param.ch_darkWorshipShadowAmount*100))+"%) will be applied to the closest non-shadowed connected locations. Adds " 
                + map.param.ch_darkWorshipMenaceGain + " menace to this " + subset.getName() + ", which may result in human nations invading to destroy it.";
        }

        public override string getRestriction()
        {
            return "Requires 100% Infiltration";
        }

        public override string getCastFlavour()
        {
            return "Worship of the Forbidden Gods is prohibited, and with good reason. Their names curse the air, and sap life from the sun, and to give sacrifice to them is to welcome them into the world.";
        }

        public override double getProfile()
        {
            return 40;
        }

        public override double getMenace()
        {
            if (unableToFindFurther)
            {
                return -50;
            }
            return 45;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.enshadow;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // Only infiltration of exactly 1 qualifies; partial infiltration does not.
            return (location.settlement.infiltration == 1);
        }
        
        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 6;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }

            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 25;
        }

        override public int getSimplificationLevel()
        {
            return 0;
        }

        public override void complete(UA u)
        {
            // The remaining shadow budget, which shrinks as whole rings are filled.
            double shadowAmount = map.param.ch_darkWorshipShadowAmount;

            List<Location> checkedLocations = new List<Location>();
            List<Location> queuedToCheck = new List<Location>();
            // The start location is marked checked at once, so it never belongs to any ring.
            queuedToCheck.Add(location);
            checkedLocations.Add(location);

            // Each pass handles one ring of distance, and 64 passes bound the walk.
            for (int i = 0; i < 64; i++)
            {
                List<Location> eligible = new List<Location>();
                foreach (Location l in queuedToCheck)
                {
                    foreach (Link link in l.links)
                    {
                        Location other = link.other(l);
                        // checkedLocations keeps a location reached through several links, or from
                        // several ring members, from being added twice.
                        if (!checkedLocations.Contains(other))
                        {
                            checkedLocations.Add(other);
                            eligible.Add(other);
                        }
                    }
                }
                
                // No unvisited neighbours means the spread cannot reach further; the flag is set
                // and any remaining budget is dropped.
                if (eligible.Count == 0)
                {
                    unableToFindFurther = true;
                    break;
                }
               
                double totalUnshaded = 0;
                foreach (Location l in eligible)
                {
                    // Only human settlements count toward the room left in the ring, measured as 1
                    // minus each one's shadow.
                    if (l.settlement is SettlementHuman || l == location)
                    {
                        totalUnshaded += 1 - l.getShadow();
                    }
                }

                //shadow can be spread without taking to next level
                if (totalUnshaded > shadowAmount)
                {
                    // The ring has more room than the budget, so the budget is divided by the
                    // ring's size, counting non-human locations too. Each human settlement gets
                    // that share, capped at 1, so a budget of 0.3 over three locations adds 0.1
                    // each.
                    double shadowPerLocation = shadowAmount / eligible.Count;

                    foreach (Location l in eligible)
                    {
                        if (l.settlement is SettlementHuman)
                        {
                            l.settlement.shadow = Math.Min(1,l.settlement.shadow + shadowPerLocation);
                        }
                    }

                    break;
                }
                //next loop is required
                else
                {
                    // Otherwise the whole ring fits in the budget. Each human settlement is raised
                    // to full shadow and its missing share comes out of the budget, so a budget of
                    // 0.5 with two settlements at 0.9 leaves 0.3 to carry on.
                    foreach (Location l in eligible)
                    {
                        if (l.settlement is SettlementHuman)
                        {
                            shadowAmount -= 1 - l.getShadow();
                            l.settlement.shadow = 1;
                        }
                    }
                  

                    // A leftover of 0.01 or less ends the spread.
                    if (shadowAmount <= 0.01)
                    {
                        break;
                    }

                    // The filled ring becomes the frontier for the next pass.
                    queuedToCheck = eligible;
                }

            }

            // Menace is added once per completion, after the spread, however far it went.
            subset.menace += map.param.ch_darkWorshipMenaceGain;

        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.COMBAT };
        }
    }
}
