/*
 * Drives a UM unit's raid on the settlement at its location. Each tick shows combat particles,
 * adds devastation to human settlements and wears defences down by hp/5 + 1. When defences reach
 * zero and the raider is a Society that is neither isDarkEmpire nor isOphanimControlled,
 * subsettlements with menace are razed. If that empties a settlement that had subsettlements, it
 * falls into ruin. Otherwise defences are set to zero. A human settlement then takes a one-shot
 * devastation hit, while any other settlement loses its owner and falls into ruin; either way the
 * task ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    //Task - Raid a location (for armies)
    public class Task_RaidLocation : Task
    {

        public int dur = 0;

        public override string getShort()
        {
            return "Raiding location";
        }

        public override string getLong()
        {
            return "This army is raiding this location.";
        }

        public override void turnTick(Unit unit)
        {
            //If this location is not owned by an enemy, stop
            if(unit.location.soc != null && !(unit.society.getRel(unit.location.soc).state == DipRel.dipState.war))
            {
                // An owned location is raided only while the unit's society is at war with the
                // owner. Unowned locations pass this check.
                unit.task = null;
                return;
            }

            if(unit is UM)
            {
                UM um = (UM)unit;

                if(um.location.settlement != null)
                {
                    um.map.world.prefabStore.particleCombat(unit.location.hex, unit.location.hex);

                    //Add Devastation
                    if(um.location.settlement is SettlementHuman)
                    {
                        // Only human settlements get this per-tick devastation of 8; other
                        // settlements only lose defences.
                        Property.addToProperty("Military Action", Property.standardProperties.DEVASTATION, 8, um.location);
                    }

                    // Integer division: a UM with hp 23 removes 23/5 + 1 = 5 defence per tick, and
                    // even hp below 5 still removes 1.
                    um.location.settlement.defences -= um.hp / 5 + 1;

                    if (um.location.settlement.defences <= 0)
                    {
                        Society soc = um.society as Society;
                        if(soc != null)
                        {
                            if (!soc.isDarkEmpire && !soc.isOphanimControlled)
                            {
                                // hadSubs is read before removal, so the ruin step below applies
                                // only when this raid cleared the last subsettlements. A
                                // settlement that never had any goes on to the normal zero-defence
                                // handling.
                                bool hadSubs = um.location.settlement.subs.Count > 0;
                                // Subsettlements with menace are gathered into a separate list
                                // first, so subs is not changed while it is being enumerated.
                                List<Subsettlement> remove = new List<Subsettlement>();
                                foreach(Subsettlement s in um.location.settlement.subs)
                                {
                                    if(s.menace > 0)
                                    {
                                        remove.Add(s);
                                    }
                                }
                                foreach(Subsettlement s in remove)
                                {
                                    um.map.addUnifiedMessage(um, um.location, "Point of Interest Razed", um.getName() + " has razed a " + s.getName() + " at " + um.location.getName(true) + ", as it has menace", UnifiedMessage.messageType.RAZED_DURING_WAR, false);
                                    um.location.settlement.subs.Remove(s);                                   
                                }
                                if(um.location.settlement.subs.Count == 0  & hadSubs)
                                {
                                    um.location.settlement.fallIntoRuin("Razed by " + um.getName(), null);


                                    um.location.soc = null;

                                  

                                    //Kill this task
                                    um.task = null;
                                    return;
                                }
                            }
                        }
                        

                        //set defences to 0
                        um.location.settlement.defences = 0;

                        

                        //Check if this is a settlement we own or not
                        if (um.location.settlement is SettlementHuman)
                        {
                            //Add Devestation.
                            Property.addToPropertySingleShot("Raiding Completion", Property.standardProperties.DEVASTATION, 50, um.location);


                            //don't even bother with "last wish" use. Reset tasks, so we move
                            um.task = null;

                        }
                        else
                        {
                            //Capture location
                            um.location.soc = null;

                            //kill this ewtask
                            um.task = null;
                            

                            //Downgrade Settlement Level (To keep things simple this should be all civilized settlements)
                            um.location.settlement.fallIntoRuin("Razed by " + um.getName(), null);
                        }

                    }
                }
            }
            else
            {
                // Units other than UM cannot raid and drop the task at once.
                unit.task = null;
            }
        }
    }
}
