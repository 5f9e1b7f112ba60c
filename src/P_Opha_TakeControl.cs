/*
 * Hands a human society to Ophanim once one of its cities, or its capital, has a faith charge of
 * at least 150. cast first gathers every city of that society whose faith is below 100, or which
 * has no faith, and starts a civil war with them if any exist. It then flags the society as
 * Ophanim-controlled, renames it and adds temporary world panic. The power costs nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_TakeControl : Power
    {

        public P_Opha_TakeControl(Map map) : base(map) { }

        public override string getName() { return "Theocracy"; }

        public override string getDesc()
        {
            return "Causes the faithful to rise up and take control of their society. Any location with Ophanim's Faith < 100% will oppose this. Once under your control faith will grow faster, and you can command the society to attack others to spread your faith. Adds " + map.param.power_opha_takeControlTemporaryPanic + "% temporary world panic";
        }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimTheocracy; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc)
        {
            // Dark empires, alliances and societies already under Ophanim are excluded. A location
            // that is not a city qualifies only as its society's capital.
            if (loc.soc is Society && (loc.settlement is Set_City || ((Society)loc.soc).getCapital() == loc) && !((Society)loc.soc).isOphanimControlled && !((Society)loc.soc).isDarkEmpire && !((Society)loc.soc).isAlliance)
            {
                foreach (Property p in loc.properties)
                {
                    if (p is Pr_Opha_Faith)
                    {
                        // Any one faith property at 150 or more is enough.
                        if(p.charge >= 150)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else { return false; }
        }

        public override int getCost() { return 0; }

        public override void cast(Location location)
        {
            base.cast(location);
            string opposition = "";
            if (location.soc is Society)
            {
                List<Location> opp = new List<Location>();
                // Only Set_City locations of the same society are checked. The target never
                // opposes: as a city its faith is already at least 150, and as a capital that is
                // not a city it is skipped.
                foreach (Location loc in map.locations)
                {
                    if (loc.soc == location.soc && loc.settlement is Set_City)
                    {
                        // notOpp starts true, so a city with no Pr_Opha_Faith at all counts as
                        // opposing. One faith at 100 or more is enough to clear it.
                        bool notOpp = true;
                        foreach (Property p in loc.properties)
                        {
                            if (p is Pr_Opha_Faith)
                            {
                                if (p.charge >= 100)
                                {
                                    notOpp = false;
                                }
                            }
                        }
                        if (notOpp)
                        {
                            opp.Add(loc);
                        }
                    }
                }
                if (opp.Count > 0)
                {
                    ((Society)location.soc).triggerCivilWar(opp);
                    // The message names the single opposing city, or gives the count when there
                    // are several.
                    if (opp.Count > 1)
                    {
                        opposition += opp.Count + " cities oppose this take-over of their nation by your cult, and civil war is begun";
                    }
                    else
                    {
                        opposition += opp[0].getName(true) + " opposes this take-over of their nation by your cult, and civil war is begun";
                    }

                    map.world.prefabStore.popMsg(opposition, true, false);
                }
                ((Society)location.soc).isOphanimControlled = true;
                // The new name uses the capital's short name when the society has a capital, and
                // otherwise the target location's short name.
                if (((Society)location.soc).getCapital() != null)
                {
                    ((Society)location.soc).name = "Faithful of " + ((Society)location.soc).getCapital().shortName;
                }
                else
                {
                    ((Society)location.soc).name = "Apostles of " + location.shortName;
                }
                // The parameter is a percentage, so dividing by 100.0 turns, for example, 10 into
                // 0.1 added to panicTemporaryChange.
                map.overmind.panicTemporaryChange += map.param.power_opha_takeControlTemporaryPanic / 100.0;
            }
        }

        public override string getFlavour() { return "It is time for the faithful to take control. Only those who know the truth of Ophanim should be allowed to command in this world."; }

        public override string getRestrictionText() { return "Must be cast on a city (or non-city capital) with <b>Ophanim's Faith</b> > 150% in a human society not already taken over"; }
    }
}
