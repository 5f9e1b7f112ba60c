/*
 * Defines the power that marks one subsettlement of a settlement as infiltrated. Valid targets are
 * settlements whose infiltration is exactly 0 and that hold at least one subsettlement able to be
 * infiltrated and not yet infiltrated. The cost rises with the number of seals the god has broken.
 */
using UnityEngine;
using System.Linq;
using System;

namespace Assets.Code
{
    public class P_WhatTheGameBrings : Power
    {
        public P_WhatTheGameBrings(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Let's see what this game brings";
        }

        override public string getDesc()
        {
            return "Boosts the infiltration in selected location. Cost increases when your God breaks seals";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.dice;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        override public bool validTarget(Location loc)
        {
            if (loc.settlement == null)
            {
                return false;
            }

            // Any non-zero infiltration, even partial, rules the settlement out.
            if(loc.settlement.infiltration != 0)
            {
                return false;
            }

            foreach(Subsettlement sub in loc.settlement.subs)
            {
                if(sub.canBeInfiltrated() && !sub.infiltrated)
                {
                    return true;
                }
            }

            return false;
        }

        override public int getCost()
        {
            // Cost = max(1, (sealsBroken + 1) / 2) with integer division. For example, 0 to 2
            // seals gives 1, 3 gives 2, and 5 gives 3.
            return Math.Max(1, (map.overmind.sealsBroken + 1) / 2);
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            Subsettlement subToInfiltrate = null;

            // The loop does not break, so the last qualifying subsettlement in the list is chosen.
            foreach (Subsettlement sub in loc.settlement.subs)
            {
                if (sub.canBeInfiltrated() && !sub.infiltrated)
                {
                    subToInfiltrate = sub;
                }
            }

            // If no subsettlement qualifies, nothing changes, but the cast has still gone through
            // base.cast.
            if(subToInfiltrate != null)
            {
                subToInfiltrate.infiltrated = true;
            }
        }
        
        override public string getFlavour()
        {
            return "Everything is a part of the game, nothing exists which isn't to be moved as a piece on an infinitely complex board, designed by a lunatic Elder God.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on a settlement with no infiltration";
        }
    }
}
