/*
 * Five orc challenges, each built on Challenge, covering an upstart duel, expansion into a
 * neighbouring tile, raising camp industry, raiding a human neighbour for gold, and a retreat that
 * turns border industry into defences. Each class sets its labels, costs and tags through
 * overrides. valid() and validFor() decide whether the challenge is offered from the current state
 * of the location and of the UA. getProgressPerTurnInner() turns stats into progress and, when a
 * list is passed, records one ReasonMsg per term. complete() applies the effect by changing the
 * shared SG_Orc horde fields (upstart, expandTarget, menace, totalIndustry) and the properties of
 * the location and its neighbours.
 */
namespace Assets.Code
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>Public class Ch_Orcs_ChallengeTheHorde - Starts a fight for leadership of the horde against a newly placed orc upstart, with the agent as the defender.</summary>
    public class Ch_Orcs_ChallengeTheHorde : Challenge
    {
        /// <summary>
        /// Settlement this challenge was created for; the base constructor gets its location.
        /// </summary>
        public Settlement sub;

        public Ch_Orcs_ChallengeTheHorde(Settlement set) : base(set.location)
        {
            this.sub = set;
        }

        public override string getName()
        {
            return "Challenge the Horde";
        }

        public override string getDesc()
        {
            return "Throws down a challenge for leadership of this horde. Immediately starts a fight with an orc upstart, with this agent as the defender.";
        }

        public override string getCastFlavour()
        {
            return "Unruly and disorganised, the orcish raiders are motivated by bloodlust, greedy, remembered grudges and the need for personal glory. As a military force their poor discipline is offset by their extreme personal strength and reckless bravery.";
        }

        public override string getRestriction()
        {
            return "You cannot have minions, the orc horde cannot have an existing alive orc upstart";
        }

        public override double getProfile()
        {
            return 40d;
        }

        public override double getMenace()
        {
            return 40d;
        }

        public override Sprite getSprite()
        {
            return map.world.textureStore.evil_orcUpstart;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.MIGHT;
        }

        /// <summary>
        /// Any non-null minion entry disqualifies the UA, while null slots are skipped, so a list
        /// holding only nulls still passes on to the isCommandable() check.
        /// </summary>
        public override bool validFor(UA ua)
        {
            foreach (Minion m in ua.minions)
            {
                if (m != null)
                {
                    return false;
                }
            }
            return ua.isCommandable();
        }

        public override bool valid()
        {
            // Offered only while the location belongs to an orc horde that has no upstart, which
            // stops a second upstart being placed while one exists.
            return this.location.soc is SG_Orc && (this.location.soc as SG_Orc).upstart == null;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        /// <summary>
        /// Progress is Might plus Command; for example Might 3 and Command 2 give 5 per turn. msgs
        /// may be null, in which case no reasons are recorded.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int ret = 0;
            ret += unit.getStatMight();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", unit.getStatMight()));
            }
            ret += unit.getStatCommand();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }
            // A single increment rather than a clamp: a sum of 0 becomes 1, so a UA with no
            // relevant stats still advances.
            if (ret < 1)
            {
                ret++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1d));
                }
            }
            return ret;
        }

        public override double getComplexity()
        {
            return 5d;
        }

        public override void complete(UA u)
        {
            // Rechecked because the location's society may have changed between the validity test
            // and completion; if it is no longer an orc horde, nothing happens.
            if (this.location.soc is SG_Orc)
            {
                // The horde creates the upstart at this location. Both sides of the engagement are
                // then linked so each one points at the other.
                UAEN_OrcUpstart up = (this.location.soc as SG_Orc).placeUpstart(this.location);
                up.engaging = u;
                u.engagedBy = up;
                // Both turnLastEngaged fields are set to the current turn so the fight is recorded
                // as starting now for either unit.
                u.turnLastEngaged = map.turn;
                up.turnLastEngaged = map.turn;
            }
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            // Adds nothing to the base utility.
            double ret = base.getUtility(ua, msgs);

            return ret;
        }

        public override int[] buildPositiveTags()
        {
            return new int[4] { Tags.GOLD, Tags.COMBAT, Tags.DANGER, Tags.CRUEL };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }

    /// <summary>Public class Ch_Orcs_Expand - Causes the orcs to ungergo territorial expansion into a neighbouring tile.</summary>
    public class Ch_Orcs_Expand : Challenge
    {
        /// <summary>
        /// Horde that gains the new camp; its canSettle() decides which neighbours qualify.
        /// </summary>
        public SG_Orc orcs;

        public Ch_Orcs_Expand(Settlement set, SG_Orc orcs) : base(set.location)
        {
            this.orcs = orcs;
        }

        public override string getName()
        {
            return "Cause Orcish Expansion";
        }

        public override string getDesc()
        {
            return "Causes this camp to spawn a new already-infiltrated orc camp in a neighbouring usable location. The new camp will have low industry, but increase over time. Moving closer to human socities can cause wars.";
        }

        public override string getRestriction()
        {
            return "Requires an infiltrated orc camp with an empty neighbouring location with habilitability > 5%";
        }

        public override double getProfile()
        {
            return 30d;
        }

        public override double getMenace()
        {
            return 0d;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.orcishIndustry;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        /// <summary>
        /// Needs a settlement here that is fully infiltrated (infiltration of at least 1) and at
        /// least one neighbour the horde can settle. complete() repeats the neighbour search, so
        /// the two tests must stay the same.
        /// </summary>
        public override bool valid()
        {
            if (this.location.settlement == null)
            {
                return false;
            }
            if (this.location.settlement.infiltration < 1d)
            {
                return false;
            }
            foreach (Location l in this.location.getNeighbours())
            {
                if (this.orcs.canSettle(l))
                {
                    return true;
                }
            }
            return false;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        public override int getCompletionMenace()
        {
            return 8;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        /// <summary>
        /// Command alone drives progress; Command 0 becomes 1 through the single increment below.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int ret = 0;
            ret += unit.getStatCommand();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }

            if (ret < 1)
            {
                ret++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1d));
                }
            }
            return ret;
        }

        public override double getComplexity()
        {
            return 15d;
        }

        public override void complete(UA u)
        {
            int candidateCount = 0;
            Location selection = null;
            // Reservoir selection: the k-th candidate replaces the current pick when Next(k)
            // returns 0. If Next(k) is uniform below k, each candidate ends with equal chance. For
            // example, with three candidates the first is kept with chance 1 × 1/2 × 2/3 = 1/3.
            foreach (Location l in this.location.getNeighbours())
            {
                if (this.orcs.canSettle(l))
                {
                    candidateCount++;
                    if (Eleven.random.Next(candidateCount) == 0)
                    {
                        selection = l;
                    }
                }
            }
            // If no neighbour qualifies any more, the turn is spent with no change.
            if (selection != null)
            {
                // Ownership moves to the horde before the settlement is replaced. Any old
                // settlement is kept aside so its subsettlements can be carried over.
                selection.soc = this.orcs;
                Settlement oldSet = selection.settlement;
                selection.settlement = new Set_OrcCamp(selection);
                if (oldSet != null)
                {
                    // Subsettlements of the replaced settlement are moved onto the new camp, so
                    // features of that location survive the takeover.
                    foreach (Subsettlement sub in oldSet.subs)
                    {
                        selection.settlement.subs.Add(sub);
                    }
                }
                // The new camp starts already infiltrated. Resetting expandTarget to -1 clears
                // whatever expansion target the horde had chosen.
                selection.settlement.isInfiltrated = true;
                this.orcs.expandTarget = -1;
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[1] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }

    /// <summary>Public class Ch_Orcs_OrganiseTheHorde - Raises orcish industry in this camp and in neighbouring camps of the same horde.</summary>
    public class Ch_Orcs_OrganiseTheHorde : Challenge
    {
        /// <summary>
        /// Horde whose neighbouring camps also gain industry; matched by reference against each
        /// neighbour's soc.
        /// </summary>
        public SG_Orc orcs;

        public Ch_Orcs_OrganiseTheHorde(Settlement set, SG_Orc orcs) : base(set.location)
        {
            this.orcs = orcs;
        }

        public override string getName()
        {
            return "Organise the Horde";
        }

        public override string getDesc()
        {
            return "Increases the orcish industry in this (+50) and neighbouring locations (+25, both with maximum 100). Higher industry will allow orcs to support a larger army, but will as a result make human societies consider the horde to be a higher threat.";
        }

        public override string getRestriction()
        {
            return "Requires an infiltrated orc camp with industry < 100%";
        }

        public override double getProfile()
        {
            return 30d;
        }

        /// <summary>
        /// Menace shrinks as industry rises: industry 30 gives 70, and industry of 100 or more
        /// gives 0.
        /// </summary>
        public override double getMenace()
        {
            return Math.Max(0d, 100d - this.location.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY));
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.orcishIndustry;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // Needs an orc camp at exactly full infiltration with industry below 100.
            return this.location.settlement is Set_OrcCamp && this.location.settlement.infiltration == 1d && this.location.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY) < 100d;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        public override int getCompletionMenace()
        {
            return 8;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int ret = 0;
            ret += unit.getStatCommand();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }
            if (ret < 1)
            {
                ret++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1d));
                }
            }
            return ret;
        }

        public override double getComplexity()
        {
            return 15d;
        }

        public override void complete(UA u)
        {
            // The added industry is labelled with the UA's name. If the level then passes 100,
            // every ORCISH_INDUSTRY property here has its charge set to 100; for example 80 + 50 =
            // 130 is cut back to 100.
            Property.addToPropertySingleShot(u.getName() + " organisation", Property.standardProperties.ORCISH_INDUSTRY, 50d, this.location);
            if (this.location.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY) > 100d)
            {
                foreach (Property p in this.location.properties)
                {
                    if (p.getPropType() == Property.standardProperties.ORCISH_INDUSTRY)
                    {
                        p.charge = 100d;
                    }
                }
            }
            // Only neighbours owned by the same horde and holding an orc camp get +25, capped the
            // same way; 90 + 25 = 115 becomes 100.
            foreach (Location l in this.location.getNeighbours())
            {
                if ((l.soc == this.orcs) && (l.settlement is Set_OrcCamp))
                {
                    Property.addToPropertySingleShot(u.getName() + " organisation", Property.standardProperties.ORCISH_INDUSTRY, 25d, l);
                    if (l.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY) > 100d)
                    {
                        foreach (Property p in l.properties)
                        {
                            if (p.getPropType() == Property.standardProperties.ORCISH_INDUSTRY)
                            {
                                p.charge = 100d;
                            }
                        }
                    }
                }
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[1] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }

    /// <summary>Public class Ch_OrcRaiding - Gives player some money, and makes orcish menace go up.</summary>
    public class Ch_OrcRaiding : Challenge
    {
        /// <summary>
        /// Settlement the challenge was created for; at completion its location's society receives
        /// the menace gain.
        /// </summary>
        public Settlement sub;

        public Ch_OrcRaiding(Settlement set) : base(set.location)
        {
            this.sub = set;
        }

        public override string getName()
        {
            return "Orcish Raiding";
        }

        public override string getDesc()
        {
            // The gain fraction is shown as a whole percentage: 0.25 gives "25", and fractions of
            // a percent are truncated.
            return "Raids a nearby human settlement, taking " + ((int)(100d * map.param.ch_orcRaidingGoldGain)).ToString() + "% of the gold of the wealthiest neighbouring human ruler. Adds " + map.param.ch_orcishRaidingMenaceGain.ToString() + " menace to the orcish horde";
        }

        public override string getCastFlavour()
        {
            return "Unruly and disorganised, the orcish raiders are motivated by bloodlust, greed, remembered grudges and the need for personal glory. As a military force their poor discipline is offset by their extreme personal strength and reckless bravery.";
        }

        public override string getRestriction()
        {
            return "";
        }

        public override double getProfile()
        {
            return 40d;
        }

        public override double getMenace()
        {
            return 40d;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.raid;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // Offered when any neighbour is a human settlement, owned by a Society and with a
            // non-null ruler. This is the same filter complete() uses to choose its target.
            foreach (Location l in this.location.getNeighbours())
            {
                if ((l.soc is Society) && (l.settlement is SettlementHuman) && ((l.settlement as SettlementHuman).ruler != null))
                {
                    return true;
                }
            }
            return false;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int ret = 0;
            ret += unit.getStatMight();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", unit.getStatMight()));
            }
            ret += unit.getStatCommand();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }
            if (ret < 1)
            {
                ret++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1d));
                }
            }
            return ret;
        }

        public override double getComplexity()
        {
            return 50d;
        }

        public override void complete(UA u)
        {
            Location pillage = null;
            double maxGold = 0d;
            // Picks the neighbour whose ruler holds the most gold. The comparison is strict and
            // starts from 0, so rulers with 0 gold are never chosen, and on a tie the first
            // neighbour found wins.
            foreach (Location l in this.location.getNeighbours())
            {
                if ((l.soc is Society) && (l.settlement is SettlementHuman) && ((l.settlement as SettlementHuman).ruler != null))
                {
                    if ((l.settlement as SettlementHuman).ruler.gold > maxGold)
                    {
                        maxGold = (l.settlement as SettlementHuman).ruler.gold;
                        pillage = l;
                    }
                }
            }
            if (pillage != null)
            {
                // The amount is truncated to an int; for example 200 gold at a gain of 0.25 gives
                // 50. The same amount is added to the UA's person and subtracted from the raided
                // location's person.
                int stolenGold = (int)(pillage.person().gold * map.param.ch_orcRaidingGoldGain);
                msgString = "The orcs raid the " + pillage.getName(true) + ", taking " + stolenGold.ToString() + " gold, which has been added directly to " + u.getName() + "'s own reserves. The orcs have gained " + map.param.ch_orcishRaidingMenaceGain.ToString() + " menace as a society as a result of this action.";
                u.person.addGold(stolenGold);
                pillage.person().addGold(-stolenGold);
                // Menace goes to the horde only when the stored settlement still sits in orc-owned
                // land.
                if ((this.sub != null) && (this.sub.location.soc is SG_Orc))
                {
                    (this.sub.location.soc as SG_Orc).menace += map.param.ch_orcishRaidingMenaceGain;
                }
            }
        }

        /// <summary>
        /// A fixed 50 is added on top of the base utility.
        /// </summary>
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ret = base.getUtility(ua, msgs);
            ret += 50d;

            return ret;
        }

        public override int[] buildPositiveTags()
        {
            return new int[4] { Tags.GOLD, Tags.COMBAT, Tags.DANGER, Tags.CRUEL };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }

    /// <summary>Public class Ch_Orcs_RetreatToTheHills - Turns half of the orcish industry on the horde's borders into defences and shrinks the horde to its viable camps.</summary>
    public class Ch_Orcs_RetreatToTheHills : Challenge
    {
        /// <summary>
        /// Horde whose border camps are converted and whose territory is trimmed on completion.
        /// </summary>
        public SG_Orc orcs;

        public Ch_Orcs_RetreatToTheHills(Settlement set, SG_Orc orcs) : base(set.location)
        {
            this.orcs = orcs;
        }

        public override string getName()
        {
            return "Retreat to the Hills";
        }

        public override string getDesc()
        {
            return "Causes the orcs to retreat from the front lines to establish defensive fortifications. Half of all orc industry on the borders of this horde will be turned into defensive positions and the army redeployed to them. Good at quickly reducing threat to avoid war, or surviving one against a powerful foe.";
        }

        public override string getRestriction()
        {
            return "Requires an infiltrated orc camp";
        }

        public override double getProfile()
        {
            return 30d;
        }

        public override double getMenace()
        {
            return -20d;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.orcDefences;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            return this.location.settlement is Set_OrcCamp && this.location.settlement.infiltration == 1d;
        }

        public override int isGoodTernary()
        {
            return (-1);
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
        /// Progress is a flat 1 per turn whatever the UA's stats. With a complexity of 1, one turn
        /// of progress matches the full complexity.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int ret = 0;
            ret++;
            return ret;
        }

        public override double getComplexity()
        {
            return 1d;
        }

        /// <summary>
        /// Runs in three steps: industry on the horde's border moves into defences, then territory
        /// is pruned and totalIndustry is rebuilt, then the horde's armies have their HP
        /// recalculated.
        /// </summary>
        public override void complete(UA u)
        {
            foreach (Location l in this.orcs.lastTurnLocs)
            {
                bool found = false;
                // A location counts as border when any neighbour belongs to a different society or
                // to none.
                foreach (Location l2 in l.getNeighbours())
                {
                    if (l2.soc != this.orcs)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    double transfer = 0d;
                    // Each ORCISH_INDUSTRY charge is halved and the halved amount is kept for the
                    // defences; for example 60 industry leaves 30 and moves 30 into defences.
                    foreach (Property p in l.properties)
                    {
                        if (p.getPropType() == Property.standardProperties.ORCISH_INDUSTRY)
                        {
                            transfer = p.charge / 2d;
                            p.charge /= 2d;
                        }
                    }
                    Pr_OrcDefences defs = null;
                    foreach (Property p in l.properties)
                    {
                        if (p is Pr_OrcDefences)
                        {
                            defs = p as Pr_OrcDefences;
                        }
                    }
                    // When the location has no defences yet, a Pr_OrcDefences starting at 0 is
                    // added, so the transfer always has a target.
                    if (defs == null)
                    {
                        defs = new Pr_OrcDefences(l);
                        defs.charge = 0d;
                        l.properties.Add(defs);
                    }
                    defs.charge += transfer;
                }
            }
            // The total is reset and rebuilt here, after the halving, so it counts the reduced
            // border industry.
            this.orcs.totalIndustry = 0d;
            foreach (Location l in map.locations)
            {
                if (l.soc != this.orcs)
                {
                    continue;
                }
                // Horde land without an orc camp is released: the society is cleared and the
                // settlement is left as it was.
                if (!(l.settlement is Set_OrcCamp))
                {
                    l.soc = null;
                }
                else if (l.hex.getHabilitability() < 0.05)
                {
                    // A camp on a hex with habitability below 0.05 is removed, together with its
                    // ownership.
                    l.soc = null;
                    l.settlement = null;
                }
                else
                {
                    this.orcs.totalIndustry += l.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY);
                }
            }
            // Runs after totalIndustry has been rebuilt, so updateMaxHP() sees the new total if it
            // uses it. HP above the new maximum is cut down to that maximum.
            foreach (Unit unit in map.units)
            {
                if ((unit is UM_OrcArmy) && (unit.society == this.orcs))
                {
                    (unit as UM_OrcArmy).updateMaxHP();
                    if ((unit as UM_OrcArmy).hp > (unit as UM_OrcArmy).maxHp)
                    {
                        (unit as UM_OrcArmy).hp = (unit as UM_OrcArmy).maxHp;
                    }
                }
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[1] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
