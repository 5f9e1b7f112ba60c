/*
 * Runs a conclave of peace hosted by the chosen one, started and gated like the other conclaves:
 * onBegin records the attempt turn and places a Pr_Conclave with weighted opportunities. validFor
 * and valid decide who may perform the conclave and where. On completion it first removes one
 * grudge from each of up to 14 eligible people. It then sets a cooperation preference of 1 on
 * further rulers and heroes, with unused grudge draws carried over. Finally it removes this
 * conclave's opportunities and posts a summary with both counts.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Assets.Code
{
    public class Ch_CO_Conclave_Peace : Challenge
{

        /// <summary>
        /// Assigned in onBegin; complete matches each opportunity's conclave against it to find the
        /// ones to remove.
        /// </summary>
        public Pr_Conclave conclave;

        public Ch_CO_Conclave_Peace(Location loc) : base(loc)
    {

    }

    public override double getMenace()
    {
        return 0;
    }

    public override string getName()
    {
        return "Conclave of Peace";
    }

    public override string getDesc()
    {
        return "Gather the rulers of the free human nations to discuss the need to set aside old grudges and co-operate against humanity's common enemies";
    }

    public override challengeStat getChallengeType()
    {
        return challengeStat.OTHER;
    }

    public override double getProfile()
    {
        return 150.0;
    }

    public override int getCompletionProfile()
    {
        return 3;
    }

    public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
    {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));

            return 1;
    }

    public override double getComplexity()
    {
        return 32;
    }

    public override double getUtility(UA ua, List<ReasonMsg> msgs)
    {
        double ret = base.getUtility(ua, msgs);

            // Only a host with a person, in a Society that is not a Dark Empire, not
            // Ophanim-controlled and not in the Alliance, gets the flat
            // ch_conclaveOfPeace_baseMotivation bonus.
            if(location.person() != null)
            {
                Society s = location.soc as Society;
                if (s != null && !s.isDarkEmpire && !s.isOphanimControlled && !s.isAlliance)
                {
                    double m = map.param.ch_conclaveOfPeace_baseMotivation;

                    ret += m;

                    if (msgs != null)
                        msgs.Add(new ReasonMsg("We must stand together", m));
                }
            }

        return ret;
    }

    public override UnityEngine.Sprite getSprite()
    {
            return map.world.iconStore.conclave;
        }

    public override int isGoodTernary()
    {
        return 1;
    }

    public override bool validFor(UA ua)
    {
            if (!map.burnInComplete)
                return false;

            if (ua != map.awarenessManager.getChosenOne())
                return false;

            // Ongoing performance of this challenge bypasses the cooldowns below, since onBegin
            // has just reset lastAttemptedUlt.
            Task_PerformChallenge tpc = ua.task as Task_PerformChallenge;
            if (tpc != null && tpc.challenge == this)
                return true;
            else
            {
                foreach (Trait t in ua.person.traits)
                {
                    T_ChosenOne co = t as T_ChosenOne;
                    if (co != null)
                    {
                        // Strict cooldowns: with a cooldown of 10 on turn 50, a last use on turn
                        // 39 passes and one on turn 40 fails.
                        if (co.lastUlt < map.turn - map.param.ch_chosenOneCooldown && co.lastAttemptedUlt < map.turn - map.param.ch_chosenOneAttemptCooldown)
                            return true;
                    }
                }

                return false;
            }
    }

    public override int getSimplificationLevel()
    {
            return 0;
        }

        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);

            UA u;

            // Only agents can host; other unit types throw before the conclave or any opportunity
            // exists.
            if (unit is UA)
                u = (UA)unit;
            else
                throw new Exception("Conclaved called by non-agent-type-unit");

            map.addUnifiedMessage(unit, unit.location, "Conclave Started", unit.getName() + " has called a conclave of peace, a meeting of key nobles to bring about political unity in the face of humanity's many foes. If it succeeds, humanity will forget grudges and become more co-operative.\n\nConclave opportunities are scattered around the map. You can undermine the conclave from these, and heroes can try to counteract you by supporting it. An opportunity can change hands as agents and heroes fight over it, and if the ruler at the opportunity's location dies (or is replaced) the conclave is ruined. You can additionally disrupt the conclave at its host location, or simply attack " + u.getName() + " directly, and bring the conclave to a brutal end.", UnifiedMessage.messageType.CONCLAVE_STARTED, true);

            foreach (Trait t in unit.person.traits)
            {
                T_ChosenOne co = t as T_ChosenOne;
                if (co != null)
                {
                    // Stamping the attempt turn blocks another conclave attempt until
                    // ch_chosenOneAttemptCooldown turns have passed.
                    co.lastAttemptedUlt = map.turn;
                }
            }

            conclave = new Pr_Conclave(location, u, this);
            conclave.charge = 100;
            location.properties.Add(conclave);


            List<Location> potentials = new List<Location>();
            List<double> potWeights = new List<double>();

            List<Location> capitals = new List<Location>();

            // Same weighting as the other conclaves: 0.5 base, +3 for a capital, +0.5 for a city,
            // plus the ruler's cooperation level and the settlement's infiltration, floored at
            // 0.1; dark, Ophanim-controlled, ruler-less and host locations are excluded.
            foreach (Location l in map.locations)
            {
                if (l == location)
                    continue;

                Society soc = l.soc as Society;
                if (soc != null && l.settlement is SettlementHuman)
                {
                    if (l.person() == null)
                        continue;

                    if(soc.isDarkEmpire || soc.isOphanimControlled)
                    {
                        continue;
                    }

                    double weight = 0.5;

                    if (l == soc.getCapital())
                    {
                        weight += 3;
                        capitals.Add(l);
                    }


                    if (l.settlement is Set_City)
                        weight += 0.5;


                    weight += l.person().getPreferenceLevel(Tags.COOPERATION);
                    weight += l.settlement.infiltration;

                    if (weight < 0.1)
                        weight = 0.1;

                    potentials.Add(l);
                    potWeights.Add(weight);
                }
            }

            // The host location's opportunity is created first and is not part of the weighted
            // draw.
            Pr_Conclave_Opportunity first = new Pr_Conclave_Opportunity(location, conclave, location.person());
            first.charge = 100;
            location.properties.Add(first);


            // A weighted draw without replacement: each pick is removed from both parallel lists,
            // so no location receives two opportunities.
            for (int val = 0; val < Math.Min(map.param.ch_conclave_nOpportunities, potentials.Count); val++)
            {
                int pos = 0;
                double random = 0;
                foreach (double d in potWeights)
                    random += d;

                random *= Eleven.random.NextDouble();

                for (int i = 0; i < potWeights.Count; i++)
                {
                    random -= potWeights[i];

                    if (random <= 0)
                    {
                        pos = i;
                        break;
                    }
                }

                Pr_Conclave_Opportunity Pr = new Pr_Conclave_Opportunity(potentials[pos], conclave, potentials[pos].person());
                Pr.charge = 100;
                potentials[pos].properties.Add(Pr);


                potentials.RemoveAt(pos);
                potWeights.RemoveAt(pos);
            }
        }

    public override void complete(UA u)
    {

            // count caps the grudge stage at 14 people; each person who loses a grudge uses one
            // unit, and whatever is left carries into the preference stage.
            int targetCount = 0;
            int count = 14;

            foreach(Person p in map.persons)
            {
                if (count <= 0)
                    break;

                if (p.isDead)
                    continue;

                // Only living people who either have a UAG unit or rule a location (rulerOf not
                // -1) are considered.
                if (!(p.unit is UAG) && p.rulerOf == -1)
                    continue;

                int hate = 0;
                int hateCount = 0;

                // Keys from 10000 to 19999 name the person at index key minus 10000. Targets that
                // are dead or have a UAE or commandable unit are skipped, and a target with no
                // unit passes the unit test.
                foreach(int i in p.hates)
                {
                    if (i >= 10000 && i < 20000)
                    {
                        if(map.persons[i - 10000].unit != null)
                        {
                            if (map.persons[i - 10000].unit is UAE || map.persons[i - 10000].unit.isCommandable())
                                continue;
                        }


                        if (map.persons[i - 10000].isDead)
                            continue;

                        hateCount++;

                        // Replacing the pick with probability 1/hateCount keeps all candidates
                        // equally likely: with three, the first survives with 1/2 times 2/3, which
                        // is one third.
                        if (Eleven.random.Next(hateCount) == 0)
                            hate = i;
                    }
                    // The 30000 to 39999 range holds grudges against houses, which have no unit
                    // and never die, so they join the draw as they are.
                    if (i >= 30000 && i < 40000)
                    {
                        hateCount++;

                        if (Eleven.random.Next(hateCount) == 0)
                            hate = i;
                    }
                }
                // Extreme grudges in the same two key ranges join the same draw, without the unit
                // and death checks used above.
                foreach (int i in p.extremeHates)
                {
                    if (i >= 10000 && i < 20000)
                    {

                        hateCount++;

                        if (Eleven.random.Next(hateCount) == 0)
                            hate = i;
                    }
                    if (i >= 30000 && i < 40000)
                    {
                        hateCount++;

                        if (Eleven.random.Next(hateCount) == 0)
                            hate = i;
                    }
                }

                // The drawn key is removed from both lists, since it may sit in either; people
                // with no eligible grudge leave count unchanged.
                if(hateCount != 0)
                {
                    targetCount++;
                    count--;

                    p.hates.Remove(hate);
                    p.extremeHates.Remove(hate);
                }

            }

            //Pref addition
            List<Person> targetPeople = new List<Person>();

            // Preference targets are living people with a UAG unit, or rulers of a city location,
            // whose cooperation level is below 1.
            foreach (Person p in map.persons)
            {
                if (p.isDead)
                    continue;

                if (!(p.unit is UAG) && p.rulerOf == -1)
                    continue;
                if(!(p.unit is UAG) && p.rulerOf != -1 && !(map.locations[p.rulerOf].settlement is Set_City))
                    continue;

                if (p.getPreferenceLevel(Tags.COOPERATION) < 1)
                    targetPeople.Add(p);


            }

            // Unused grudge budget is added to 14: if 5 people lost a grudge, count fell from 14
            // to 9 and becomes 23 draws here.
            count += 14;

            int prefCount = 0;

            // Draws are without replacement, so no one is counted twice and the loop stops early
            // when candidates run out.
            for (int i = 0; i < count; i++)
            {
                if (targetPeople.Count == 0)
                    break;

                int pick = Eleven.random.Next(targetPeople.Count);

                targetPeople[pick].setPreference(Tags.COOPERATION, 1);


                targetPeople.RemoveAt(pick);

                prefCount++;
            }

            // At most one opportunity of this conclave is removed per location; breaking right
            // after Remove keeps the inner loop from continuing over a collection it has just
            // changed.
            foreach (Location l in map.locations)
            {
                foreach (Property p in l.properties)
                {
                    Pr_Conclave_Opportunity op = p as Pr_Conclave_Opportunity;

                    if (op != null && op.conclave == conclave)
                    {
                        l.properties.Remove(p);
                        break;
                    }
                      
                }
            }

            string addition = "\n\n" + targetCount.ToString() + " people were convinced to forget their grudges, and " + prefCount.ToString() + " heroes or rulers were convinced to gain a preference towards <b>co-operation</b>";


            map.addUnifiedMessage(u, u.location, "Conclave of Peace", u.getName() + " has brought humanity together to discuss the threats facing it, and has succeeded in gaining widespread support for a unified humanity, standing together as a stalwart shield-wall against their common foes, the servants of the Elder God" + addition, UnifiedMessage.messageType.CONCLAVE_SUCCEEDS, false);
        }

    public override bool valid()
    {

       

            // Same host rules as the Grand Army conclave except that the host need not be in the
            // Alliance: a ruler, shadow of at most 0.5, not dark or Ophanim-controlled, panic of
            // at least panic_forConclave and an existing chosen one.
            Person p = location.person();
            if (p == null)
                return false;

            if (location.getShadow() > 0.5)
                return false;

            Society s = location.soc as Society;
            if (s != null && (s.isDarkEmpire || s.isOphanimControlled))
                return false;


            if (map.worldPanic < map.param.panic_forConclave)
                return false;

            if (map.awarenessManager.getChosenOne() == null)
                return false;

       

        return true;
    }

        public override int[] buildPositiveTags()
        {
            int[] ret = { Tags.COOPERATION };
            return ret;
        }
        public override int[] buildNegativeTags()
        {
            int[] ret = { Tags.DISCORD, Tags.CRUEL, Tags.COMBAT, Tags.DANGER };
            return ret;
        }
    }
}
