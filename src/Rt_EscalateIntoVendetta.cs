/*
 * Turns a recent killing into a feud between houses. valid and complete search the units at the
 * caster's location and the location's ruler for an unexploited mourning trait whose killer
 * belongs to a different house from the mourner. complete marks the victim's mourning traits as
 * exploited. It then makes every living member of the victim's house lower its preference for the
 * killer's house twice and reports how many people were affected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_EscalateIntoVendetta : Ritual
    {
        public UA caster;
        public Rt_EscalateIntoVendetta(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Escalate to Vendetta";
        }

        public override string getCastFlavour()
        {
            return "The father is guilty of the sins of the child, and the child the father. All bear the guilt of murder, and all must pay for the lives lost.";

        }

        public override string getDesc()
        {
            return "Causes a recent killing to escalate into a blood fued between houses, which could cause individuals from the agrieved House to attack or turn against members of the killer's house. Importantly: Note that the person with the 'mourning' trait must be present for the entire duration of this challenge's use, not just its start (rulers may be easier targets, as they do not move often). Marks the trait as 'exploited'";

        }

        public override string getRestriction()
        {
            return "Requires a location with a person (hero or ruler) with an unexploited mourning trait related to a killing by a person of another House";
        }

            public override double getProfile()
        {
            return 10;
        }

        public override double getMenace()
        {
            return 20;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        }


        /// <summary>
        /// Progress is the agent's Intrigue, floored at 1.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }
            return Math.Max(1, unit.getStatIntrigue());
        }


        /// <summary>
        /// With progress of at least 1 per turn, a complexity of 1 completes after one turn of
        /// progress.
        /// </summary>
        public override double getComplexity()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 15;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.vendetta;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA cast)
        {
            Person victim = null;
            Person killer = null;

            //find the people
            foreach (Unit u in caster.location.units)
            {
                if (u.person != null)
                {
                    foreach (Trait t in u.person.traits)
                    {
                        T_Mourning m = t as T_Mourning;
                        if (m != null)
                        {
                            // A killer index of -1 is skipped, as is a trait that was already
                            // exploited.
                            if (!m.exploited && m.killer != -1)
                            {
                                //we're gonna escalate this
                                if (map.persons[m.killer].house != u.person.house)
                                {
                                    victim = u.person;
                                    killer = map.persons[m.killer];
                                }
                            }
                        }
                    }
                }
            }

            // The ruler is checked after the units, so a qualifying ruler replaces any victim
            // found among the units.
            if (cast.location.person() != null)
            {
                foreach (Trait t in cast.location.person().traits)
                {
                    T_Mourning m = t as T_Mourning;
                    if (m != null)
                    {
                        if (!m.exploited && m.killer != -1)
                        {
                            //we're gonna escalate this
                            if (map.persons[m.killer].house != cast.location.person().house)
                            {
                                victim = cast.location.person();
                                killer = map.persons[m.killer];
                            }
                        }
                    }
                }
            }

            //mark the trait as exploited
            foreach (Trait t in victim.traits)
            {
                T_Mourning m = t as T_Mourning;
                if (m != null)
                {
                    m.exploited = true;
                }
            }


            msgString = "";
            int count = 0;
            // All persons on the map are scanned and dead ones are skipped. The victim counts too
            // when alive.
            foreach (Person p in map.persons)
            {
                if (p.isDead == false) {
                    if (p.house == victim.house)
                    {
                        // The preference drop is applied twice per person, passing the killer's
                        // house index offset by 30000. With 4 living house members, count ends at
                        // 4 and 8 drops are made.
                        for (int i = 0; i < 2; i++)
                        {
                            p.decreasePreference(killer.house.index + 30000);
                        }
                        count++;
                    }
                }
            }

            // Exactly one person gets the singular wording; any other count, including 0, uses the
            // plural form.
            if (count == 1)
            {
                msgString = "Only one person was drawn into this conflict, as House " + victim.house.name + " swears vengeance against House " + killer.house.name;
            }
            else
            {
                msgString = count + " people were drawn into this conflict, as House " + victim.house.name + " swears vengeance against House " + killer.house.name;
            }
        }
        
        public override bool valid()
        {
            // Mirrors the search in complete but returns at the first match, so valid and complete
            // must change together.
            foreach (Unit u in caster.location.units)
            {
                if (u.person!=null) {
                    foreach (Trait t in u.person.traits)
                    {
                        T_Mourning m = t as T_Mourning;
                        if (m != null)
                        {
                            if (!m.exploited && m.killer != -1)
                            {
                                //we're gonna escalate this
                                if (map.persons[m.killer].house != u.person.house)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // The ruler is checked separately because a ruler may not appear among the units at
            // the location.
            if (caster.location.person() != null)
            {
                foreach (Trait t in caster.location.person().traits)
                {
                    T_Mourning m = t as T_Mourning;
                    if (m != null)
                    {
                        if (!m.exploited && m.killer != -1)
                        {
                            //we're gonna escalate this
                            if (map.persons[m.killer].house != caster.location.person().house)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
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
