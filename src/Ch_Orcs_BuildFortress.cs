/*
 * Turns an unspecialised, fully infiltrated orc camp into a fortress by setting its specialism to
 * 1 and charging gold. The price is the per-neighbour parameter times 2 plus the number of
 * neighbouring orc camps that already have a specialism. The restriction text, validFor and
 * complete each recompute that count the same way, so a change to one must be made to all three.
 * Progress comes from the agent's command stat.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Orcs_BuildFortress : Challenge
    {
        public SG_Orc orcs;
        public Set_OrcCamp camp;

        public Ch_Orcs_BuildFortress(Settlement set, SG_Orc orcs,Set_OrcCamp camp)
            :base(set.location)
        {
            this.orcs = orcs;
            this.camp = camp;
        }

        public override string getName()
        {
            return "Build Orc Fortress";
        }

        public override string getDesc()
        {
            return "Causes this camp to become an orc fortress, which will be able to raise its own army after a time period (strength dependent on local and neighbouring orcish industry). Costs "+ map.param.ch_orc_buildFortressCostPerNeighbour.ToString() + " more gold for each specialised neighbouring orc camp.";
        }

        public override string getRestriction()
        {
            // For example, parameter 50 with one specialised neighbour gives a count of 3 and a
            // cost of 150.
            int count = 2;
            foreach (Location l in location.getNeighbours())
            {
                Set_OrcCamp cam = l.settlement as Set_OrcCamp;
                if (cam != null && cam.specialism != 0)
                {
                    count++;
                }
            }
            return "Requires an infiltrated orc camp (non specialised). Requires " + (map.param.ch_orc_buildFortressCostPerNeighbour * count).ToString() + " <b>gold</b>";
        }

        public override string getCastFlavour()
        {
            return "Orc camps slowly develop into orc fortresses, with enough construction materials and space to grow. The bastions of the orcish hordes allow them to raise armies to conduct warfare on larger scales.";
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
            return map.world.textureStore.unit_orc;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            int count = 2;
            foreach(Location l in location.getNeighbours())
            {
                Set_OrcCamp cam=l.settlement as Set_OrcCamp;
                // Only neighbouring orc camps with non-zero specialism raise the price; other
                // settlements and unspecialised camps do not.
                if (cam != null && cam.specialism!=0)
                {
                    count++;
                }
            }
            return ua.person.gold >= map.param.ch_orc_buildFortressCostPerNeighbour*count;
        }

        public override bool valid()
        {
            // A missing settlement, partial infiltration or an existing specialism each make the
            // task unavailable, so a camp that already has any specialism cannot take this one.
            if (location.settlement == null)
            {
                return false;
            }
            else if (location.settlement.infiltration < 1)
            {
                return false;
            }else if (camp.specialism != 0)
            {
                return false;
            }else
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
            // Command stat, raised by 1 when it is below 1, so command 0 progresses 1 per turn and
            // command 4 progresses 4.
            int returnval=0;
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


        public override void complete(UA u)
        {
            // Setting the specialism first does not change the price, because only neighbours are
            // counted; the gold is subtracted here at completion.
            camp.specialism = 1;
            int count = 2;
            foreach (Location l in location.getNeighbours())
            {
                Set_OrcCamp cam = l.settlement as Set_OrcCamp;
                if (cam != null && cam.specialism != 0)
                {
                    count++;
                }
            }
            count *= map.param.ch_orc_buildFortressCostPerNeighbour;
            u.person.addGold(-count);
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] {  };
        }
    }
}
