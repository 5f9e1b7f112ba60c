/*
 * Builds the Courtier, whose best stat is intrigue 4, with four intrigue rituals bound to him and
 * his summoning location, and three starting traits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Unique agent of court intrigue, who steals personal items and uses them to set rulers and
    /// heroes against each other.
    /// </summary>
    public class UAE_Courtier : UAE
    {
        /// <summary>
        /// When built through createAgent, validTarget has already passed. For this code that means
        /// loc holds a human settlement, and his rituals are built with it.
        /// </summary>
        public UAE_Courtier(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 1;
            person.stat_command = 3;
            person.stat_intrigue = 4;
            person.stat_lore = 2;
            person.isMale = true;

            // The rituals are added in this order, so theft appears before the scandals and the
            // vendetta in his ritual list.
            rituals.Add(new Rt_StealRulerItem(loc, this));
            rituals.Add(new Rt_CauseScandal(loc, this));
            rituals.Add(new Rt_CauseCourtScandal(loc, this));
            rituals.Add(new Rt_EscalateIntoVendetta(loc, this));
        }

        public override string getName()
        {
            // A null or empty overrideName falls back to the title.
            if (person.overrideName != null && person.overrideName.Length > 0)
            {
                return person.overrideName;
            }
            else
            {
                return "The Courtier";
            }
        }

        public override bool isCommandable()
        {
            return true;
        }

        public override bool hasStartingTraits()
        {
            return true;
        }

        public override List<Trait> getStartingTraits()
        {
            // A fresh list is built on each call, holding the three traits he starts with.
            List<Trait> traits = new List<Trait>();
            traits.Add(new T_FamiliarFace());
            traits.Add(new T_NobleConnections());
            traits.Add(new T_ManOfMeans());
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            // Uses the clear texture, so his portrait shows only the standard background.
            return this.map.world.textureStore.clear;
        }
    }
}
