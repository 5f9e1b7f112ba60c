/*
 * A one-turn ruler action that sates The Hunger. getUtility adds the hunger's strength to a -15
 * base and subtracts a resistance scaled by how unshadowed the ruler is. complete resets the
 * hunger and raises the holder's and the settlement's shadow, each capped at 1. It also adds
 * unrest to the location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// The ruler feeds on the peasantry to sate The Hunger.
    /// </summary>
    public class Act_Feed : Action
    {

        public T_TheHunger call;

        public Act_Feed(Location loc, T_TheHunger trait) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
            call = trait;
        }

        public override string getName()
        {
            return "Feed";
        }

        public override string getShortDesc()
        {
            return "Feeds on members of the peasant class, increasing shadow for this location, for the ruler and increasing unrest";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.theHunger;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return true;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> msgs)
        {
            double u = base.getUtility(hum, ruler, msgs);
            double s = 0f;

            s = -15f;
            u += s;
            if (msgs != null) msgs.Add(new ReasonMsg("Base Relucatance", s));

            s = call.strength;
            u += s;
            if (msgs != null) msgs.Add(new ReasonMsg("Strength of the Hunger", s));

            // Shadow 0.25 gives -0.75 times mg_theHungerNonShadowResistance, and a fully shadowed
            // ruler pays nothing.
            s = -(1f-ruler.shadow) * ruler.map.param.mg_theHungerNonShadowResistance;
            u += s;
            if (msgs != null) msgs.Add(new ReasonMsg("Light in Soul", s));

            return u;
        }

        /// <summary>
        /// One turn, instead of the default 7 from Action.
        /// </summary>
        public override int getTurnsRequired()
        {
            return 1;
        }

        public override int[] getNegativeTags()
        {
            return new int[] { };
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.SHADOW, Tags.CRUEL };
        }

        public override void complete()
        {
            // Skips everything if the trait has no holder or the holder rules no location.
            if (call.assignedTo== null || call.assignedTo.rulerOf == -1) {
                return;
            }

            // Strength returns to zero, so the hunger term in getUtility starts over from nothing.
            call.strength = 0;
            call.assignedTo.shadow += map.param.mg_theHungerPersonalShadowGain;
            if (call.assignedTo.shadow>1d)
            {
                call.assignedTo.shadow = 1d;
            }
            // Settlement shadow is raised at this action's location, while personal shadow goes to
            // the trait holder.
            location.settlement.shadow += map.param.mg_theHungerLocationShadowGain;
            if (location.settlement.shadow > 1d)
            {
                location.settlement.shadow = 1d;
            }

            // Unrest is added through a one-shot property change labelled Feeding.
            Property.addToPropertySingleShot("Feeding", Property.standardProperties.UNREST, map.param.mg_theHungerUnrestAmount, location);
        }
    }
}
