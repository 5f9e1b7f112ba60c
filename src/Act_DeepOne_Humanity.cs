/*
 * Models a ruler resisting the Call of the Abyss. Utility is the base tag utility plus 1.4 times
 * the call's strength. Completion resets strength to zero and adds 3 exhaustion, which raises the
 * descend action's utility by 3 each time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// The ruler resists the Call of the Abyss.
    /// </summary>
    public class Act_DeepOne_Humanity : Action
    {

        public T_CallOfTheAbyss call;

        public Act_DeepOne_Humanity(Location loc, T_CallOfTheAbyss trait) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
            call = trait;
        }

        public override string getName()
        {
            return "Maintain Humanity";
        }

        public override string getShortDesc()
        {
            return "Resist the Call of the Abyss";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.deepOnes;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return true;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double u = base.getUtility(hum, ruler, reasons);
            double s = 0f;

            // Strength 20 adds 28 here, against 40 from the doubled strength term in the descend
            // action.
            s = call.strength * 1.4;
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Strength of the Call X 1.4", s));

            return u;
        }

        public override int[] getNegativeTags()
        {
            return new int[] { Tags.DEEPONES };
        }

        public override int[] getPositiveTags()
        {
            return new int[] {  };
        }

        /// <summary>
        /// Resetting strength removes the strength terms from both this action and the descend
        /// action, while the added exhaustion stays.
        /// </summary>
        public override void complete()
        {
            call.strength = 0;  //no longer disturbed
            call.exhaustion += 3;
        }
    }
}
