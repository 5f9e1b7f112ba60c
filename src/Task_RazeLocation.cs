/*
 * Drives a UM unit's razing of the settlement at its location. Each tick adds devastation and cuts
 * defences by hp/5 + 1, finishing when defences reach zero or the unit's own society owns the
 * location. On finishing, it awards menace to a razer that counts as dark and cuts the menace of
 * an owner that counts as dark. It may spawn refugees, then clears ownership, ends the task and
 * ruins the settlement. ignorePeace turns off the war check.
 */
using System;
using UnityEngine;

namespace Assets.Code
{
    //Task - Raze a location (for armies)
    public class Task_RazeLocation : Task
    {

        public int dur = 0;

        /// <summary>
        /// When true, the war check in turnTick is skipped, so owned locations are razed even
        /// without war.
        /// </summary>
        public bool ignorePeace = false;

        public override string getShort()
        {
            return "Razing location";
        }

        public override string getLong()
        {
            return "This army is razing this location.";
        }

        public override void turnTick(Unit unit)
        {
            //If this location is not owned by an enemy, stop
            if(ignorePeace == false)
            {
                if (unit.location.soc != null && !(unit.society.getRel(unit.location.soc).state == DipRel.dipState.war))
                {
                    unit.task = null;
                    return;
                }
            }
            
            if(unit is UM)
            {
                UM um = (UM)unit;

                //if not at a settlement stop 
                if(um.location.settlement != null)
                {
                    um.map.world.prefabStore.particleCombat(unit.location.hex, unit.location.hex);

                    //Add Devastation
                    Property.addToProperty("Military Action", Property.standardProperties.DEVASTATION, 8, um.location);
      

                    // Integer division: hp 12 removes 12/5 + 1 = 3 defence per tick, and any hp
                    // removes at least 1.
                    um.location.settlement.defences -= um.hp / 5 + 1;

                    // A location the unit's own society owns finishes on the first tick regardless
                    // of defences.
                    if (um.location.settlement.defences <= 0 || um.society == unit.location.soc) //Done - or same side
                    {
                        //set defences to 0
                        um.location.settlement.defences = 0;

                        //Record Razzing Stat
                        bool points = !(um.society is Society);
                        // The razer earns menace if its society is not a Society, is soc_dark, or
                        // is a Society flagged isDarkEmpire or isOphanimControlled.
                        if(um.society == um.map.soc_dark) points = true; 
                        Society soc3 = um.society as Society;
                        if(soc3 != null)
                        {
                            if(soc3.isDarkEmpire || soc3.isOphanimControlled)
                            {
                                points = true;
                            }
                        }
                        // Society-wide menace is added only for human settlements once
                        // burnInComplete is set. Both this gain and the unit's gain below scale
                        // with difficultyMult_growWithDifficulty.
                        if (um.location.settlement is SettlementHuman && points && um.map.burnInComplete)
                        {
                            um.map.hintSystem.popHint(HintSystem.hintType.SOCIALGROUP_MENACE);
                            um.society.menace += um.map.param.society_menaceGainFromRaze * um.map.difficultyMult_growWithDifficulty;                        }
                        if (points)
                        {
                            um.addMenace(um.map.param.um_menaceGainFromRaze * um.map.difficultyMult_growWithDifficulty);
                        }

                        //Reduce Menace on the actual location itself
                        bool points2 = !(um.location.soc is Society);
                        // points2 applies the same test to the location's owner. An owner that
                        // qualifies loses um_menaceLostFromRaze menace, floored at 0.
                        if (um.location.soc == um.map.soc_dark) points2 = true;
                        Society soc4 = um.location.soc as Society;
                        if (soc4 != null)
                        {
                            if (soc4.isDarkEmpire || soc4.isOphanimControlled)
                            {
                                points2 = true;
                            }
                        }
                        if (points2 && um.location.soc != null)
                        {
                            um.location.soc.menace -= um.map.param.um_menaceLostFromRaze;                            
                            
                            if(um.location.soc.menace < 0)
                            {
                                um.location.soc.menace = 0;
                            }

                        }

                        //Add in Refugees (before society is nulled)

                        SettlementHuman h = unit.location.settlement as SettlementHuman;
                        // Refugees number half the population by integer division, so a population
                        // of 7 gives 3. They are created only when that is at least 1 and the
                        // owner is a Society.
                        if (h != null && unit.map.opt_allowRefugees)
                        {
                            int rel = h.population / 2;

                            if (rel >= 1 && (  um.location.soc as Society ) != null)
                            {
                                // The new refugee unit is registered both in the map's unit list
                                // and in the location's unit list.
                                UM_Refugees stragglers = new UM_Refugees(um.location, um.location.soc as Society, rel, h);
                                um.map.units.Add(stragglers);
                                um.location.units.Add(stragglers);
                            }
                        }
                        


                        // Ownership is cleared before fallIntoRuin. Here fallIntoRuin receives the
                        // razing unit, while the raid task passes null.
                        um.location.soc = null;


                        //kill this ewtask
                        um.task = null;


                        //Downgrade Settlement Level (To keep things simple this should be all civilized settlements)

                        um.location.settlement.fallIntoRuin("Razed by " + um.getName(), um);
                    }
                }
                else
                {
                    //No settlement - this army doesnt know what to do
                    um.task = null; //End Task
                }
            }
            else
            {
                // Units other than UM cannot raze and drop the task at once.
                unit.task = null;
            }
        }
    }
}
