/*
 * Lets a ruler trade unrest for death and lingering resentment. valid requires unrest above zero.
 * getUtility grows with unrest, falls with each existing resentment property, and adds +15 if
 * unrest exceeds 100 or -10 otherwise. complete lowers unrest, raises death and attaches a new
 * Pr_LingeringResentment, which later utility checks count against another crackdown.
 */
using System;
using System.Collections.Generic;


namespace Assets.Code
{
    /// <summary>
    /// This action reduces unrest in a location, at the cost of death and lingering resentment
    /// </summary>
    public class Act_BrutalCrackdown : Action
    {
        public Act_BrutalCrackdown(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Brutal Crackdown";
        }

        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.brutalJustice;
        }

        public override UnityEngine.Sprite getIconBack()
        {
            return map.world.iconStore.standardBack;
        }

        public override string getShortDesc()
        {
            return "Reduces <b>Unrest</b> by " + location.map.param.act_brutalCrackdownAmount;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return settlementHuman.location.getStandardPropertyLevel(Property.standardProperties.UNREST) > 0;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double u = base.getUtility(hum, ruler, reasons);
            double s = 0f;

            // Unrest is weighted by 0.75, so unrest 80 adds 60.
            s = location.getStandardPropertyLevel(Property.standardProperties.UNREST) * 0.75f;
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Level of Unrest", s));

            int resentment = 0;

            // Counts resentment properties, not their charge: three of them give -15 however large
            // each charge is.
            foreach(Property p in location.properties)
            {
                if (p is Pr_LingeringResentment) {
                    resentment += 1;
                }
            }

            if (resentment > 0)
            {
                s = -5 * resentment;
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Existing Resentment", s));
            }

            // Unrest 120 gives 90 + 15 from these two terms, while unrest 40 gives 30 - 10.
            if (location.getStandardPropertyLevel(Property.standardProperties.UNREST) > 100)
            {
                s = 15f;
                u += s;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Unrest is very high", s));
                }
            } else
            {
                s = -10f;
                u += s;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Unnecessary Risk", s));
                }
            }

            return u;
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.CRUEL };
        }

        public override int[] getNegativeTags()
        {
            return new int[] { Tags.DISCORD };
        }

        public override void complete()
        {
            // Both changes are one-shot property additions labelled Brutal Crackdown, with their
            // amounts taken from map.param.
            Property.addToPropertySingleShot("Brutal Crackdown", Property.standardProperties.UNREST, -location.map.param.act_brutalCrackdownAmount, location);
            Property.addToPropertySingleShot("Brutal Crackdown", Property.standardProperties.DEATH, location.map.param.act_brutalCrackdownDeath, location);
            // Each crackdown adds a new resentment property, so repeated crackdowns stack and
            // lower future utility by 5 each.
            Pr_LingeringResentment resentment = new Pr_LingeringResentment(location);
            resentment.charge = location.map.param.act_brutalCrackdownResentmentAmount;
            location.properties.Add(resentment);
        }
    }
}
