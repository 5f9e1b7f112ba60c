/*
 * Defines three non-human agents that run their own AI and cannot be commanded. A deep one walks
 * to the nearest ocean, then moves among coastal human settlements to found, fake or conceal
 * cults. An orc upstart gains XP each turn and picks challenges only in its own society's orc
 * camps. A vampire is driven by its hunger trait either to feed or to seek out shadow-spreading
 * challenges. Each AI works by assigning `task` from turnTickAI, and two of the choices pick
 * uniformly at random among qualifying candidates through reservoir sampling with Eleven.random.
 */
using UnityEngine;

namespace Assets.Code
{
    //non-human agent
    public abstract class UAEN : UAE
    {
        public UAEN(Location loc, Society sg) : base(loc, sg)
        {

        }

        public UAEN(Location loc, SocialGroup sg, Person p) : base(loc, sg, p)
        {

        }
    }

    //non-human agent : deep one
    public class UAEN_DeepOne : UAEN
    {
        /// <summary>
        /// Reproduction ritual created once in the constructor and added to rituals. It is reused
        /// as the target of Task_PerformChallenge whenever the deep one stands in a human
        /// settlement that has no deep one cult.
        /// </summary>
        public Rt_DeepOneReproduce rt_reproduce;

        /// <summary>
        /// Society is cast to SocialGroup to select the three-argument base constructor. Might is
        /// raised by 3 rather than set, so it adds to whatever stats the person already has.
        /// </summary>
        public UAEN_DeepOne(Location loc, Society sg, Person p) : base(loc, (SocialGroup)sg, p)
        {
            p.shadow = 1;
            p.alert_aware = true;
            p.alert_halfShadow = true;

            rt_reproduce = new Rt_DeepOneReproduce(loc, this);
            rituals.Add(rt_reproduce);

            p.stat_might += 3;
        }

        public override void turnTickAI()
        {
            // NORMAL movement means the deep one has not yet reached water. It switches to
            // AQUAPHIBIOUS on its first turn standing on an ocean location, and from then on the
            // cult behaviour below runs.
            if (moveType == MoveType.NORMAL)
            {
                if (location.isOcean)
                {
                    moveType = MoveType.AQUAPHIBIOUS;
                }
                else
                {
                    Location closestOcean = null;
                    int dist = -1;
                    foreach (Location loc in map.locations)
                    {
                        if (loc.isOcean)
                        {
                            // The null check lets the first ocean found be accepted even though
                            // dist starts at -1. A later ocean replaces it only if strictly
                            // nearer. With oceans at step distances 5, 3 and 4 in map order, the
                            // one at 3 is chosen, and on ties the earlier one is kept.
                            if (closestOcean == null || map.getStepDist(loc, location) < dist)
                            {
                                dist = map.getStepDist(loc, location);
                                closestOcean = loc;
                            }
                        }
                    }

                    if (closestOcean != null)
                    {
                        task = new Task_GoToLocation(closestOcean);
                    }
                    else
                    {
                        // The deep one is killed only when the map has no ocean location at all.
                        // Reachability is not checked here.
                        die(map, "Unable to reach the ocean");
                    }
                }
            }
            else
            {
                //if current location is human settlement
                if (location.settlement is SettlementHuman)
                {
                    // A location whose social group is not a Society yields null here, and that
                    // case falls through to the cult check.
                    Society s = location.soc as Society;
                    if (s != null && s.isOphanimControlled)
                    {
                        //do nothing when your current location is ophanim controlled
                        task = null;
                    }
                    else
                    {
                        //check for deep one cult - if none exists in current location, attempt to found one
                        bool deepOneMetropoli = false;
                        foreach (Property p in location.properties)
                        {
                            Pr_DeepOneCult deepOneCult = p as Pr_DeepOneCult;
                            if (deepOneCult != null)
                            {
                                deepOneMetropoli = true;
                            }
                        }

                        // Founding a cult takes priority over all movement. The return leaves the
                        // reproduce task in place for this turn.
                        if (!deepOneMetropoli)
                        {
                            task = new Task_PerformChallenge(rt_reproduce);
                            //don't check for movement since they can 'find' a spot to establish a cult at as long as they're in a human settlement
                            return;
                        }
                    }
                }

                //either in sea, or part done a reproduction, now check for locations to move to
                int n_cnt = 0;
                // best_n is chosen by reservoir sampling. The n-th eligible settlement replaces
                // the current pick with probability 1/n, so every eligible one ends up equally
                // likely. With three candidates, the first survives with probability 1 × 1/2 × 2/3
                // = 1/3.
                Location best_n = null;
                foreach (Location n in map.locations)
                {
                    if (!n.isCoastal)
                    {
                        continue;
                    }

                    //don't target locations with human armies in them
                    bool blocked = false;
                    // Human armies block a location only once this agent's menace reaches the
                    // map's threshold. Below it, armies are ignored.
                    if (menace >= map.param.ua_armyBlockMenace)
                    {
                        for (int i = 0; i < n.units.Count; i++)
                        {
                            if (n.units[i] is UM_HumanArmy)
                            {
                                blocked = true;
                                break;
                            }
                        }
                    }
                    if (blocked)
                    {
                        continue;
                    }

                    //if a deep one cult exists in location with high menace or profile, go to fake or conceal it
                    bool hasCult = false;
                    foreach (Property p in n.properties)
                    {
                        Pr_DeepOneCult cult = p as Pr_DeepOneCult;
                        if (cult != null)
                        {
                            // A cult with menace above 25 is sent for faking before its profile is
                            // considered, so menace 30 with profile 40 gets the fake challenge
                            // first. Setting claimedBy before the return stops other deep ones
                            // later in the same turn from taking the same challenge. Because this
                            // returns at once, the first such cult in map order wins over the
                            // random pick below.
                            if (cult.menace > 25 && cult.fake.claimedBy == null)
                            {
                                cult.fake.claimedBy = this;
                                task = new Task_GoToPerformChallenge(cult.fake);
                                return;
                            }
                            else if (cult.profile > 25 && cult.conceal.claimedBy == null)
                            {
                                cult.conceal.claimedBy = this;
                                task = new Task_GoToPerformChallenge(cult.conceal);
                                return;
                            }

                            // A location with a cult is marked even when both challenges are
                            // already claimed, so it is never picked as a new settlement target.
                            hasCult = true;
                        }
                    }

                    if (!hasCult && n.settlement as SettlementHuman != null)
                    {
                        //can move to new human settlements which don't have a deep one cult yet

                        //dont target ophanim locations
                        Society s = n.soc as Society;
                        if (s != null && s.isOphanimControlled)
                        {
                            continue;
                        }

                        n_cnt++;
                        // Next(n_cnt) returns 0 with probability 1/n_cnt, which is the
                        // reservoir-sampling step.
                        if (Eleven.random.Next(n_cnt) == 0)
                        {
                            best_n = n;
                        }
                    }
                }

                if (best_n != null)
                {
                    Location[] path = map.getPathTo(location, best_n, this, true);

                    // If no path exists, no new task is assigned this turn.
                    if (path != null)
                    {
                        task = new Task_GoToLocation(best_n);
                    }
                }
            }
        }

        /// <summary>
        /// Returning false makes the displayed name come from the underlying person through getName
        /// below.
        /// </summary>
        public override bool definesName()
        {
            return false;
        }

        public override string getName()
        {
            return person.getName();
        }

        public override bool isCommandable()
        {
            return false;
        }

        public override int[] getPositiveTags()
        {
            // Appends the DEEPONES tag to whatever tags the base class reports.
            return Eleven.splice(base.getPositiveTags(), new int[] { Tags.DEEPONES });
        }

        public override Sprite getPortraitBackground()
        {
            return map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return map.world.textureStore.evil_deepOne;
        }
    }

    //non-human agent : orc upstart
    public class UAEN_OrcUpstart : UAEN
    {
        /// <summary>
        /// Stats are assigned outright here, replacing the person's existing values, unlike the
        /// deep one, which adds to them.
        /// </summary>
        public UAEN_OrcUpstart(Location loc, SocialGroup sg, Person p) : base(loc, sg, p)
        {
            p.stat_might = 3;
            p.stat_intrigue = 1;
            p.stat_lore = 1;
            p.stat_command = 1;

            p.hasSoul = false;

        }

        public override void turnTick(Map map)
        {
            base.turnTick(map);

            //gain xp per turn
            person.XP += map.param.socialGroup_orc_upstartXPPerTurn;

            // At most one skill point is spent per turn, so any surplus carries over to later
            // turns.
            if (person.skillPoints > 0)
            {
                spendSkillPoint();
            }

            // Once its society is gone, the upstart jumps by 100 menace and 50 profile whenever
            // menace is below 100. For example, menace 20 becomes 120 and does not trigger again
            // unless it falls back under 100.
            if (society.isGone() && menace < 100)
            {
                addMenace(100);
                addProfile(50);
            }
        }

        //upstart AIs way of handling challenges - can only really do orc tasks
        public override void turnTickAI()
        {
            // The upstart cannot outlive its society or a society holding no locations last turn.
            // The return keeps a dead agent from choosing a task.
            if (society.isGone() || society.lastTurnLocs.Count == 0)
            {
                die(map, "Died in the wilderness");
                return;
            }

            int n_cnt = 0;
            Challenge best_n = null;
            foreach (Location n in map.locations)
            {
                if (n.soc == society)
                {
                    Set_OrcCamp orc = n.settlement as Set_OrcCamp;
                    if (orc != null)
                    {
                        foreach (Challenge c in orc.challenges)
                        {
                            // Recruiting minions counts only while world panic exceeds the
                            // panic_forFundHeroes parameter. Raiding and resting in the camp are
                            // always candidates if valid.
                            if ((c is Ch_OrcRaiding || (c is Ch_RecruitMinion && map.worldPanic > map.param.panic_forFundHeroes) || c is Ch_Rest_InOrcCamp) && c.valid() && c.validFor(this))
                            {
                                double pr = c.getUtility(this);
                                // Utility serves only as a positive-or-not filter. Any challenge
                                // with positive utility is as likely as any other to be picked.
                                if (pr > 0)
                                {
                                    n_cnt++;
                                    if (Eleven.random.Next(n_cnt) == 0)
                                    {
                                        best_n = c;
                                    }
                                }
                            }
                        }

                    }
                }
            }

            if (best_n != null)
            {
                task = new Task_GoToPerformChallenge(best_n);
            }
        }

        public override bool definesName()
        {
            return true;
        }

        public override string getName()
        {
            return "Orc Upstart";
        }

        public override bool isCommandable()
        {
            return false;
        }

        /// <summary>
        /// Base death handling runs first. Suppression is then added only when the society is an
        /// SG_Orc, and the message is attributed to the killer, or to the orc society when there is
        /// none.
        /// </summary>
        public override void die(Map map, string v, Person killer = null)
        {
            base.die(map, v, killer);

            //if society is orc society, add suppression due to loss of leader
            SG_Orc orc = society as SG_Orc;
            if (orc != null)
            {
                orc.suppression += map.param.socialGroup_orc_suppressionAmountFromDeath;

                map.addUnifiedMessage(this, killer == null ? (object)orc : killer, "Orc Suppression", orc.getName() + " have lost their upstart leader (" + v + "), and have fallen back into disarray and disorder (suppression has been added to their society actions). They will take some time before they begin to act of their own accord again.", UnifiedMessage.messageType.ORCISH_SUPPRESSION);
            }
        }

        public override int[] getPositiveTags()
        {
            // Replaces the base tags entirely with the ORC tag plus a second tag derived from the
            // society's index.
            return new int[] { Tags.ORC, society.index + 20000 };
        }

        /// <summary>
        /// Each point goes to might or command with equal chance.
        /// </summary>
        public override void spendSkillPoint()
        {
            person.skillPoints--;

            if (Eleven.random.Next(2) == 0)
            {
                person.stat_might++;
            }
            else
            {
                person.stat_command++;
            }
        }
        public override Sprite getPortraitBackground()
        {
            return map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return map.world.textureStore.evil_orcUpstart;
        }

        /// <summary>
        /// These eight overrides give orc-specific event IDs for every combination of victory or
        /// defeat, attacking or defending, and retreat or lethal outcome.
        /// </summary>
        public override string getEventID_combatVAR()
        {
            return "anw.combatOrcVictoryAttackingRetreat";
        }

        public override string getEventID_combatVDR()
        {
            return "anw.combatOrcVictoryDefendingRetreat";
        }

        public override string getEventID_combatVAL()
        {
            return "anw.combatOrcVictoryAttackingLethal";
        }

        public override string getEventID_combatVDL()
        {
            return "anw.combatOrcVictoryDefendingLethal";
        }

        public override string getEventID_combatDAR()
        {
            return "anw.combatOrcDefeatAttackingRetreat";
        }

        public override string getEventID_combatDDR()
        {
            return "anw.combatOrcDefeatDefendingRetreat";
        }

        public override string getEventID_combatDAL()
        {
            return "anw.combatOrcDefeatAttackingLethal";
        }

        public override string getEventID_combatDDL()
        {
            return "anw.combatOrcDefeatDefendingLethal";
        }
    }

    //non-human agent : vampire
    public class UAEN_Vampire : UAEN
    {
        /// <summary>
        /// Feeding ritual built around the hunger trait in call. It is the first option the AI
        /// tries once hunger reaches 81.
        /// </summary>
        public Rt_Feed rt_feed;
        public T_TheHunger call;

        /// <summary>
        /// If the person carries several T_TheHunger traits, the last one in the list becomes call.
        /// A new one is created only when none is present. A new T_CommandOfVermin is received on
        /// every construction.
        /// </summary>
        public UAEN_Vampire(Location loc, Society sg, Person p) : base(loc, (SocialGroup)sg, p)
        {
            p.shadow = 1;
            p.alert_aware = true;
            p.alert_halfShadow = true;

            foreach (Trait t in p.traits)
            {
                T_TheHunger hunger = t as T_TheHunger;
                if (hunger != null)
                {
                    call = hunger;
                }
            }

            if (call == null)
            {
                call = new T_TheHunger();
                p.receiveTrait(call);
            }

            rt_feed = new Rt_Feed(loc, this, call);
            T_CommandOfVermin cov = new T_CommandOfVermin();
            p.receiveTrait(cov);
        }

        public override void turnTickAI()
        {
            // Hunger of 81 or more first tries to feed where the vampire stands, in a human
            // settlement with shadow under 0.9. Only above 100 does it travel elsewhere. Between
            // 81 and 100 with nowhere to feed, it falls through to the shadow challenges below.
            if (call.strength >= 81)
            {
                SettlementHuman sh = location.settlement as SettlementHuman;
                if (sh != null && sh.shadow < 0.9 && rt_feed.valid() && rt_feed.validFor(this))
                {
                    task = new Task_PerformChallenge(rt_feed);
                    return;
                }
                else if (call.strength > 100)
                {
                    //find closest human settlement with low shadow
                    double distance = 0;
                    Location bestLoc = null;
                    foreach (Location loc in map.locations)
                    {
                        SettlementHuman sett = loc.settlement as SettlementHuman;
                        if (sett != null && sett.shadow < 0.7)
                        {
                            // distance starts at 0, but the bestLoc null check accepts the first
                            // candidate. After that, only strictly nearer settlements with shadow
                            // under 0.7 replace it.
                            if (map.getStepDist(loc, location) < distance || bestLoc == null)
                            {
                                distance = map.getStepDist(loc, location);
                                bestLoc = loc;
                            }
                        }
                    }

                    //travel to that location to feed there
                    if (bestLoc != null)
                    {
                        task = new Task_GoToLocation(bestLoc);
                        return;
                    }
                }
            }

            //challenges of shadow types, picked by randomised distance
            double dist = 0;
            Challenge bestShadow = null;
            foreach (Challenge c in getAllValidChallenges(false))
            {
                // Well of Shadows challenges count only while the location's well level is below
                // 75.
                if (c is Ch_Enshadow || (c is Ch_WellOfShadows && c.location.getStandardPropertyLevel(Property.standardProperties.WELL_OF_SHADOWS) < 75) || c is Ch_Desecrate)
                {
                    // Score is (steps + 2.5) times the sum of two uniform draws, a factor in [0,
                    // 2) that peaks near 1. A challenge 2 steps away scores 0 to 9, and one 8
                    // steps away scores 0 to 21, so nearer ones usually win but not always. The
                    // 2.5 offset stops a challenge at the current location from always scoring 0.
                    double thisDist = map.getStepDist(c.location, location) + 2.5;
                    thisDist *= Eleven.random.NextDouble() + Eleven.random.NextDouble();

                    if (bestShadow == null || thisDist < dist)
                    {
                        dist = thisDist;
                        bestShadow = c;
                    }
                }
            }

            if (bestShadow != null)
            {
                task = new Task_GoToPerformChallenge(bestShadow);
            }
            else
            {
                // Falls back to resting challenges with the same randomised distance. bestShadow
                // is still null here, so the first rest challenge is accepted whatever dist holds.
                foreach (Challenge c in getAllValidChallenges(false))
                {
                    if (c is Ch_Rest || c is Ch_Rest_InOrcCamp)
                    {
                        double thisDist = map.getStepDist(c.location, location) + 2.5;
                        thisDist *= Eleven.random.NextDouble() + Eleven.random.NextDouble();

                        if (bestShadow == null || thisDist < dist)
                        {
                            dist = thisDist;
                            bestShadow = c;
                        }
                    }
                }

                if (bestShadow != null)
                {
                    task = new Task_GoToPerformChallenge(bestShadow);
                }
                else
                {
                    // With no shadow or rest challenge available, control passes to the shared
                    // shadow AI for this agent.
                    map.overmind.autoAI.aiShadow.turnTick(this);
                }
            }
        }

        public override bool definesName()
        {
            return false;
        }

        public override string getName()
        {
            return person.getName();
        }

        public override bool isCommandable()
        {
            return false;
        }

        public override int[] getPositiveTags()
        {
            // Appends the UNDEAD tag to the base tags.
            return Eleven.splice(base.getPositiveTags(), new int[] { Tags.UNDEAD });
        }

    }
}
