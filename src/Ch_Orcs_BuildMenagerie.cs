/*
 * Turns an unspecialised, fully infiltrated orc camp into a menagerie by setting its specialism to
 * 3 and charging gold. validFor requires an I_ManticoreTrophy among the agent's items plus enough
 * gold to cover getCost. getCost is the single price calculation shared by the restriction text,
 * validFor and complete. Progress comes from the command stat.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Orcs_BuildMenagerie : Challenge
    {
        public SG_Orc orcs;
        public Set_OrcCamp camp;

        public Ch_Orcs_BuildMenagerie(Settlement set, SG_Orc orcs, Set_OrcCamp camp)
            : base(set.location)
        {
            this.orcs = orcs;
            this.camp = camp;
        }

        public override string getName()
        {
            return "Build Menagerie";
        }

        public override string getDesc()
        {
            return "The menagerie allows recruitment of various specialist minions.";
        }

        public override string getRestriction()
        {
            // The cost is 2 times the parameter, plus one more for each specialised neighbouring camp.
            return "Requires an infiltrated orc camp (non specialised). Requires " + getCost().ToString() + " <b>gold</b>. Requires you to be carrying a Manticore Trophy (obtained by killing a manticore)";
        }

        public override string getCastFlavour()
        {
            return "Goblins are a weaker and smaller subspecies of orcs, but possess an extreme talent for rearing and domesticating wild, exotic and dangerous beasts. They favour dwelling amongst the creatures, variously benefitting from the creatures unique capabilities and butchering them into all manner of foul smelling meats and stews.";
        }

        public override double getProfile()
        {
            return 30;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.manticore;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            bool trophy = false;
            // Scans every item; the as-cast yields null for null entries and for other item types,
            // so those do not count.
            foreach(Item i in ua.person.items)
            {
                if (i as I_ManticoreTrophy != null)
                {
                    trophy = true;
                }
            }
            if (!trophy)
            {
                return false;
            }
            else
            {
                // The check uses the same cost that complete charges, including each specialised
                // neighbour.
                return ua.person.gold >= getCost();
            }
        }

        public override bool valid()
        {
            // A missing settlement, partial infiltration or any existing specialism rules it out.
            if (location.settlement == null)
            {
                return false;
            }
            else if (location.settlement.infiltration < 1)
            {
                return false;
            }
            else if (camp.specialism != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 8;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }


        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            // Command stat, with 1 added when it is below 1; for example, command 0 gives 1.
            int returnval = 0;
            returnval += unit.getStatCommand();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }
            if (returnval < 1)
            {
                returnval += 1;

                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1));
                }
            }
            return returnval;
        }

        public override double getComplexity()
        {
            return 50;
        }

        private int getCost()
        {
            // Starts at 2 and adds one per neighbouring orc camp whose specialism is non-zero;
            // with parameter 50 and no specialised neighbours, the price is 100.
            int count = 2;
            foreach (Location l in location.getNeighbours())
            {
                Set_OrcCamp cam = l.settlement as Set_OrcCamp;
                if (cam != null && cam.specialism != 0)
                {
                    count++;
                }
            }
            return map.param.ch_orc_buildFortressCostPerNeighbour * count;
        }


        public override void complete(UA u)
        {
            // The charge is the cost the restriction text shows and validFor checks.
            camp.specialism = 3;
            u.person.addGold(-getCost());
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
