/*
 * Runs the per-turn life of an agent that carries a Person: upkeep, the AI choice of what to do
 * next, the utility scores behind that choice, combat stats, and the commands a player can issue.
 * turnTickAI gathers candidates through getVisibleChallenges and getVisibleUnits, scores them with
 * getChallengeUtility, getAttackUility, getBodyguardUtility and getDisruptUtility, and assigns a
 * task for the single highest positive score. completeChallenge adds weights to
 * aiGrowthTargetTags, which spendSkillPoint reads to bias a random trait pick and then clears.
 * Stats and scores read the shared Person's traits, items, hates and gold, so they shift whenever
 * those change. The playerTries methods share one guard: they return silently when the agent is
 * not commandable and refuse with a popup while it is engaged this turn.
 */
namespace Assets.Code
{
    using System;
    using System.Collections.Generic;
    using Assets.Code.Intents;

    /// <summary>
    /// Both constructors link a Person to the new agent and give it an Rt_DropCache ritual at its
    /// starting location.
    /// </summary>
    public abstract class UA : Unit, AgentCombatInterface
    {
        /// <summary>
        /// Backing store for the defence property; writing this field directly skips the clamp at
        /// zero that the property applies.
        /// </summary>
        public int innerDefence;

        public int challengesSinceRest = 0;

        /// <summary>
        /// Three minion slots; a null entry is an empty slot, and every loop over this array here
        /// skips nulls.
        /// </summary>
        public Minion[] minions = new Minion[3];

        /// <summary>
        /// Maps a tag id to a growth weight. completeChallenge adds challenge complexity to
        /// entries, and spendSkillPoint turns each entry into a share of the total before clearing
        /// the whole dictionary after each pick.
        /// </summary>
        public Dictionary<int, int> aiGrowthTargetTags = new Dictionary<int, int>();

        /// <summary>
        /// Reverses the good/evil challenge filter in getVisibleChallenges and
        /// getAllValidChallenges: a corrupted UAG can see challenges whose isGoodTernary is -1, and
        /// a corrupted agent of any kind loses those whose isGoodTernary is 1.
        /// </summary>
        public bool corrupted = false;

        /// <summary>
        /// Default is no starting traits; virtual so a subclass can supply its own pair of answers.
        /// </summary>
        public virtual bool hasStartingTraits() { return false; }
        public virtual List<Trait> getStartingTraits() { return null; }

        /// <summary>
        /// Set to true by spendSkillPoint as soon as any trait is granted, whether or not it was a
        /// starting trait.
        /// </summary>
        public bool hasAssignedStartingTraits = false;

        /// <summary>
        /// Counts consecutive turns a commandable agent has spent without a task; turnTick resets
        /// it to 0 on any turn that has a task.
        /// </summary>
        public int turnsIdle = 0;

        /// <summary>
        /// Zero means the agent has never robbed, and playerTriesToRob skips its five-turn cooldown
        /// in that case.
        /// </summary>
        public int turnLastDidRobbery = 0;

        /// <summary>
        /// Subtracted directly from disrupt utility in getDisruptUtility; turnTick lowers it by one
        /// on every map turn divisible by 3 and never below zero.
        /// </summary>
        public int disruptionExhaustion = 0;

        /// <summary>
        /// Creates a fresh Person for the society, records its index in the society's people list,
        /// and sets the back link so person.unit returns this agent.
        /// </summary>
        public UA(Location loc, Society sg) : base(loc, sg)
        {
            person = new Person(sg);
            sg.people.Add(person.index);
            person.unit = this;
            rituals.Add(new Rt_DropCache(loc));
        }

        /// <summary>
        /// Adopts an existing Person instead of creating one; unlike the other constructor, it does
        /// not add the person's index to any people list.
        /// </summary>
        public UA(Location loc, SocialGroup sg, Person p) : base(loc, sg)
        {
            person = p;
            person.unit = this;
            rituals.Add(new Rt_DropCache(loc));
        }

        /// <summary>
        /// Base tick runs first. Idle notices and removal of npc-only rituals happen only for
        /// commandable agents, while minions tick and exhaustion decays for every agent.
        /// </summary>
        public override void turnTick(Map map)
        {
            base.turnTick(map);

            if (isCommandable())
            {
                if (task == null)
                {
                    // The check runs before the increment, so the message fires when turnsIdle is
                    // 1, 6, 11 and so on. At 0, C# gives (0 - 1) % 5 == -1, so the first idle turn
                    // is silent. It also fires only on turns when the agent has not moved.
                    if ((turnsIdle - 1) % 5 == 0 && movesTaken == 0)
                    {
                        map.addUnifiedMessage(this, null, "Agent Idle", getName() + " has been idle for " + turnsIdle.ToString() + " turn(s)\n\nSelect them in the roster on the left or on the map and move them by right-clicking a location. Once at a location, you can start a task by selecting it from the scrollable right-hand-side panel", UnifiedMessage.messageType.AGENT_IDLE);
                    }
                    turnsIdle++;
                }
                else
                {
                    turnsIdle = 0;
                }

                // Matches are collected first and removed afterwards, because removing from
                // rituals inside the foreach would break the enumeration. Running on every tick
                // means npc-only rituals cannot stay on a commandable agent.
                var toRemove = new List<Ritual>();
                foreach (Ritual r in rituals)
                {
                    if (r.npcOnly())
                    {
                        toRemove.Add(r);
                    }
                }
                foreach (var r in toRemove)
                {
                    rituals.Remove(r);
                }
            }

            // Minions tick even for non-commandable agents; each receives this agent as its owner.
            foreach (var m in minions)
            {
                if (m == null) continue;
                m.turnTick(this);
            }

            // Example: exhaustion 4 reaches 0 after four more turns whose number is divisible by
            // 3, roughly twelve turns.
            if (map.turn % 3 == 0 && disruptionExhaustion > 0)
            {
                disruptionExhaustion--;
            }
        }

        /// <summary>
        /// Commandable agents are handed to the automatic overmind only when the map runs in
        /// automatic mode, and never fall through to the scoring below. All other agents rescore
        /// their options on every call.
        /// </summary>
        public override void turnTickAI()
        {
            if (isCommandable())
            {
                if (map.automatic)
                {
                    map.overmind.autoAI.UAAI(this);
                }
                return;
            }

            var ch = this.getVisibleChallenges();
            var units = this.getVisibleUnits();

            // Starting at 0 means only strictly positive scores can win; if nothing beats 0, the
            // final else branch sends an idle agent home.
            double maxUtility = 0;
            Unit bestAttack = null;
            UA bestDisrupt = null;
            UA needsBodyguard = null;

            Challenge bestChallenge = null;

            // A challenge claimed by someone else is skipped unless it allows several users; the
            // agent's own claim does not exclude it.
            foreach (Challenge c in ch)
            {
                if (!c.allowMultipleUsers() && c.claimedBy != null && c.claimedBy != this) continue;
                if (!c.valid()) continue;
                if (!c.validFor(this)) continue;
                double utility2 = this.getChallengeUtility(c, null);
                if (utility2 > maxUtility)
                {
                    maxUtility = utility2;
                    bestChallenge = c;
                }
            }

            // Only UA instances are scored. Each new maximum clears the picks that would outrank
            // it in the else-if chain below, so that chain always acts on the single highest
            // score.
            foreach (Unit u in units)
            {
                UA other = u as UA;
                if (other != null)
                {
                    // Hidden agents are dropped before any of the three unit scores.
                    if (other.task is Task_InHiding) continue;
                    var utility = this.getAttackUility(u, null);
                    if (utility > maxUtility)
                    {
                        maxUtility = utility;
                        bestAttack = u;
                        bestChallenge = null;
                        bestDisrupt = null;
                    }

                    // The chosen one never scores bodyguarding, and nobody scores guarding a unit
                    // whose society is at war with theirs.
                    if (this != map.awarenessManager.getChosenOne())
                    {
                        if (society.getRel(u.society).state != DipRel.dipState.war)
                        {
                            utility = this.getBodyguardUtility(u, null);
                            if (utility > maxUtility)
                            {
                                maxUtility = utility;
                                needsBodyguard = other;
                                bestDisrupt = null;
                                bestAttack = null;
                            }
                        }
                    }

                    // A target channelling a challenge is skipped only for disruption; its attack
                    // and bodyguard scores above were already counted.
                    var pc = u.task as Task_PerformChallenge;
                    if (pc != null)
                    {
                        if (pc.challenge.isChannelled())
                        {
                            // too dangerous to disrupt
                            continue;
                        }
                    }

                    if (u is UAEN) continue;

                    utility = getDisruptUtility(u, null);
                    if (utility > maxUtility)
                    {
                        maxUtility = utility;
                        bestDisrupt = other;
                        bestAttack = null;
                        bestChallenge = null;
                    }
                }
            }

            // The attack notice is sent only when the target is a UA and either this person is
            // watched or the target is player-controlled.
            if (bestAttack != null)
            {
                var uaOther = bestAttack as UA;
                if (uaOther != null && (person.isWatched() || bestAttack.isCommandable()))
                {
                    map.addUnifiedMessage(this, uaOther, person.getName() + " attacking", getName() + " is moving to attack " + bestAttack.getName() + ". They will seek them out for a number of turns before losing the trail", UnifiedMessage.messageType.HERO_ATTACKING);
                }
                var t_aa = new Task_AttackUnit(this, bestAttack);
                // Rescoring with the task's reasonsMessages list fills the breakdown the task
                // shows; the returned value is discarded here.
                getAttackUility(bestAttack, t_aa.reasonsMessages);
                task = t_aa;
            }
            else if (bestDisrupt != null)
            {
                if (person.isWatched())
                {
                    map.addUnifiedMessage(this, bestDisrupt, "Hero moving to disrupt", getName() + " is moving to disrupt " + bestDisrupt.getName() + ", which will slow their challenge progress", UnifiedMessage.messageType.MOVING_TO_DISRUPT);
                }
                var t_aa = new Task_DisruptUA(this, bestDisrupt);
                // Same pattern as the attack branch: the second scoring call records the reasons
                // on the new task.
                getDisruptUtility(bestDisrupt, t_aa.reasons);
                task = t_aa;
            }
            else if (needsBodyguard != null)
            {
                if (person.isWatched())
                {
                    map.addUnifiedMessage(this, needsBodyguard, "Hero moving to guard", getName() + " is moving to protect " + needsBodyguard.getName() + " from any attackers", UnifiedMessage.messageType.MOVING_TO_GUARD);
                }
                // No reasons are recorded for a bodyguard task.
                var t_aa = new Task_Bodyguard(this, needsBodyguard);
                task = t_aa;
            }
            else if (bestChallenge != null)
            {
                // On the spot the agent starts performing at once; otherwise it travels first.
                // Both paths claim the challenge, so the claim check in other agents' loops skips
                // it unless it allows several users.
                if (bestChallenge.location == location)
                {
                    if (person.isWatched() || bestChallenge.location.isWatched)
                    {
                        map.addUnifiedMessage(this, null, "Beginning Quest", getName() + " is beginning quest " + bestChallenge.getName() + " at location " + bestChallenge.location.getName(), UnifiedMessage.messageType.BEGINNING_QUEST);
                    }
                    bestChallenge.claimedBy = this;
                    task = new Task_PerformChallenge(bestChallenge);
                }
                else
                {
                    if (person.isWatched() || bestChallenge.location.isWatched)
                    {
                        map.addUnifiedMessage(this, null, "Travelling to Quest", getName() + " is travelling to perform quest " + bestChallenge.getName() + " at location " + bestChallenge.location.getName(), UnifiedMessage.messageType.TRAVELLING_TO_QUEST);
                    }
                    bestChallenge.claimedBy = this;
                    task = new Task_GoToPerformChallenge(bestChallenge);
                }
            }
            else
            {
                // With nothing worth doing, an agent that already has a task keeps it; only an
                // idle agent away from its home location is sent back there.
                if (task == null)
                {
                    if (location.index != homeLocation)
                    {
                        task = new Task_GoToLocation(map.locations[homeLocation]);
                    }
                }
            }
        }

        /// <summary>
        /// Might plus half the level (integer division, level 5 adds 2), plus trait and item
        /// bonuses, floored at 0. Example: might 3, level 5, a +1 trait and a +2 item give 3 + 2 +
        /// 1 + 2 = 8.
        /// </summary>
        public int getStatAttack()
        {
            int stat = getStatMight() + person.level / 2;
            foreach (var t in person.traits)
            {
                stat += t.getAttackChange();
            }
            foreach (var i in person.items)
            {
                if (i != null)
                {
                    stat += i.getAttackBonus();
                }
            }
            return Math.Max(0, stat);
        }

        /// <summary>
        /// Base of 2 plus trait and item changes, floored at 0; total changes of -3 give
        /// Math.Max(0, -1) = 0.
        /// </summary>
        public int getMaxDefence()
        {
            int v = 0;
            foreach (var t in person.traits)
            {
                v += t.getDefenceChange();
            }
            foreach (var i in person.items)
            {
                if (i != null)
                {
                    v += i.getDefenceBonus();
                }
            }
            return Math.Max(0, 2 + v);
        }

        /// <summary>
        /// Negative writes are clamped to 0; nothing here caps the value at getMaxDefence.
        /// </summary>
        public int defence
        {
            get
            {
                return innerDefence;
            }
            set
            {
                innerDefence = value;
                if (innerDefence < 0)
                {
                    innerDefence = 0;
                }
            }
        }

        /// <summary>
        /// Adds the challenge's complexity, truncated to an int, to the stat tag that matches its
        /// type and to each of its positive and negative tags. Example: a LORE challenge of
        /// complexity 12.7 with one positive tag adds 12 to LORE and 12 to that tag. A tag that
        /// appears more than once in these lists is credited each time.
        /// </summary>
        public void completeChallenge(Challenge c)
        {
            int target = 0;
            if (c.getChallengeType() == Challenge.challengeStat.COMMAND) target = Tags.COMMAND;
            if (c.getChallengeType() == Challenge.challengeStat.LORE) target = Tags.LORE;
            if (c.getChallengeType() == Challenge.challengeStat.MIGHT) target = Tags.MIGHT;
            if (c.getChallengeType() == Challenge.challengeStat.INTRIGUE) target = Tags.INTRIGUE;

            // target stays 0 when the challenge type is none of the four stats, and then no stat
            // tag is credited.
            if (target != 0)
            {
                int current = 0;
                if (aiGrowthTargetTags.ContainsKey(target))
                {
                    current = aiGrowthTargetTags[target];
                }
                aiGrowthTargetTags[target] = current + (int)c.getComplexity();
            }

            foreach (int tag in c.getPositiveTags())
            {
                int current = 0;
                if (aiGrowthTargetTags.ContainsKey(tag))
                {
                    current = aiGrowthTargetTags[tag];
                }
                aiGrowthTargetTags[tag] = current + (int)c.getComplexity();
            }

            foreach (int tag in c.getNegativeTags())
            {
                int current = 0;
                if (aiGrowthTargetTags.ContainsKey(tag))
                {
                    current = aiGrowthTargetTags[tag];
                }
                aiGrowthTargetTags[tag] = current + (int)c.getComplexity();
            }

            // A nemesis is only looked for when burn-in is complete and the challenge has
            // isGoodTernary -1, is not Ch_Infiltrate, has completion menace above 3 and completion
            // profile above 5, and this agent is not a UAEN.
            if (map.burnInComplete && c.isGoodTernary() == -1 && !(c is Ch_Infiltrate) && c.getCompletionMenace() > 3 && c.getCompletionProfile() > 5 && !(this is UAEN))
            {
                int numNemesis = 1;
                int existingNemeses = 0;
                UAG best = null;
                // Candidates are non-commandable UAG units with shadow below 0.5. In both hate
                // lists, an entry equal to this person's index plus 10000 counts as an existing
                // nemesis only within 10 steps; otherwise it, like any entry from 10000 to 19999,
                // sets otherDislike. The first deciding entry stops that list's loop.
                foreach (Unit u in map.units)
                {
                    if (existingNemeses >= numNemesis) break;
                    if (u == this) continue;
                    UAG uag = u as UAG;
                    if (uag == null || u.isCommandable() || uag.person.shadow >= 0.5) continue;

                    bool otherDislike = false;
                    foreach (int h in uag.person.hates)
                    {
                        if (map.getStepDist(uag.location, location) < 10 && h == (person.index + 10000))
                        {
                            existingNemeses++;
                            break;
                        }
                        if (h >= 10000 && h < 20000)
                        {
                            otherDislike = true;
                            break;
                        }
                    }

                    foreach (int h in uag.person.extremeHates)
                    {
                        if (map.getStepDist(uag.location, location) < 10 && h == (person.index + 10000))
                        {
                            existingNemeses++;
                            break;
                        }
                        if (h >= 10000 && h < 20000)
                        {
                            otherDislike = true;
                            break;
                        }
                    }

                    // Reach uses integer division: profile 45 gives 4 steps. Each qualifying
                    // candidate overwrites best, so the last one found in map.units order wins.
                    if (map.getStepDist(location, uag.location) > (profile / 10)) continue;
                    if (!otherDislike)
                    {
                        best = uag;
                    }
                }

                // With numNemesis at 1, one existing nemesis within range suppresses a new one;
                // the loop above also stops scanning once that count is reached.
                if (existingNemeses < numNemesis && best != null) // not more than one nemesis
                {
                    map.addUnifiedMessage(best, this, "Nemesis", best.getName() + " is close enough to receive immediate news of the actions of " + getName() + " and is driven to righteous fury at the injustices performed. They gain a personal dislike for " + getName() + ", making them more likely to act against them in the future.", UnifiedMessage.messageType.NEMESIS_GAINED);
                    best.person.decreasePreference(person.index + 10000);
                }
            }
        }

        /// <summary>
        /// Returns 0 at once when the other unit is itself bodyguarding. Otherwise it sums
        /// channelling danger, a penalty for existing guards, tag preferences, a chosen-one bonus
        /// and a penalty for UAEN targets. turnTickAI compares the result against attack, disrupt
        /// and challenge scores.
        /// </summary>
        public virtual double getBodyguardUtility(Unit other, List<ReasonMsg> msgs)
        {
            double utility = 0;
            if (other.task is Task_Bodyguard) return 0;

            double change = 0;
            if (other is UAG && !other.isCommandable())
            {
                // Only a non-commandable UAG that is performing, or travelling to perform, a
                // channelled challenge earns the channelling danger as a bonus.
                Challenge channelling = null;
                var pc = other.task as Task_PerformChallenge;
                if (pc != null)
                {
                    if (pc.challenge.isChannelled())
                    {
                        channelling = pc.challenge;
                    }
                }
                else
                {
                    var gpc = other.task as Task_GoToPerformChallenge;
                    if (gpc != null)
                    {
                        if (gpc.challenge.isChannelled())
                        {
                            channelling = gpc.challenge;
                        }
                    }
                }

                if (channelling != null)
                {
                    change = channelling.getChannellingDanger();
                    utility += change;
                    if (msgs != null) msgs.Add(new ReasonMsg("Defend the Channeler", change));
                }
            }

            change = 0;
            // Guards are counted across the whole map, not just at the target's location: two
            // existing guards give -100.
            foreach (Unit u in map.units)
            {
                Task_Bodyguard tb = u.task as Task_Bodyguard;
                if (tb != null)
                {
                    if (tb.target == other) change -= 50;
                }
            }
            if (change != 0)
            {
                utility += change;
                if (msgs != null) msgs.Add(new ReasonMsg("Existing Guards", change));
            }

            utility += person.getTagUtility(other.getPositiveTags(), other.getNegativeTags(), msgs);
            // This second call adds the person's own feelings about combat, danger and
            // cooperation, the same for every target.
            utility += person.getTagUtility(new[] { Tags.COMBAT, Tags.DANGER, Tags.COOPERATION }, new int[0], msgs);

            if (other == map.awarenessManager.chosenOne)
            {
                // Scales with this person's awareness: awareness 0.5 adds 15.
                change = 30 * person.awareness;
                utility += change;
                if (msgs != null) msgs.Add(new ReasonMsg("Defend the Chosen One", change));
            }

            if (other is UAEN)
            {
                // they're not human
                change = -200;
                utility += change;
                if (msgs != null) msgs.Add(new ReasonMsg("Won't defend nonhumans", change));
            }

            return utility;
        }

        /// <summary>
        /// A raw sum of attack, current hp, maximum defence, twice the kill count, each minion's
        /// defence, hp and attack, and trait adjustments. Example: attack 5, hp 10, max defence 2,
        /// 3 kills and one minion with 1, 3 and 2 gives 5 + 10 + 2 + 6 + 6 = 29. getAttackUility
        /// compares two such sums.
        /// </summary>
        public int getDangerEstimate()
        {
            int v = 0;
            v += getStatAttack();
            v += hp;
            v += getMaxDefence();
            v += person.statistic_kills * 2;
            foreach (var minion in minions)
            {
                if (minion != null)
                {
                    v += minion.getMaxDefence();
                    v += minion.hp;
                    v += minion.getAttack();
                }
            }
            foreach (var t in person.traits)
            {
                v += t.getDangerousFoeChange();
            }
            return v;
        }

        public int getStatCommand()
        {
            return person.getStatCommand();
        }

        public int getStatLore()
        {
            return person.getStatLore();
        }

        public int getStatIntrigue()
        {
            return person.getStatIntrigue();
        }

        public int getStatMight()
        {
            return person.getStatMight();
        }

        /// <summary>
        /// Returns the person's command stat, the same value as getStatCommand.
        /// </summary>
        public int getStatCommandLimit()
        {
            return person.getStatCommand();
        }

        /// <summary>
        /// Total command cost of occupied minion slots; 0 when every slot is empty.
        /// </summary>
        public int getCurrentlyUsedCommand()
        {
            int currentlyUsed = 0;
            foreach (var minion in minions)
            {
                if (minion != null)
                {
                    currentlyUsed += minion.getCommandCost();
                }
            }
            return currentlyUsed;

        }

        /// <summary>
        /// Combines menace, tag preferences, a danger penalty, the challenge's own utility,
        /// location penalties, time and distance scaling, diplomacy and trait adjustments. The
        /// reasons list, when given, receives a labelled entry per term for display.
        /// </summary>
        public double getChallengeUtility(Challenge c, List<ReasonMsg> reasons = null)
        {
            double utility = c.getMenace();
            if (reasons != null) reasons.Add(new ReasonMsg("Menace", c.getMenace()));

            utility += person.getTagUtility(c.getPositiveTags(), c.getNegativeTags(), reasons);
            if (c.getDanger() > 0)
            {
                // Danger is measured against current hp, cut by 20% per minion and scaled by the
                // aversion parameter, then negated. Example: danger 20, hp 10 and two minions give
                // 2 × 0.64 = 1.28 before the aversion factor.
                double uDanger = c.getDanger();
                // Math.Max keeps zero or negative hp from dividing by zero or flipping the sign.
                uDanger /= Math.Max(this.hp, 1);
                foreach (var minion in minions)
                {
                    if (minion != null)
                    {
                        uDanger *= 0.8;
                    }
                }
                uDanger *= map.param.utility_ua_challengeDangerAversion;
                uDanger *= -1;
                utility += uDanger;
                if (reasons != null) reasons.Add(new ReasonMsg("Danger (vs my HP)", uDanger));

                // The person's feeling about DANGER is added separately only when the challenge
                // does not already carry DANGER as a positive tag, which the earlier tag call
                // would have counted.
                bool dangerLikeTag = false;
                foreach (int tag in c.getPositiveTags())
                {
                    if (tag == Tags.DANGER)
                    {
                        dangerLikeTag = true;
                        break;
                    }
                }
                if (!dangerLikeTag)
                {
                    utility += person.getTagUtility(new[] { Tags.DANGER }, new int[0], reasons);
                }
            }
            utility += c.getUtility(this, reasons);

            if (this is UAE_Shadow || this is UAE_Baroness)
            {
                if (c.location.hex.purity > 0.25)
                {
                    utility -= 75;
                    if (reasons != null) reasons.Add(new ReasonMsg("Shouldn't leave shadow", -75));
                }
            }

            // Applies only when this agent's own menace and profile both reach the army-block
            // parameters. Each qualifying army at the challenge location costs 125, so two armies
            // cost 250.
            if (menace >= map.param.ua_armyBlockMenace && profile >= map.param.ua_armyBlockProfile)
            {
                foreach (var unit in c.location.units)
                {
                    if (unit is UM_HumanArmy && unit.society is Society && !((Society)unit.society).isDarkEmpire && !((Society)unit.society).isOphanimControlled)
                    {
                        // always blocks access to that Human society
                        utility -= 125;
                        if (reasons != null) reasons.Add(new ReasonMsg("Army Blocking me", -125));
                    }
                }
            }

            // Only positive scores are scaled, so negative scores are not pulled toward zero by
            // distance. Rituals count as zero distance. Turns are ceil(complexity after difficulty
            // / progress per turn), at least 1: complexity 10 at progress 3 gives 4. With flat
            // cost F and distance 3, a score of 30 becomes 300 / (F + 7).
            if (utility > 0)
            {
                // portions of challenge completed per turn
                int distToL = map.getStepDist(location, c.location);
                if (c is Ritual)
                {
                    distToL = 0;
                }
                int turnsToComplete = (int)Math.Max(1, Math.Ceiling((c.getComplexityAfterDifficulty()) / c.getProgressPerTurn(this)));
                utility /= (map.param.ua_flatTimeCostUtility + distToL + turnsToComplete);

                utility *= 10;
            }

            // Diplomacy applies only to a score that is still positive after scaling: +10 at home,
            // -10 for a hostile or warring owner, otherwise 10 × relation status.
            if (utility > 0)
            {
                if (c.location.soc == society)
                {
                    // always prioritise homeland
                    utility += 10;
                    if (reasons != null) reasons.Add(new ReasonMsg("In my homeland", 10));
                }
                else if (c.location.soc != null)
                {
                    double v = 0;
                    var dr = society.getRel(c.location.soc);
                    if (dr.state == DipRel.dipState.hostile || dr.state == DipRel.dipState.war)
                    {
                        v = -1;
                    }
                    else
                    {
                        v = dr.status;
                    }
                    utility += v * 10;
                    if (reasons != null)
                    {
                        if (c.location.soc is Society)
                        {
                            reasons.Add(new ReasonMsg("International Relations", v * 10));
                        }
                        else
                        {
                            reasons.Add(new ReasonMsg("Non-human territory", v * 10));
                        }
                    }
                }
            }

            // Trait adjustments come last and apply whatever the sign of the score so far.
            foreach (Trait t in person.traits)
            {
                utility += t.getUtilityChanges(c, this, reasons);
            }

            return utility;
        }

        /// <summary>
        /// Items are checked only when gold is exactly zero. The new cache starts with charge 100
        /// at the current location, and the trade popup moves goods between the person and that
        /// cache.
        /// </summary>
        public void playedTriesToDropCache()
        {
            bool canAfford = person.gold > 0;
            if (person.gold == 0)
            {
                foreach (var i in person.items)
                {
                    if (i != null)
                    {
                        canAfford = true;
                    }
                }
            }
            if (!canAfford)
            {
                map.world.prefabStore.popMsg(getName() + " does not have any gold or items to drop");
                return;
            }

            var cache = new Pr_ItemCache(location);
            cache.charge = 100;
            location.properties.Add(cache);
            map.world.prefabStore.popItemTrade(person, cache, "Form Item Cache");

        }

        /// <summary>
        /// Builds the score turnTickAI uses to pick an attack target and that Task_AttackUnit
        /// receives as reasons. includeDangerousFoe lets a caller leave out the strength
        /// comparison.
        /// </summary>
        public double getAttackUility(Unit other, List<ReasonMsg> reasons = null, bool includeDangerousFoe = true)
        {
            double utility = 0;

            double change = 0;

            // Only AI agents weigh menace. It is capped, then reduced by shadow: menace 80, cap 50
            // and shadow 0.4 give 50 - 20 = 30.
            if (!isCommandable())
            {
                change = Math.Min(map.param.utility_ua_attackMenaceCap, other.menace);
                if (reasons != null) reasons.Add(new ReasonMsg("Menace", change));
                utility += change;

                change = -1 * Math.Min(map.param.utility_ua_attackMenaceCap, other.menace) * person.shadow;
                if (change != 0 && reasons != null) reasons.Add(new ReasonMsg("Enshadowed are blind to threats", change));
                utility += change;
            }

            utility += person.getTagUtility(new[] { Tags.COMBAT, Tags.CRUEL, Tags.DANGER }, new int[0], reasons);
            // The target's tags are passed in the opposite order to getBodyguardUtility: its
            // negative tags fill the positive argument and its positive tags the negative one.
            utility += person.getTagUtility(other.getNegativeTags(), other.getPositiveTags(), reasons);

            change = map.param.utility_UA_attackReluctance;
            utility += change;
            if (reasons != null) reasons.Add(new ReasonMsg("Base Reluctance", change));

            int dist = map.getStepDist(other.location, location);
            utility -= dist;
            if (reasons != null) reasons.Add(new ReasonMsg("Distance", -dist));

            UA otherUA = other as UA;
            if (includeDangerousFoe && otherUA != null)
            {
                change = 0;
                // If the foe's estimate is higher, the offset parameter is subtracted; then, if
                // the difference plus 2 is positive, it is multiplied by the multiplier parameter
                // and added. Foe 30 against own 25 gives -offset + 7 × multiplier; foe 24 gives 1
                // × multiplier; foe 20 gives no change.
                int dangerDifference = otherUA.getDangerEstimate() - getDangerEstimate();
                if (dangerDifference > 0)
                {
                    change -= map.param.utility_ua_attackDangerReluctanceOffset;
                }
                dangerDifference += 2;
                if (dangerDifference > 0)
                {
                    change += dangerDifference * map.param.utility_ua_attackDangerReluctanceMultiplier;
                }
                utility += change;
                if (reasons != null) reasons.Add(new ReasonMsg("Dangerous Foe", change));
            }

            // War and relations terms are skipped when this agent is the chosen one and its
            // person's society is the dark empire or under Ophanim control.
            if (this == map.awarenessManager.getChosenOne() && (person.society.isDarkEmpire || person.society.isOphanimControlled))
            {
            }
            else
            {
                if (society.getRel(other.society).state == DipRel.dipState.war)
                {
                    change = 50;
                    utility += change;
                    if (reasons != null) reasons.Add(new ReasonMsg("At war", change));
                }
                // Relation status is weighted by -50: status 0.5 gives -25. The war bonus of 50 is
                // added on top of this term.
                change = -50 * society.getRel(other.society).status;
                utility += change;
                if (reasons != null) reasons.Add(new ReasonMsg("International Relations", change));
            }

            return utility;
        }

        /// <summary>
        /// Eight event ids, one for each mix of victory or defeat, attacking or defending, and
        /// retreat or lethal outcome, as the returned strings spell out; virtual so a subclass can
        /// return its own ids.
        /// </summary>
        public virtual string getEventID_combatVAR() { return "anw.combatVictoryAttackingRetreat"; }
        public virtual string getEventID_combatVDR() { return "anw.combatVictoryDefendingRetreat"; }
        public virtual string getEventID_combatDAR() { return "anw.combatDefeatAttackingRetreat"; }
        public virtual string getEventID_combatDDR() { return "anw.combatDefeatDefendingRetreat"; }
        public virtual string getEventID_combatVAL() { return "anw.combatVictoryAttackingLethal"; }
        public virtual string getEventID_combatVDL() { return "anw.combatVictoryDefendingLethal"; }
        public virtual string getEventID_combatDAL() { return "anw.combatDefeatAttackingLethal"; }
        public virtual string getEventID_combatDDL() { return "anw.combatDefeatDefendingLethal"; }

        /// <summary>
        /// Mirrors getAttackUility with half the menace weight and half the diplomacy weight (25
        /// instead of 50). It adds penalties for recent disruption, exhaustion and fellow
        /// disrupters, and a bonus when a disliked person is performing a challenge.
        /// </summary>
        public double getDisruptUtility(Unit other, List<ReasonMsg> reasons)
        {
            double utility = 0;

            double change = 0;
            if (!isCommandable())
            {
                change = Math.Min(map.param.utility_ua_attackMenaceCap, other.menace * 0.5);
                if (reasons != null) reasons.Add(new ReasonMsg("50% of Menace", change));
                utility += change;

                change = -1 * Math.Min(map.param.utility_ua_attackMenaceCap, other.menace * 0.5) * person.shadow;
                if (change != 0 && reasons != null) reasons.Add(new ReasonMsg("Enshadowed are blind to threats", change));
                utility += change;
            }

            // Soft timeout: within T turns of the last disruption, the penalty is (T - turns
            // since) × the multiplier parameter. With T = 10 and 4 turns elapsed, the penalty is 6
            // × multiplier, shrinking to nothing at 10 turns.
            int turnsSinceDisrupted = map.turn - person.disruptionTurnLast;
            if (turnsSinceDisrupted < map.param.utility_ua_disruptSoftTimeoutTimer)
            {
                change = map.param.utility_ua_disruptSoftTimeoutTimer - turnsSinceDisrupted;
                change *= map.param.utility_ua_disruptSoftTimeoutMult;
                change *= -1;
                utility += change;
                if (reasons != null) reasons.Add(new ReasonMsg("Have recently disrupted", change));
            }

            utility += person.getTagUtility(other.getNegativeTags(), other.getPositiveTags(), reasons);

            change = map.param.utility_UA_disruptReluctance;
            utility += change;
            if (reasons != null) reasons.Add(new ReasonMsg("Base Reluctance", change));

            if (disruptionExhaustion > 0)
            {
                change = -disruptionExhaustion;
                utility += change;
                if (reasons != null) reasons.Add(new ReasonMsg("Disrupted Recently", change));
            }

            int dist = map.getStepDist(other.location, location);
            utility -= dist;
            if (reasons != null) reasons.Add(new ReasonMsg("Distance", -dist));

            // other.person is checked because a Unit need not carry a Person. The bonus needs an
            // entry of that person's index plus 10000 in either hate list while the target
            // performs a challenge.
            if (other.person != null && (person.hates.Contains(other.person.index + 10000) || person.extremeHates.Contains(other.person.index + 10000)) && other.task is Task_PerformChallenge)
            {
                utility += map.param.utility_ua_disruptDislikedPerson;
                if (reasons != null) reasons.Add(new ReasonMsg("Person I dislike is doing something", map.param.utility_ua_disruptDislikedPerson));
            }

            // Only agents at the target's location are counted, each costing 50; excluding this
            // agent means an ongoing disruption does not penalise itself.
            foreach (Unit u in other.location.units)
            {
                UA fellow = u as UA;
                if (fellow != null && u != this)
                {
                    if (fellow.task is Task_DisruptUA)
                    {
                        if (((Task_DisruptUA)fellow.task).other == other)
                        {
                            utility -= 50;
                            if (reasons != null) reasons.Add(new ReasonMsg(fellow.getName() + " already disrupting", -50));
                        }
                    }
                }
            }

            if (society.getRel(other.society).state == DipRel.dipState.war)
            {
                change = 25;
                utility += change;
                if (reasons != null) reasons.Add(new ReasonMsg("At war", change));
            }
            change = -25 * society.getRel(other.society).status;
            utility += change;
            if (reasons != null) reasons.Add(new ReasonMsg("International Relations", change));


            return utility;
        }

        /// <summary>
        /// Guards run in a fixed order: control, engagement this turn, general validity, validity
        /// for this agent, then occupancy. The occupancy check blocks only when the claimant is at
        /// the challenge's location and its current task performs that exact challenge; any other
        /// claim is simply taken over.
        /// </summary>
        internal void playerTriesToStartChallenge(Challenge c)
        {
            if (!isCommandable()) return;
            if (engagedBy != null && turnLastEngaged == map.turn)
            {
                this.map.world.prefabStore.popMsg(getName() + " is currently being attacked by " + engagedBy.getName() + " and must resolve this combat before taking action.");
                return;
            }

            if (!c.valid())
            {
                this.map.world.prefabStore.popMsg("The requirements to enable this challenge have not yet been met");
                return;
            }

            if (!c.validFor(this))
            {
                this.map.world.prefabStore.popMsg(getName() + " does not meet the requirements to start challenge " + c.getName());
                return;
            }

            if (!c.allowMultipleUsers() && c.claimedBy != null && c.claimedBy.location == c.location && (c.claimedBy.task as Task_PerformChallenge) != null && ((Task_PerformChallenge)c.claimedBy.task).challenge == c)
            {
                if (c.claimedBy == this)
                {
                    this.map.world.prefabStore.popMsg(getName() + " cannot start challenge `" + c.getName() + " because they are already performing it");
                }
                else
                {
                    this.map.world.prefabStore.popMsg(getName() + " cannot start challenge `" + c.getName() + "' because it is already being performed by " + c.claimedBy.getName());
                }
                return;
            }

            // unclaim anything I'm currently doing
            foreach (var ch in this.location.GetChallenges())
            {
                if (ch.claimedBy == this)
                {
                    ch.claimedBy = null;
                }
            }
            foreach (var ch in this.rituals)
            {
                if (ch.claimedBy == this)
                {
                    ch.claimedBy = null;
                }
            }
            // The task is replaced before the claim is set, and checkData refreshes the UI to show
            // the new state.
            this.task = new Task_PerformChallenge(c);
            c.claimedBy = this;
            map.world.ui.checkData();

        }

        /// <summary>
        /// Returns the level of the first T_MasteryGeomancy trait found, or 0 if there is none; the
        /// next two getters work the same way.
        /// </summary>
        public int getGeomancyMastery()
        {
            foreach (Trait t in person.traits)
            {
                if (t is T_MasteryGeomancy) return t.level;
            }
            return 0;

        }

        public int getBloodMastery()
        {
            foreach (Trait t in person.traits)
            {
                if (t is T_MasteryBlood) return t.level;
            }
            return 0;

        }

        public int getDeathMastery()
        {
            foreach (Trait t in person.traits)
            {
                if (t is T_MasteryDeath) return t.level;
            }
            return 0;

        }

        /// <summary>
        /// Refuses while either side is engaged this turn, or while any agent at the target's
        /// location is bodyguarding it. Otherwise it clears the target's task before opening the
        /// battle popup, so the target's plan is lost whatever the battle's outcome.
        /// </summary>
        internal void playerTriesToAttack(UA other)
        {
            if (!isCommandable()) return;
            if (engagedBy != null && turnLastEngaged == map.turn)
            {
                this.map.world.prefabStore.popMsg(getName() + " is currently being attacked by " + engagedBy.getName() + " and must resolve this combat before taking action.");
                return;
            }

            if (other.engagedBy != null && other.turnLastEngaged == map.turn)
            {
                this.map.world.prefabStore.popMsg(other.getName() + " is currently being attacked by " + other.engagedBy.getName() + ", this combat must be resolved before you can fight them.");
                return;
            }

            foreach (Unit potentialGuard in other.location.units)
            {
                var uua = potentialGuard as UA;
                if (uua != null)
                {
                    var bg = uua.task as Task_Bodyguard;
                    if (bg != null && bg.target == other)
                    {
                        this.map.world.prefabStore.popMsg(other.getName() + " is currently being guarded by " + uua.getName() + ". You must defeat this guard before you can attack them directly");
                        return;
                    }
                }
            }

            other.task = null;
            var battle = new BattleAgents(this, other);
            this.map.world.prefabStore.popBattle(battle);
        }

        /// <summary>
        /// Only the engagement guard applies; the swap popup opens between the two persons with no
        /// location check here.
        /// </summary>
        internal void playerTriesToTrade(UA other)
        {
            if (!isCommandable()) return;
            if (engagedBy != null && turnLastEngaged == map.turn)
            {
                this.map.world.prefabStore.popMsg(getName() + " is currently being attacked by " + engagedBy.getName() + " and must resolve this combat before taking action.");
                return;
            }

            this.map.world.prefabStore.popItemTrade(this.person, other.person, "Swap Items");
        }

        internal void playerTriesToFollow(Unit other)
        {
            if (!isCommandable()) return;
            if (engagedBy != null && turnLastEngaged == map.turn)
            {
                this.map.world.prefabStore.popMsg(getName() + " is currently being attacked by " + engagedBy.getName() + " and must resolve this combat before taking action.");
                return;
            }

            // Task_Follow takes over the agent's current task; the confirmation popup is shown
            // with the extra true flag.
            task = new Task_Follow(this, other);
            this.map.world.prefabStore.popMsg(getName() + " is now following " + other.getName() + ", and will try to move to their location each time they move", true);
        }

        /// <summary>
        /// The thief's level must be strictly higher than the target's. The cooldown is five turns:
        /// after a robbery on turn 12, turn 16 gives 4 and is refused while turn 17 is allowed.
        /// Profile and menace are added before the trade popup opens, whatever is then taken.
        /// </summary>
        internal void playerTriesToRob(UA other)
        {
            if (!isCommandable()) return;
            if (engagedBy != null && turnLastEngaged == map.turn)
            {
                this.map.world.prefabStore.popMsg(getName() + " is currently being attacked by " + engagedBy.getName() + " and must resolve this combat before taking action.");
                return;
            }

            if (other.person.level >= person.level)
            {
                this.map.world.prefabStore.popMsg(getName() + " must be higher level than " + other.getName() + " to steal from them.");
                return;
            }

            if ((map.turn - turnLastDidRobbery) < 5 && turnLastDidRobbery != 0)
            {
                this.map.world.prefabStore.popMsg(getName() + " has robbed another character recently. You must wait at least 5 turns between robberies.");
                return;
            }

            this.addProfile(map.param.ua_robProfileGain);
            this.addMenace(map.param.ua_robMenaceGain);
            turnLastDidRobbery = map.turn;
            this.map.world.prefabStore.popItemTrade(this.person, other.person, "Stealing Items");
        }

        internal void playerTriesToDisrupt(UA other)
        {
            if (!isCommandable()) return;
            if (engagedBy != null && turnLastEngaged == map.turn)
            {
                this.map.world.prefabStore.popMsg(getName() + " is currently being attacked by " + engagedBy.getName() + " and must resolve this combat before taking action.");
                return;
            }

            // Clearing the target's task ruins its current plan at once; the profile and menace
            // gains come from map parameters and are reported in the message.
            other.task = null;
            this.addProfile(map.param.ua_disrupt_profileGain);
            this.addMenace(map.param.ua_disrupt_menaceGain);
            map.addUnifiedMessage(this, other, "Agent Disrupts", getName() + " disrupts " + other.getName() + ", ruining their current plan.\n\nThey have gained " + map.param.ua_disrupt_profileGain.ToString() + " profile and " + map.param.ua_disrupt_menaceGain.ToString() + " by revealing their allegiance in this fashion.", UnifiedMessage.messageType.AGENT_DISRUPTS);
        }

        /// <summary>
        /// Opens the minion dismissal popup for the other agent once the usual guards pass.
        /// </summary>
        internal void playedOpensMinions(UA other)
        {
            if (!isCommandable()) return;
            if (engagedBy != null && turnLastEngaged == map.turn)
            {
                this.map.world.prefabStore.popMsg(getName() + " is currently being attacked by " + engagedBy.getName() + " and must resolve this combat before taking action.");
                return;
            }

            this.map.world.prefabStore.popMinionDismiss(other);
        }

        /// <summary>
        /// Reach is judged by each challenge's own profile: profile 35 makes it visible up to 3
        /// steps away, and anything at the home location is always visible. Rituals from the agent
        /// and its items skip the distance test. collectDisabled keeps invalid challenges in the
        /// list.
        /// </summary>
        public List<Challenge> getVisibleChallenges(bool collectDisabled = false)
        {
            var res = new List<Challenge>();
            foreach (Location loc in map.locations)
            {
                int dist = map.getStepDist(this.location, loc);
                foreach (Challenge ch in loc.GetChallenges())
                {
                    // In tutorial maps, any challenge with a simplification level above 0 is
                    // hidden.
                    if (map.tutorial && ch.getSimplificationLevel() > 0) continue;

                    // As a side effect, claims held by dead units are released here for every
                    // challenge scanned, including ones later filtered out.
                    if (ch.claimedBy != null && ch.claimedBy.isDead)
                    {
                        ch.claimedBy = null;
                    }

                    // Uncorrupted UAG agents skip challenges with isGoodTernary -1; UAE or
                    // corrupted agents skip those with 1; challenges with 0 pass for all.
                    if (ch.isGoodTernary() == -1 && this is UAG && !this.corrupted)
                    {
                        continue;
                    }
                    if (ch.isGoodTernary() == 1 && (this is UAE || this.corrupted))
                    {
                        continue;
                    }

                    if (!collectDisabled && !ch.valid()) continue;
                    if (!collectDisabled && !ch.validFor(this)) continue;

                    if (loc.index == this.homeLocation || ch.getProfile() / 10 >= dist) res.Add(ch);
                }
            }
            foreach (Ritual ch in rituals)
            {
                if (!collectDisabled)
                {
                    if (!ch.valid()) continue;
                    if (!ch.validFor(this)) continue;
                }
                res.Add(ch);
            }
            foreach (var i in person.items)
            {
                if (i == null) continue;
                foreach (Ritual ch in i.getRituals(this))
                {
                    if (!collectDisabled)
                    {
                        if (!ch.valid()) continue;
                        if (!ch.validFor(this)) continue;
                    }
                    res.Add(ch);
                }
            }
            return res;
        }

        /// <summary>
        /// Same filters as getVisibleChallenges, including the release of dead claims, but with no
        /// distance or home-location test.
        /// </summary>
        public List<Challenge> getAllValidChallenges(bool collectDisabled = false)
        {
            var res = new List<Challenge>();
            foreach (Location loc in map.locations)
            {
                foreach (Challenge ch in loc.GetChallenges())
                {
                    if (map.tutorial && ch.getSimplificationLevel() > 0) continue;

                    if (ch.claimedBy != null && ch.claimedBy.isDead)
                    {
                        ch.claimedBy = null;
                    }

                    if (ch.isGoodTernary() == -1 && this is UAG && !this.corrupted)
                    {
                        continue;
                    }
                    if (ch.isGoodTernary() == 1 && (this is UAE || this.corrupted))
                    {
                        continue;
                    }

                    if (!collectDisabled && !ch.valid()) continue;
                    if (!collectDisabled && !ch.validFor(this)) continue;

                    res.Add(ch);
                }
            }
            foreach (Ritual ch in rituals)
            {
                if (!collectDisabled)
                {
                    if (!ch.valid()) continue;
                    if (!ch.validFor(this)) continue;
                }
                res.Add(ch);
            }
            foreach (var i in person.items)
            {
                if (i == null) continue;
                foreach (Ritual ch in i.getRituals(this))
                {
                    if (!collectDisabled)
                    {
                        if (!ch.valid()) continue;
                        if (!ch.validFor(this)) continue;
                    }
                    res.Add(ch);
                }
            }
            return res;
        }

        public override void die(Map map, string v, Person killer = null)
        {
            base.die(map, v, killer);
        }

        /// <summary>
        /// Uses the other unit's profile for reach, so a unit with profile 50 is seen from up to 5
        /// steps, and any unit at this agent's home location index is always seen. Dead units and
        /// the agent itself are excluded.
        /// </summary>
        public List<Unit> getVisibleUnits()
        {
            var res = new List<Unit>();
            foreach (var u in map.units)
            {
                if (u.isDead) continue;
                if (u == this) continue;
                int dist = map.getStepDist(this.location, u.location);
                if (u.locIndex == this.homeLocation || u.profile / 10 >= dist)
                {
                    res.Add(u);
                }
            }
            return res;
        }

        /// <summary>
        /// Picks one available trait at random, weighted by growth targets and by the person's
        /// likes and hates, then grants it, logs it and clears the targets. With no traits
        /// available it returns before changing anything.
        /// </summary>
        public virtual void spendSkillPoint()
        {
            var available = Trait.getAvailableTraits(this);
            if (available.Count == 0) return;

            if (this is UAG_Mage)
            {
                // The LORE boost applies only if the key already exists: +20, plus 200 more while
                // the automatic overmind is in MAGIC mode.
                if (aiGrowthTargetTags.ContainsKey(Tags.LORE))
                {
                    // make sure they get it early
                    aiGrowthTargetTags[Tags.LORE] += 20;

                    if (map.automatic && map.overmind.autoAI.currentMode == Assets.Code.Intents.Overmind_Automatic.aiMode.MAGIC)
                    {
                        aiGrowthTargetTags[Tags.LORE] += 200;
                    }
                }
            }

            double totalTarget = 0;
            foreach (int key in aiGrowthTargetTags.Keys)
            {
                totalTarget += aiGrowthTargetTags[key];
            }
            // Flooring at 1 avoids dividing by zero when the dictionary is empty or sums to zero.
            if (totalTarget < 1) totalTarget = 1;

            double totalPtsInv = 0;
            double[] invptslist = new double[available.Count];
            // Each tag of a trait adds its share of the target total, 0.25 for each match in hates
            // or likes and 2 for each match in extremeHates or extremeLikes. A trait with three
            // tags each holding a 0.2 share scores 0.6 before those extras.
            for (int i = 0; i < available.Count; i++)
            {
                foreach (int tag in available[i].getTags())
                {
                    if (aiGrowthTargetTags.ContainsKey(tag))
                    {
                        invptslist[i] += aiGrowthTargetTags[tag] / totalTarget;
                    }

                    foreach (var ht in person.hates)
                    {
                        if (tag == ht)
                        {
                            invptslist[i] += 0.25;
                        }
                    }

                    foreach (var ht in person.likes)
                    {
                        if (tag == ht)
                        {
                            invptslist[i] += 0.25;
                        }
                    }

                    foreach (var ht in person.extremeHates)
                    {
                        if (tag == ht)
                        {
                            invptslist[i] += 2;
                        }
                    }

                    foreach (var ht in person.extremeLikes)
                    {
                        if (tag == ht)
                        {
                            invptslist[i] += 2;
                        }
                    }
                }
                totalPtsInv += invptslist[i];
            }

            // Roulette selection: the total is scaled by a random value in [0, 1), then weights
            // are subtracted in order until it drops to 0 or below. Weights 0.5, 0.3 and 0.2 with
            // random 0.6 give 0.1, then -0.2, so index 1 is chosen. If every weight is 0, the
            // first subtraction already reaches 0 and index 0 is chosen.
            int chosen = 0;
            totalPtsInv *= Eleven.random.NextDouble();
            for (int i = 0; i < available.Count; i++)
            {
                totalPtsInv -= invptslist[i];
                if (totalPtsInv <= 0)
                {
                    chosen = i;
                    break;
                }
            }

            var tr = available[chosen];
            person.receiveTrait(tr);
            hasAssignedStartingTraits = true;
            World.log(person.getName() + " levels up and gains trait " + tr.getName());
            // Clearing means the next level-up is driven only by challenges completed after this
            // one.
            aiGrowthTargetTags.Clear();
        }

        /// <summary>
        /// An agent's positive tags are its person's tags, which the tag utilities in other agents'
        /// scoring read.
        /// </summary>
        public override int[] getPositiveTags()
        {
            return person.getTags();
        }

        /// <summary>
        /// Forwards the combat hook to every held item, passing the damage dealt and the defence
        /// before the hit.
        /// </summary>
        public void launchAttack(BattleAgents battle, UA me, UA them, int dealt, int defBefore)
        {
            foreach (var i in person.items)
            {
                if (i != null)
                {
                    i.launchAttack(battle, me, them, dealt, defBefore);
                }
            }
        }

        /// <summary>
        /// Any trait that grants command makes the agent commandable; otherwise the base rule
        /// decides. turnTick, turnTickAI and every player command branch on this result, so gaining
        /// such a trait moves an agent from AI to player control.
        /// </summary>
        public override bool isCommandable()
        {
            foreach (Trait t in person.traits)
            {
                if (t.grantsCommand()) return true;
            }
            return base.isCommandable();
        }
    }
}
