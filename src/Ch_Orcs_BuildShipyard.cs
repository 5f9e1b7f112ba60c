/*
 * Turns an unspecialised, fully infiltrated, coastal orc camp into a shipyard by setting its
 * specialism to 4 and charging gold. The price is the per-neighbour parameter times 2 plus the
 * number of neighbouring orc camps with a specialism. The restriction text, validFor and complete
 * each recount those neighbours the same way. Computing progress also sets msgString to the note
 * about obtaining ships.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Orcs_BuildShipyard : Challenge
    {
        public SG_Orc orcs;
        public Set_OrcCamp camp;

        public Ch_Orcs_BuildShipyard(Settlement set, SG_Orc orcs, Set_OrcCamp camp)
            : base(set.location)
        {
            this.orcs = orcs;
            this.camp = camp;
        }

        public override string getName()
        {
            return "Build Shipyard";
        }

        public override string getDesc()
        {
            return "Causes this location to become an orcish shipyard. It will initially be empty, and requires you to commandeer ships from a human dock (found in coastal cities). Once provided with ships (using the Warlord to steal them) it can allow the horde to expand across the ocean using the Orc Warlord's ability.";
        }

        public override string getRestriction()
        {
            // For example, parameter 30 with no specialised neighbours shows 60 gold.
            int count = 2;
            foreach (Location l in location.getNeighbours())
            {
                Set_OrcCamp cam = l.settlement as Set_OrcCamp;
                if (cam != null && cam.specialism != 0)
                {
                    count++;
                }
            }
            return "Requires an infiltrated orc camp (non specialised). Requires " + (map.param.ch_orc_buildFortressCostPerNeighbour * count).ToString() + " <b>gold</b>. Can only be built in coastal locations";
        }

        public override string getCastFlavour()
        {
            return "Orcs lack the organisation and knowledge to build ships, but are able to master the operation of human vessels if they can lay their hands on them.";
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
            return map.world.textureStore.unit_ship;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            int count = 2;
            foreach (Location l in location.getNeighbours())
            {
                Set_OrcCamp cam = l.settlement as Set_OrcCamp;
                if (cam != null && cam.specialism != 0)
                {
                    count++;
                }
            }
            return ua.person.gold >= map.param.ch_orc_buildFortressCostPerNeighbour * count;
        }

        public override bool valid()
        {
            // Checks run in order (settlement, full infiltration, no existing specialism, then
            // coastal), and the first failure returns false.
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
            }else if (!location.isCoastal)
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
            // Command stat with 1 added when below 1, so command 0 progresses 1 per turn.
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
            // Assigned on every progress calculation, so the inherited msgString holds this
            // shipyard text whenever progress has been computed.
            msgString = "This shipyard will require you to obtain ships from somewhere. Locate a human city with docks to supply it with ships using your Orc Warlord, allowing your orcs to colonise foreign and distant shores.";

            return returnval;
        }

        public override double getComplexity()
        {
            return 50;
        }


        public override void complete(UA u)
        {
            // Gold is subtracted after the specialism is set, using the neighbour count taken at
            // completion; the camp's own change is not counted because only neighbours are
            // scanned.
            camp.specialism = 4;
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
            return new int[] { };
        }
    }
}
