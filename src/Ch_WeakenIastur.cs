/*
 * Spends a bound Laughing Tome against the player's power. complete first strips every Laughing
 * Tome from the agent's items. It then drains the overmind's power to 0 when that power is above
 * half of the god's maximum, and otherwise adds menace and profile to every commandable agent.
 * Finally it leaves an inert tome property with charge 100 at the agent's location. validFor is
 * the only gate, requiring a bound tome; valid always passes and getUtility adds nothing to the
 * base value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_WeakenIastur : Challenge
    {
        public Ch_WeakenIastur(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Weaken Iastur";
        }

        public override string getDesc()
        {
            return "Uses a bound Laughing Tome to strike against Iastur. If Iastur has more than half their power remaining it will be drained to zero. If not, all agents will gain " + map.param.ch_bindIasturMenaceGain + " <b>menace</b> and " + map.param.ch_bindIasturProfileGain + " <b>profile</b>";
        }

        public override double getProfile()
        {
            return 1000;
        }

        public override double getMenace()
        {
            return 150;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ret = base.getUtility(ua, msgs);



            return ret;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }

            return 1;
        }

        public override double getComplexity()
        {
            return map.param.ch_weakenIasturComplexity;
        }

        public override bool validFor(UA ua)
        {
            // Any single bound tome among the items qualifies; unbound tomes do not.
            foreach (Item i in ua.person.items)
            {
                I_LaughingTome tome = i as I_LaughingTome;
                if (tome != null && tome.bound)
                {
                    return true;
                }
            }

            return false;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.i_laughingTomeBound;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override void complete(UA u)
        {
            // Clears every I_LaughingTome slot, bound or not, by setting it to null. Empty slots
            // fail the is test and are skipped.
            for (int i = 0; i < u.person.items.Length; i++)
            {
                if (u.person.items[i] is I_LaughingTome)
                {
                    u.person.items[i] = null;
                }
            }

            // The test is strictly greater than half. With a maximum of 20, power 11 is drained to
            // 0, while power 10 takes the menace branch.
            if (map.overmind.power > map.overmind.god.getMaxPower() / 2)
            {
                map.overmind.power = 0;
                map.addUnifiedMessage(u, null, "Tome Used", "The Laughing Tome has been used to counter Iastur's Powers, and has escaped and fallen asleep. It can be re-summoned at the Elder Tomb or collected by an agent where it sleeps.\n\nYour power has been drained by the attack.", UnifiedMessage.messageType.IASTUR_WEAKENED, false);
            }
            else
            {
                foreach (Unit unit in map.units)
                {
                    // Every commandable UA unit gains menace and profile, not only the one that
                    // completed the challenge.
                    if (unit is UA && unit.isCommandable())
                    {
                        unit.addMenace(map.param.ch_bindIasturMenaceGain);
                        unit.addProfile(map.param.ch_bindIasturProfileGain);
                    }
                }
                map.addUnifiedMessage(u, null, "Tome Used", "The Laughing Tome has been used to counter Iastur's Powers, and has escaped and fallen asleep. It can be re-summoned at the Elder Tomb or collected by an agent where it sleeps.\n\nAs Iastur was at less than half power, all agents have gained " + map.param.ch_bindIasturMenaceGain + " <b>menace</b> and " + map.param.ch_bindIasturProfileGain + " <b>profile</b>", UnifiedMessage.messageType.IASTUR_WEAKENED, false);
            }

            // Placed whichever branch ran, at the agent's location with a charge of 100.
            Property laughingTome = new Pr_LaughingTomeInert(u.location);
            laughingTome.charge = 100;
            Property.addProperty(map, u.location, laughingTome);
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { (Tags.MADNESS) };
        }
    }
}
