/*
 * Runs a conclave of the remedy hosted by the chosen one, sharing the start, cooldown and
 * opportunity placement of the other conclaves. Its utility scales with the average plague level
 * across human settlements owned by societies. That utility is added only at a host with a ruler
 * in a Society that is not dark, not Ophanim-controlled and not in the Alliance. On completion,
 * each human settlement owned by a Society gets +100 plague immunity through a single-shot
 * property labelled "Conclave", and the number of locations affected is reported.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Assets.Code
{
    public class Ch_CO_Conclave_Remedy : Challenge
{

        /// <summary>
        /// Set by onBegin to the conclave property placed at the host; the opportunities created
        /// alongside it refer to it.
        /// </summary>
        public Pr_Conclave conclave;

        public Ch_CO_Conclave_Remedy(Location loc) : base(loc)
    {

    }

    public override double getMenace()
    {
        return 0;
    }

    public override string getName()
    {
        return "Conclave of the Remedy";
    }

    public override string getDesc()
    {
        return "Gather the rulers of the human nations to discuss distribution of a cure for <b>plague</b>";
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

    /// <summary>
    /// Progress is a flat 1 per turn, independent of the agent's stats.
    /// </summary>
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

            if(location.person() != null)
            {
                Society s = location.soc as Society;
                if (s != null && !s.isDarkEmpire && !s.isOphanimControlled && !s.isAlliance)
                {
                    // Plague is averaged over every human settlement owned by a Society across the
                    // map, not just the host's nation.
                    double plagueSum = 0;
                    int count = 0;

                    foreach(Location l in map.locations)
                    {
                        SettlementHuman sh = l.settlement as SettlementHuman;
                        if (sh != null && l.soc is Society)
                        {
                            plagueSum += l.getStandardPropertyLevel(Property.standardProperties.PLAGUE);
                            count++;
                        }
                    }


                    // The count guard avoids dividing by zero when no such settlement exists. An
                    // average of 50 yields half of ch_conclaveOfRemedy_multAtFullPlague, and an
                    // average of 100 yields all of it.
                    if (count > 0)
                        plagueSum /= count;

                    double m = plagueSum * map.param.ch_conclaveOfRemedy_multAtFullPlague / 100;


                    ret += m;

                    if (msgs != null)
                        msgs.Add(new ReasonMsg("Plague Across the Lands", m));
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

            // The agent already performing this challenge stays valid even though onBegin has just
            // refreshed lastAttemptedUlt.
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
                        // Both the last-use and last-attempt turns must be strictly older than
                        // their cooldowns; a trait missing T_ChosenOne leaves the agent
                        // unqualified.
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

            // A non-agent unit throws here, before the cooldown stamp or any property is created.
            if (unit is UA)
                u = (UA)unit;
            else
                throw new Exception("Conclave called by non-agent-type-unit");

            map.addUnifiedMessage(unit, unit.location, "Conclave Started", unit.getName() + " has called a conclave of the remedy, a meeting of key nobles to discuss how to distribute a cure for <b>plague</b> to all the needy in all the lands, in order to halt its advanced. If successful, all human settlements will gain +100% <b>plague immunity</b>\n\nConclave opportunities are scattered around the map. You can undermine the conclave from these, and heroes can try to counteract you by supporting it. An opportunity can change hands as agents and heroes fight over it, and if the ruler at the opportunity's location dies (or is replaced) the conclave is ruined. You can additionally disrupt the conclave at its host location, or simply attack " + u.getName() + " directly, and bring the conclave to a brutal end.", UnifiedMessage.messageType.CONCLAVE_STARTED, true);

            foreach (Trait t in unit.person.traits)
            {
                T_ChosenOne co = t as T_ChosenOne;
                if (co != null)
                {
                    // The attempt stamp keeps the chosen one from starting another conclave until
                    // the attempt cooldown has passed.
                    co.lastAttemptedUlt = map.turn;
                }
            }

            conclave = new Pr_Conclave(location, u, this);
            conclave.charge = 100;
            location.properties.Add(conclave);


            List<Location> potentials = new List<Location>();
            List<double> potWeights = new List<double>();

            List<Location> capitals = new List<Location>();

            // Candidates and weights follow the same rules as the other conclaves; the floor of
            // 0.1 keeps a strongly negative cooperation level from removing a location from the
            // draw.
            foreach (Location l in map.locations)
            {
                if (l == location)
                    continue;

                Society soc = l.soc as Society;
                if (soc != null && l.settlement is SettlementHuman)
                {
                    if (l.person() == null)
                        continue;

                    if(soc.isDarkEmpire || soc.isOphanimControlled){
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

            // The host always receives the first opportunity, tied to its current ruler.
            Pr_Conclave_Opportunity first = new Pr_Conclave_Opportunity(location, conclave, location.person());
            first.charge = 100;
            location.properties.Add(first);


            // Each pick lands where a uniform point within the total weight falls, and is then
            // removed from both lists to keep them aligned.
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
            int settledCount = 0;


            // No dark or Alliance filter applies here; every location with a human settlement and
            // a Society owner is counted once.
            foreach (Location l in map.locations)
            {
                if(l.settlement is SettlementHuman && l.soc is Society)
                {
                    Property.addToPropertySingleShot("Conclave", Property.standardProperties.PLAGUE_IMMUNITY, 100, l);
                    settledCount++;
                }
               
            }

            string addition = "\n\n" + settledCount.ToString() + " locations gained +100% <b>plague immunity</b>";

            map.addUnifiedMessage(u, u.location, "Conclave of the Remedy", u.getName() + " has brought humanity together to distribute medical aid to all the needy in all the lands, and has successfully reduced the risk of <b>plague</b> overwhelming humanity" + addition, UnifiedMessage.messageType.CONCLAVE_SUCCEEDS, true);
           
        }

    public override bool valid()
    {

            // The host needs a ruler, shadow of at most 0.5, a society that is neither dark nor
            // Ophanim-controlled, world panic of at least panic_forConclave and an existing chosen
            // one.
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
