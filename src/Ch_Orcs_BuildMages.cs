/*
 * Turns an unspecialised, fully infiltrated orc camp into a mage camp, setting its specialism to 2
 * and charging gold. An agent qualifies only with mastery of at least 2 in blood, death or
 * geomancy and enough gold for the price. The price is the per-neighbour parameter times 2 plus
 * the count of neighbouring orc camps with a specialism. That count is rebuilt the same way in the
 * restriction text, validFor and complete, so they have to stay in step. Progress comes from the
 * command stat.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Orcs_BuildMages : Challenge
    {
        public SG_Orc orcs;
        public Set_OrcCamp camp;

        public Ch_Orcs_BuildMages(Settlement set, SG_Orc orcs,Set_OrcCamp camp)
            :base(set.location)
        {
            this.orcs = orcs;
            this.camp = camp;
        }

        public override string getName()
        {
            return "Tutor Orc Spelltwisters";
        }

        public override string getDesc()
        {
            // The combat buff fraction is shown as a whole percent: 0.25 is displayed as 25, and
            // any fractional percent is cut off by the int cast.
            return "Causes this camp to become an orc mage camp, which will generate an orc spellweaver army (strength dependent on local and neighbouring orcish industry). If an orc spellweaver army is in battle, it will create a battle effect to buff its side by " + ((int)(100 * map.param.socialGroup_orc_orcMagicCombatBuff)).ToString() + "% (buff re-applied each turn they are in combat). Costs "+ map.param.ch_orc_buildFortressCostPerNeighbour.ToString() + " more gold for each specialised neighbouring orc camp.";
        }

        public override string getRestriction()
        {
            // Shown cost: with parameter 40 and two specialised neighbours, the count is 4 and the
            // text shows 160.
            int count = 2;
            foreach (Location l in location.getNeighbours())
            {
                Set_OrcCamp cam = l.settlement as Set_OrcCamp;
                if (cam != null && cam.specialism != 0)
                {
                    count++;
                }
            }
            return "Requires an infiltrated orc camp (non specialised). Requires " + (map.param.ch_orc_buildFortressCostPerNeighbour * count).ToString() + " <b>gold</b>. Requires a mage with level at least 2 in any magic school";
        }

        public override string getCastFlavour()
        {
            return "When properly trained, an orc can exhibit a degree of magical potential. They are rarely able to perform complex magics, but their tougher bodies are more able to survive the rigours of wild, unstable magical energies, which they channel with reckless abandon on the battlefield.";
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
            return map.world.textureStore.unit_magicOrc;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            // Any one school at 2 or more passes; the gold test is reached only then.
            if (ua.getBloodMastery() < 2 && ua.getDeathMastery() < 2 && ua.getGeomancyMastery()<2)
            {
                return false;
            }else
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
        }

        public override bool valid()
        {
            // A camp already specialised in anything fails here, so this specialisation is never
            // added on top of another.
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
            // Command stat, raised by 1 when below 1, so command 0 gives 1 per turn.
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


        public override void complete(UA u)
        {
            // The price is recomputed here from the neighbours as they stand at completion and
            // then subtracted from the agent's gold.
            camp.specialism = 2;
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
