/*
 * Defines the tutorial form of subsettlement infiltration, with a fixed complexity formula and
 * validity tied to the tutorial's current step. A Sub_TutorialCity target waits until the other
 * subsettlements are infiltrated. On top of that, valid offers the challenge only while
 * map.tutorialState matches the stage for this kind of settlement. complete marks sub.infiltrated
 * without any further checks.
 */
using System; 
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_InfiltrateSimplified : Challenge
    {
        /// <summary>
        /// The target subsettlement. It is set in the constructor and read by every check.
        /// </summary>
        public Subsettlement sub;

        public Ch_InfiltrateSimplified(Location loc, Subsettlement sub)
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
            return "Infiltrates this location, unlocking further challenges. Infiltration is a core step in most paths to victory, and is very hard for the heroes to remove once established. It is visible by dark tendrils on the map screen. Normally its complexity would scale with location security, but this version is simplified."; 
        }

        public override string getRestriction()
        {
            // Only a Sub_TutorialCity target has a restriction. It is shown when any other
            // subsettlement that is not a tutorial city is still uninfiltrated.
            if (sub is Sub_TutorialCity)
            {
                foreach (Subsettlement ot in sub.settlement.subs)
                {
                    if (!(ot.infiltrated) && !(ot is Sub_TutorialCity))
                    {
                        return "Requires all other infiltration tasks to be completed first";
                    }
                }
            }
            return ""; 
        }

        public override string getCastFlavour()
        {
            // The first matching type wins. Tutorial and regular subsettlement types are tested in
            // one chain, and any other type uses base.getCastFlavour.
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
            else if (sub is Sub_TutorialLibrary)
            {
                return "In the silence between the books, figures move with purpose. " +
                    "The librarians were always treading a dangerous path, the books held in their libraries giving tantalising hints at a far greater understanding of the cosmos, " +
                    "giving rise to a craving for insights the human mind should never glimse.";
            }
            else if (sub is Sub_TutorialMarket)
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
            else if (sub is Sub_TutorialFarms)
            {
                return "New faces join the harvest, telling tales of travel from afar, and following a new faith, unheard of in the farming community. While the locals are reserved, and cautious, the newcomers are generous, and unwaveringly polite.";
            }
            else if (sub is Sub_TutorialFort)
            {
                return "Cultists join the watch, alongside the regular guards. Identical to the normal eye, they recognise each other by a single scar on the left eyelid, " +
                    "marking themselves as those who have seen truth beyond what is taught in academies or palace tutorlages.";
            }
            else if (sub is Sub_WitchCoven)
            {
                return "The witches worship a collection of beings, some real, some imagined, in a tenuous religious patchwork of superstition and real knowledge. With proper guidance, they can be brought into the cult, and lead to the blasphemous unspeakable truth.";
            }
            else if (sub is Sub_TutorialCity)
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
            // The tutorial city stays invalid while any other subsettlement that canBeInfiltrated
            // is still uninfiltrated.
            if (sub is Sub_TutorialCity)
            {
                foreach (Subsettlement ot in sub.settlement.subs)
                {
                    if (!(ot.infiltrated) && !(ot is Sub_TutorialCity) && ot.canBeInfiltrated())
                    {
                        return false;
                    }
                }
            }

            // A target that is already infiltrated is never valid again.
            if (sub.infiltrated)
            {
                return false;
            }
            else
            {
                // Subsettlements of a Set_TutorialMinorHuman are valid only during
                // STATE_INFILTRATE_PERIPHERY, and all others only during STATE_INFILTRATE_CITY. So
                // the challenge appears only while the tutorial is on the matching step.
                if (sub.settlement is Set_TutorialMinorHuman)
                {
                    return (sub.settlement.map.tutorialState == ManagerTutorial.STATE_INFILTRATE_PERIPHERY);
                }
                else
                {
                    return (sub.settlement.map.tutorialState == ManagerTutorial.STATE_INFILTRATE_CITY);
                }
            }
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
            return 2;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));

            // Intrigue below 1 is raised to 1 for both the logged reason and the return value.
            return Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            // Complexity is a fixed 7 plus 7 per point of security, so security 0 gives 7 and
            // security 2 gives 21. It reads location.settlement directly, so a settlement must
            // exist.
            return 7 + 7 * location.settlement.getSecurity(null); 
        }

        public override void complete(UA u)
        {
            // Marks the sub directly, without checking that it belongs to the settlement and
            // without setting msgString.
            sub.infiltrated = true;
        }

        public override int getSimplificationLevel()
        {
            return 0;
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
