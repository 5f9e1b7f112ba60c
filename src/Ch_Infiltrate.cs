/*
 * Defines the INTRIGUE challenge that marks one subsettlement of a settlement as infiltrated. Each
 * instance keeps its target in sub. valid and getRestriction both treat the city subsettlement as
 * coming last, after the other subsettlements. Complexity grows with settlement security.
 * getCastFlavour picks its text by subsettlement type. complete sets sub.infiltrated when the sub
 * still belongs to the location's settlement, which makes valid false from then on.
 */
using System; 
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_Infiltrate : Challenge
    {
        /// <summary>
        /// The target subsettlement. The name, restriction, flavour text, validity and completion
        /// all depend on it.
        /// </summary>
        public Subsettlement sub;

        public Ch_Infiltrate(Location loc, Subsettlement sub)
            : base(loc)
        {
            this.sub = sub;
        }

        public override string getName()
        {
            return "Infiltrate " + sub.getName();
        }

        public override string getDesc()
        {
            return "Infiltrates a single point of interest in this location, unlocking further challenges. Infiltration is a core step in most paths to victory, and is very hard for the heroes to remove once established. It is visible by dark tendrils on the map screen. Takes longer the higher location security is (basic complexity is " + map.param.ch_infiltrateComplexityBase.ToString()
                + " and each point of security adds an extra "+ map.param.ch_complexityPerSecurityPoint.ToString() +")."; 
        }

        public override string getRestriction()
        {
            // For a Sub_City target, any other non-city subsettlement that is not yet infiltrated
            // produces the restriction text. Otherwise the empty string is returned, meaning no
            // restriction.
            if (sub is Sub_City)
            {
                foreach (Subsettlement ot in sub.settlement.subs)
                {
                    if (!(ot.infiltrated) && !(ot is Sub_City))
                    {
                        return "Requires all other infiltration tasks to be completed first"; 
                    }
                }
            }
            return ""; 
        }

        public override string getCastFlavour()
        {
            // The type checks run in order and the first match wins. A subsettlement of none of
            // these types falls back to base.getCastFlavour.
            if (sub is Sub_Sewers)
            {
                return "Over the centuries the city's sewers have turned into a twisted labyrinth, a city in and of themselves, " +
                    "where those who seek to avoid prying eyes, or simply too poor to survive in the overcity, dwell. Amongst the effluent of the affluent, word is spreading and a cult is organising, ready to strike against the city.";
            }
            else if (sub is Sub_Cathedral)
            {
                return "Perhaps the high priest's faith cannot be shaken, and perhaps the sister superior cannot be swayed, " +
                    "but even amongst the holy, there are those who crave power. Perhaps their current God has failed to deliver what they hoped for, when joining their order? " +
                    "Perhaps a change in faith might reward them as they feel is their right?";
            }
            else if (sub is Sub_Library)
            {
                return "In the silence between the books, figures move with purpose. " +
                    "The librarians were always treading a dangerous path, the books held in their libraries giving tantalising hints at a far greater understanding of the cosmos, " +
                    "giving rise to a craving for insights the human mind should never glimse.";
            }
            else if (sub is Sub_Market)
            {
                return "New stalls are found in the market, selling products of no known origin. " +
                    "Spices with flavours unheard of by even the most travelled, gems shining with a brilliance which seems to not come from the sun or any candle, " +
                    "books containing stories which could not possibly have occurred yet seem unshakably familiar.";
            }
            else if (sub is Sub_Docks)
            {
                return "The sea brings in dark catches, and the fishermen are slowly turned, " +
                    "as they lose their connection to the land and gain new allegiances to the abyssal entities. Some will serve willingly, some will serve unwillingly. All will serve in time.";
            }
            else if (sub is Sub_Farms)
            {
                return "New faces join the harvest, telling tales of travel from afar, and following a new faith, unheard of in the farming community. While the locals are reserved, and cautious, the newcomers are generous, and unwaveringly polite.";
            }
            else if (sub is Sub_Fort)
            {
                return "Cultists join the watch, alongside the regular guards. Identical to the normal eye, they recognise each other by a single scar on the left eyelid, " +
                    "marking themselves as those who have seen truth beyond what is taught in academies or palace tutorlages.";
            }
            else if (sub is Sub_WitchCoven)
            {
                return "The witches worship a collection of beings, some real, some imagined, in a tenuous religious patchwork of superstition and real knowledge. With proper guidance, they can be brought into the cult, and lead to the blasphemous unspeakable truth.";
            }
            else if (sub is Sub_City)
            {
                return "Now even the palace itself is under the influence of the cult. Cooks, valets, guards, squires and pages, all slowly join the cult, " +
                    "ready to serve, to disrupt, to open gates when asked, to look the other way when acts are being performed. The aristocrats may think little of these people, but they depend on them for their very survival."; 
            }

            return base.getCastFlavour();
        }

        public override double getProfile()
        {
            return 30.0;
        }

        public override double getMenace()
        {
            return 20.0;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.infiltrate;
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
            // The city becomes valid only after every other subsettlement that canBeInfiltrated is
            // infiltrated. Subsettlements whose canBeInfiltrated is false do not hold it back.
            if(sub is Sub_City)
            {             
                foreach (Subsettlement ot in sub.settlement.subs)
                {
                    if (!(ot.infiltrated) && !(ot is Sub_City) && ot.canBeInfiltrated())
                    {
                        return false;
                    }
                }
            }
            // A target that is already infiltrated is never offered again.
            return !sub.infiltrated;
        }

        public override int isGoodTernary()
        {
            return -1; 
        }


        public override int getCompletionMenace()
        {
            return 7;
        }
        public override int getCompletionProfile()
        {
            return 2;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));

            // Intrigue below 1 is raised to 1, both in the logged reason and in the value
            // returned.
            return Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            // Complexity is the base plus the per-point cost times the current security. With a
            // base of 10 and 5 per point, security 3 gives 10 + 15 = 25. The value is recomputed
            // from current security on each call, and location.settlement must exist here.
            return ( map.param.ch_infiltrateComplexityBase + map.param.ch_complexityPerSecurityPoint * location.settlement.getSecurity(null));
        }

        public override void complete(UA u)
        {
            if (location.settlement != null)
            {
                // The sub is marked only if it is still one of the settlement's subs. Otherwise
                // completion changes nothing except the message.
                if (location.settlement.subs.Contains(sub))
                {
                    sub.infiltrated = true;
                }
            }
            // msgString is set on every completion, even when nothing was marked.
            msgString = "Shadow will spread at a faster than normal rate to infiltrated locations, as the cult welcomes the darkness in.";
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.COMBAT};
        }
    }
}
