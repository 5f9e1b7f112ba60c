/*
 * Models a ruler with the Call of the Abyss giving up rule and becoming a Deep One. getUtility
 * rises with the call's strength and exhaustion. It falls with how unshadowed the ruler is and,
 * for sane rulers, with sanity. complete acts only if the trait's holder still rules somewhere: it
 * spawns a UAEN_DeepOne for the dark society at that settlement, resets the call's strength and
 * strips the ruler from the settlement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// The ruler succumbs to the Call of the Abyss and becomes a Deep One.
    /// </summary>
    public class Act_DeepOne_Descend : Action
    {

        public T_CallOfTheAbyss call;

        public Act_DeepOne_Descend(Location loc, T_CallOfTheAbyss trait) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
            call = trait;
        }

        public override string getName()
        {
            return "Descend into the Deep";
        }

        public override string getShortDesc()
        {
            return "Succumb to the Call of the Abyss and sink beneath the waves as a Deep One";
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

            // Unshadowed rulers resist: shadow 0 gives -30 and shadow 1 gives 0.
            s = -30 * (1f - ruler.shadow);
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Light of Soul", s));


            // Strength counts double and exhaustion counts once. Each Maintain Humanity choice
            // raises exhaustion by 3, so resisting repeatedly makes descent more attractive.
            s = call.strength * 2;
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Strength of the Call X 2", s));
            s = call.exhaustion;
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Exhaustion", s));
            // Insane rulers skip the sanity term entirely, while a sane ruler with sanity 10 takes
            // -20.
            if (!ruler.isInsane())
            {
                s = -2f * ruler.sanity;
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Sanity X 2", s));
            }
            return u;
        }

        public override int[] getNegativeTags()
        {
            return new int[] { };
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.DEEPONES };
        }

        public override void complete()
        {
            // Does nothing if the trait has no holder or the holder rules no location.
            if (call.assignedTo== null || call.assignedTo.rulerOf == -1) {
                return;
            }

            // The settlement comes from the holder's rulerOf, not from this action's location.
            SettlementHuman sh = map.locations[call.assignedTo.rulerOf].settlement as SettlementHuman;

            if (sh != null)
            {
                call.strength = 0;      //no longer sinking...

                // The new unit is registered both in map.units and in its location's unit list.
                UAEN_DeepOne deepOne = new UAEN_DeepOne(sh.location, map.soc_dark, call.assignedTo);
                map.units.Add(deepOne);
                deepOne.location.units.Add(deepOne);

                map.addUnifiedMessage(call.assignedTo, deepOne, "Returned to the Sea", call.assignedTo.getName() + " has lost their humanity, slipping from their human skin like a glove, their new scaled flesh gleaming in the moonlight. They will seek to return to the ocean, and then serve the Deep Ones as their new faith demands, their loyalties now towards the great powers of the abyss.", UnifiedMessage.messageType.DEEP_ONE_MATURATION, true);

                // Clearing both the settlement's rulerIndex and the person's rulerOf keeps the two
                // ends of the ruler link consistent.
                sh.rulerIndex = -1; //deny the ruler, turn them into a nobody.

                call.assignedTo.rulerOf = -1;
            }
        }
    }
}
