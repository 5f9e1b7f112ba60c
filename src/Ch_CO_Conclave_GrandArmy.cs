/*
 * Runs a conclave hosted by the chosen one that leaves every Alliance city with a military fervour
 * charge of at least 100. onBegin stamps the chosen one's attempt turn and places a Pr_Conclave at
 * the host. It also places a Pr_Conclave_Opportunity at the host and at human settlements drawn by
 * weight. validFor lets the agent keep performing it despite that fresh cooldown. Utility rises
 * with the military of dark and Ophanim-controlled groups relative to the Alliance's and falls
 * with fervour already at the host.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Assets.Code
{
    public class Ch_CO_Conclave_GrandArmy : Challenge
{

        /// <summary>
        /// Set by onBegin to the Pr_Conclave placed at the host; every opportunity it creates is
        /// constructed with this object.
        /// </summary>
        public Pr_Conclave conclave;

        public Ch_CO_Conclave_GrandArmy(Location loc) : base(loc)
    {

    }

    public override double getMenace()
    {
        return 0;
    }

    public override string getName()
    {
        return "Conclave for a Grand Army";
    }

    public override string getDesc()
    {
        return "Gather the rulers of the human nations to raise a powerful military for The Alliance";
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
    /// Progress is a flat 1 per turn, whatever the agent's stats.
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

            Society alliance = null;

            double ratio = 0;

            // Military of Dark Empires, Ophanim-controlled societies and non-society groups
            // reporting isDark is pooled; if several societies report isAlliance, the last one met
            // is kept.
            foreach(SocialGroup sg in map.socialGroups)
            {
                Society s = sg as Society;

                if(s != null)
                {
                    if (s.isDarkEmpire || s.isOphanimControlled)
                        ratio += s.currentMilitary;
                    else if (s.isAlliance)
                        alliance = s;
                }
                else if(sg.isDark())
                {
                    ratio += sg.currentMilitary;
                }
            }

            // Enemy military becomes a ratio over the Alliance's, set to 4 when the Alliance has
            // under a quarter of it, then lowered by 0.5. Example: enemies 300 against Alliance
            // 200 give 1.5, so 1.0 times the multiplier; Alliance 50 is under 75, so 4 becomes
            // 3.5; with no Alliance the result is -0.5 times the multiplier.
            if (alliance == null)
                ratio = 0;
            else if (alliance.currentMilitary < ratio / 4)
                ratio = 4;
            else
                ratio = ratio /= alliance.currentMilitary;

            ratio = ratio - 0.5;


            double mod = 0;

            mod = ratio * map.param.ch_conclaveGrandArmyUtilityMult;

            ret += mod;

            if (msgs != null)
                msgs.Add(new ReasonMsg("The might of our enemies", mod));


            mod = 0;

            // Each military fervour property at the host subtracts twice its charge, so a charge
            // of 100 costs 200 utility.
            foreach(Property p in location.properties)
            {
                Pr_MilitaryFervor mf = p as Pr_MilitaryFervor;

                if (mf != null)
                {
                    mod = mf.charge * -2;
                    ret += mod;


                    if (msgs != null)
                        msgs.Add(new ReasonMsg("Existing Fervour", mod));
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
            // Nothing is offered before map.burnInComplete is set, and only the chosen one
            // qualifies.
            if (!map.burnInComplete)
                return false;

            if (ua != map.awarenessManager.getChosenOne())
                return false;

            // An agent already performing this challenge stays valid; onBegin sets
            // lastAttemptedUlt to the current turn, so the cooldown test below would otherwise
            // fail mid-challenge.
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
                        // Both cooldowns are strict: with a cooldown of 10 on turn 50, a lastUlt
                        // of 39 passes and 40 fails. An agent without a T_ChosenOne trait never
                        // qualifies here.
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

            // Only agents can host; any other unit throws before any property is created.
            if (unit is UA)
                u = (UA)unit;
            else
                throw new Exception("Conclave called by non-agent-type-unit");

            map.addUnifiedMessage(unit, unit.location, "Conclave Started", unit.getName() + " has called a conclave to raise a Grand Army for the Alliance. If successful, all human settlements in the Alliance will gain +100% <b>military fervour</b>, which will boost their military power massively temporarily\n\nConclave opportunities are scattered around the map. You can undermine the conclave from these, and heroes can try to counteract you by supporting it. An opportunity can change hands as agents and heroes fight over it, and if the ruler at the opportunity's location dies (or is replaced) the conclave is ruined. You can additionally disrupt the conclave at its host location, or simply attack " + u.getName() + " directly, and bring the conclave to a brutal end.", UnifiedMessage.messageType.CONCLAVE_STARTED, true);

            foreach (Trait t in unit.person.traits)
            {
                T_ChosenOne co = t as T_ChosenOne;
                if (co != null)
                {
                    // Recording the attempt turn starts the attempt cooldown that validFor checks
                    // before another conclave can be started.
                    co.lastAttemptedUlt = map.turn;
                }
            }

            conclave = new Pr_Conclave(location, u, this);
            conclave.charge = 100;
            location.properties.Add(conclave);


            List<Location> potentials = new List<Location>();
            List<double> potWeights = new List<double>();

            List<Location> capitals = new List<Location>();

            // Candidates are other locations with a ruler and a human settlement, in a society
            // that is neither a Dark Empire nor Ophanim-controlled. Weight is 0.5, plus 3 for the
            // capital, plus 0.5 for a city, plus the ruler's cooperation preference and the
            // settlement's infiltration, floored at 0.1. Example: a capital city with cooperation
            // 1 and infiltration 0.2 weighs 5.2.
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

            // The host always gets its own opportunity, tied to its current ruler, before any
            // others are drawn.
            Pr_Conclave_Opportunity first = new Pr_Conclave_Opportunity(location, conclave, location.person());
            first.charge = 100;
            location.properties.Add(first);


            // Roulette draw: a uniform point within the total weight is walked down the list until
            // it reaches zero or below; if rounding leaves it positive, pos stays at the first
            // entry. Removing the pick from both parallel lists keeps their indices aligned and
            // gives no location a second opportunity.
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
            int fervCount = 0;


            // Existing fervour in Alliance cities is raised to at least 100 and never lowered, and
            // a city without any fervour gets a new property at 100. fervCount counts properties,
            // so a city holding two fervour properties adds two.
            foreach(Location l in map.locations)
            {
                if (l.settlement is Set_City && l.soc is Society && ((Society)l.soc).isAlliance)
                {
                    bool found = false;
                    foreach(Property p in l.properties)
                    {
                        Pr_MilitaryFervor mf = p as Pr_MilitaryFervor;

                        if(mf != null)
                        {
                            mf.charge = Math.Max(mf.charge, 100);
                            found = true;
                            fervCount++;
                        }
                    }

                    if(!found)
                    {
                        Pr_MilitaryFervor fervour = new Pr_MilitaryFervor(l);
                        fervour.charge = 100;
                        l.properties.Add(fervour);
                        fervCount++;
                    }
                }
            }

            string end = "\n\n" + fervCount.ToString() + " cities are now at 100% <b>Military Fervour</b>";

            map.addUnifiedMessage(u, u.location, "Conclave of the Grand Army", u.getName() + " has brought humanity together to stand against their enemies on the field of battle, allowing the recruitment of incredible quantities of zealous and highly motivated soldiers" + end, UnifiedMessage.messageType.CONCLAVE_SUCCEEDS, true);
         

        }

    public override bool valid()
    {

       

            // The host needs a ruler and shadow of at most 0.5, must not be dark or
            // Ophanim-controlled, and if it has a Society owner that owner must be in the
            // Alliance; world panic must reach panic_forConclave and a chosen one must exist.
            Person p = location.person();
            if (p == null)
                return false;

            if (location.getShadow() > 0.5)
                return false;

            Society s = location.soc as Society;
            if (s != null && (s.isDarkEmpire || s.isOphanimControlled))
                return false;

            Society as2 = location.soc as Society;
            if (as2 != null && !as2.isAlliance)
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
