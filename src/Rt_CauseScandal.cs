/*
 * Uses a personal item carried by the agent to make someone at this location dislike the item's
 * owner. Unlike the court version, the target may be the local ruler or any hero whose home
 * location is here. complete does not apply the grudge itself: it gathers the eligible people for
 * the first usable item and opens a blocking selection list, handing the chosen outcome to
 * Sel2_CauseScandal. valid requires a human settlement with infiltration above 0 and at least one
 * ruler or homed hero. validFor additionally requires that one of them is not the item's owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_CauseScandal : Ritual
    {
        public UA caster;
        public Rt_CauseScandal(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Cause Scandal";
        }

        public override string getDesc()
        {
            // Rebuilt on every call by scanning all units on the map, so the description reflects
            // heroes currently homed at the caster's location.
            List<string> names = new List<string>();
            foreach (Unit u in map.units)
            {
                UAG g = u as UAG;
                if (g != null)
                {
                    if (u.homeLocation == caster.location.index)
                    {
                        names.Add(g.getName());
                    }
                }
            }
            string desc = "";
            // The wording depends on the count: none, exactly one by name, or a space-separated
            // list for two or more.
            if (names.Count == 0)
            {
                desc = "No heroes have their home here";
            }else if (names.Count == 1)
            {
                desc = "One hero lives here: " + names[0];
            }
            else
            {
                desc += "Heros here: ";
                foreach (string n in names)
                {
                    // Each name is followed by a space, so the list ends with a trailing space.
                    desc += n + " ";
                }
            }

            return "If you have a personal item belonging to a character, cause the ruler or a hero with their home location in this place to gain disliking to them. This challenge increases in complexity with location security. "+desc;

        }

        public override string getRestriction()
        {
            return "Requires a Human Settlement with Infiltration above 0% which is the home location to at least one ruler or hero, and a personal item belonging to a different person";
        }

        public override string getCastFlavour()
        {
            return "A small clue, to a person already prone to following up their suspicions, can lead the imagination to wild and terrible places, and all manner of offence, crime and betrayal can be imagined from as simple an item as a handkerchief.";

        }

            public override double getProfile()
        {
            return 25;
        }

        public override double getMenace()
        {
            return 25;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        } 


        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }
            return Math.Max(1, unit.getStatIntrigue());
        }

        
        /// <summary>
        /// Same security scaling as the court scandal: security 2 gives 15 + 14 = 29, and 15
        /// without a settlement.
        /// </summary>
        public override double getComplexity()
        {
            if (location.settlement != null)
            {
                return 15 + 7 * location.settlement.getSecurity(null);
            }
            else
            {
                return 15;
            }
        }

        public override int getCompletionMenace()
        {
            return 3;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        /// <summary>
        /// For each personal item, the ruler is tested by comparing Person objects, while heroes
        /// are tested by comparing person indices. Example: if the only hero homed here owns the
        /// item and there is no ruler, the item does not qualify; with no other personal items the
        /// result is false.
        /// </summary>
        public override bool validFor(UA ua)
        {
            foreach (Item i in ua.person.items)
            {
                I_PersonalItem p = i as I_PersonalItem;
                if (p != null)
                {
                    if (ua.location.person() != null && ua.location.person() != p.person())
                    {
                        return true;
                    }
                    foreach (Unit u in map.units)
                    {
                        UAG g = u as UAG;
                        if (g != null)
                        {
                            if (u.homeLocation == ua.location.index && g.person.index != p.personID)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.i_personalItem;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        /// <summary>
        /// Handles the first personal item that has at least one eligible target, then stops. If no
        /// item has any target, the method does nothing.
        /// </summary>
        public override void complete(UA u)
        {
            for (int l = 0; l < u.person.items.Length; l++)
            {
                I_PersonalItem p = u.person.items[l] as I_PersonalItem;
                if (p != null)
                {

                    // A fresh candidate list is built for each personal item, so targets are never
                    // mixed across items.
                    List<Person> valids = new List<Person>();

                    // The ruler candidate is read from the caster's location, and the ruler is
                    // excluded when it owns the item.
                    if (caster.location.person() != null && caster.location.person().index != p.personID)
                    {
                        valids.Add(caster.location.person());
                    }
                    foreach (Unit u2 in map.units)
                    {
                        UAG g2 = u2 as UAG;
                        if (g2 != null)
                        {
                            // Heroes are matched by home location against the completing agent's
                            // location and excluded when they own the item.
                            if (u2.homeLocation == u.location.index && g2.person.index != p.personID)
                            {
                                valids.Add(g2.person);
                            }
                        }
                    }
                    if (valids.Count > 0)
                    { 
                        // Names are added in the same order as valids, so each position in the
                        // displayed list lines up with the same person in valids.
                        List<string> names = new List<string>();
                        foreach (Person person in valids)
                        {
                            names.Add(person.getName());
                        }

                        // The selection object receives the map, the caster, the item's owner and
                        // the candidate list. The item is not removed in this method.
                        Sel2_CauseScandal promise = new Sel2_CauseScandal(map,caster, p.person(), valids);

                        // The list is shown as a UI blocker titled Cause Scandal, asking which
                        // person should gain the dislike towards the item's owner.
                        map.world.ui.addBlocker(map.world.prefabStore.getScrollSetText(names,false, promise, "Cause Scandal", "Select a person whom you wish to gain disliking towards " + p.person().getName()).gameObject);
                        // Returning after opening one list prevents a second selection window from
                        // opening for a later item.
                        return;
                    }
                }
            }
        }


        public override bool valid()
        {
            // The hero scan runs only when there is no ruler, and it breaks at the first hero
            // homed here, because one person is enough.
            bool validPerson = false;
            if (caster.location.person() != null)
            {
                validPerson = true;
            }
            else {
                foreach (Unit u in map.units)
                {
                    UAG ghero = u as UAG;
                    if (ghero != null)
                    {
                        if (u.homeLocation == caster.location.index)
                        {
                            validPerson = true;
                            break;
                        }
                    }
                }
            }

            SettlementHuman human = caster.location.settlement as SettlementHuman;
            // The settlement must be human with infiltration above 0, as well as having a ruler or
            // a homed hero.
            return human != null && human.infiltration > 0 && validPerson;
        }



        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
