/*
 * Each turn this picks a task for one shadow-side unit by walking a fixed priority ladder of
 * challenge kinds and claiming the first acceptable one. Every rung scans the unit's valid
 * challenges, skips any already claimed by someone, and on success sets claimedBy and a
 * go-to-perform task, so other units' later ticks pass over it. The rungs run in order:
 * dark-empire moves, shadow-spreading challenges, infiltration work around the overmind's chosen
 * infiltration target, recruiting, raids on that target's periphery, and last the utility-based
 * fallback. The fallback is also reached directly when the infiltration target location is missing
 * or is not a human settlement.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Claims made here persist on the Challenge objects, so the order in which units tick decides
    /// which unit gets a contested challenge.
    /// </summary>
    public class OverAI_Shadow : OverAI
    {
        public OverAI_Shadow (Overmind overmind) : base (overmind) {}
        
        /// <summary>
        /// Each rung is tried only when every earlier one left best_challenge null, so at most one
        /// challenge is claimed per call.
        /// </summary>
        public override void turnTick(UA ua)
        {
            World.log("AI tick SHADOW on " + ua.getName());
            List<Challenge> challenges = ua.getAllValidChallenges(false);
            
            Challenge best_challenge = null;
            double best_challenge_u = 1.0;
            
            foreach (Challenge challenge in challenges) {
                // A challenge claimed by any unit, this one included, is skipped on every rung of
                // turnTick; only fallback lets a unit reuse its own claim.
                if (challenge.claimedBy != null) continue;
                
                // Matches are not ranked: a later dark-empire, coronation or crusade match in the
                // list overwrites an earlier one, so the last qualifying challenge wins.
                if (challenge is Rt_DarkEmpire || challenge is Ch_DarkCoronation) {
                    best_challenge = challenge;
                    World.log("AI tick SHADOW see Dark Empire possible");
                }
                
                if (challenge is Rt_DarkCrusade) {
                    
                    // If several societies are flagged as a dark empire, the one latest in
                    // map.socialGroups is used; with none, e stays null and no crusade qualifies.
                    Society e = null;
                    foreach (SocialGroup s in map.socialGroups) {
                        if (s is Society && (s as Society).isDarkEmpire) e = (Society)s;
                    }
                        
                    Society p = challenge.location.soc as Society;
                    // A crusade is chosen only against a society weaker than two thirds of the
                    // dark empire, e.g. an empire with 30 military allows targets under 19.8.
                    if (p != null && e != null && p.currentMilitary < e.currentMilitary * 0.66) {
                        best_challenge = challenge;
                    }
                   
                } 
            }
            
            if (best_challenge != null) {
                best_challenge.claimedBy = ua;
                ua.task = new Task_GoToPerformChallenge(best_challenge);
                World.log("AI tick SHADOW order Dark Empire: " + ua.getName());
            } else {
            
                // Utility must strictly exceed 20 here, so a challenge scoring exactly 20 is not
                // taken.
                best_challenge_u = 20.0;
                foreach (Challenge challenge in challenges) {
                    if (challenge.claimedBy != null) continue;
                    // Complexity divided by progress per turn estimates turns to finish;
                    // complexity 100 at 2 per turn gives 50 turns, over the 35 cap, so it is
                    // skipped.
                    if (challenge.getComplexity() / challenge.getProgressPerTurn(ua) > 35.0) continue;
                    
                    if (challenge is Ch_Enshadow || challenge is Ch_DarkWorship || challenge is Ch_WellOfShadows) {
                        double u = ua.getChallengeUtility(challenge);
                        if (u > best_challenge_u) {
                            best_challenge_u = u;
                            best_challenge = challenge;
                        }
                    }
                   
                }
                
                if (best_challenge != null) {
                    best_challenge.claimedBy = ua;
                    ua.task = new Task_GoToPerformChallenge(best_challenge);
                } else { //CITY AI
                    
                    // target_infiltration is used as an index into map.locations, and target is
                    // re-read through this same index by the later rungs.
                    Location target = map.locations[overmind.autoAI.target_infiltration];
                    if (target == null || !(target.settlement is SettlementHuman)) {
                        fallback(ua);
                    } else {
                        SettlementHuman set = (SettlementHuman)target.settlement; 
                        best_challenge = null;
                        best_challenge_u = 20.0;
                        // count drives reservoir sampling: the k-th candidate replaces the pick
                        // when Next(k) returns 0, a 1-in-k chance, so each of n candidates ends up
                        // chosen with chance 1/n; with three, the first survives with chance 1 ×
                        // 1/2 × 2/3 = 1/3.
                        int count = 0;
                        foreach (Challenge challenge in challenges) {
                            if (challenge.claimedBy != null) continue;

                            Ch_Infiltrate x = challenge as Ch_Infiltrate;
                            // Only settlements whose first sub is a Sub_WitchCoven qualify; other
                            // subs at later positions are not checked.
                            if (x != null && challenge.location.settlement != null && challenge.location.settlement.subs.Count > 0 && challenge.location.settlement.subs[0] is Sub_WitchCoven) {
                                count++;
                                if (Eleven.random.Next(count) == 0) best_challenge = challenge;
                            }
                        }
                        if (best_challenge != null) {
                            best_challenge.claimedBy = ua;
                            ua.task = new Task_GoToPerformChallenge(best_challenge);
                        } else {
                            // count is not reset here, but the first candidate of the previous
                            // loop is always picked, so reaching this branch means count is still
                            // zero and the sampling stays uniform.
                            foreach (Challenge challenge in challenges) {
                                if (challenge.claimedBy != null) continue;
                                Ch_InfiltrateSimplified y = challenge as Ch_InfiltrateSimplified;
                                if (y != null && challenge.location.settlement != null && challenge.location.settlement.subs.Count > 0 && challenge.location.settlement.subs[0] is Sub_WitchCoven) {
                                    count++;
                                    if (Eleven.random.Next(count) == 0) best_challenge = challenge;
                                }
                            }
                            if (best_challenge != null) {
                                best_challenge.claimedBy = ua;
                                ua.task = new Task_GoToPerformChallenge(best_challenge);
                            } else {
                                
                                 
                                // best_challenge_u is still 20 from the start of this branch, so
                                // recruit challenges also need utility above 20 and at most 35
                                // turns.
                                foreach (Challenge challenge in challenges) {
                                    if (challenge.claimedBy != null) continue;
                                    if (challenge.getComplexity() / challenge.getProgressPerTurn(ua) > 35.0) continue;
                                    
                                    if (challenge is Ch_RecruitMinion || challenge is Ch_RecruitOgre) {
                                        double u = ua.getChallengeUtility(challenge);
                                        if (u > best_challenge_u) {
                                            best_challenge_u = u;
                                            best_challenge = challenge;
                                        }
                                    }
                                    
                                }
                                if (best_challenge != null) {
                                    best_challenge.claimedBy = ua;
                                    ua.task = new Task_GoToPerformChallenge(best_challenge);
                                } else {
                
                                    // infiltrate_ok records that an infiltration at the target
                                    // itself exists but would take over 50 turns; it gates the
                                    // raiding step below.
                                    bool infiltrate_ok = false;
                                    count = 0;
                                    foreach (Challenge challenge in challenges) {
                                        if (challenge.claimedBy != null) continue;

                                        Ch_Infiltrate x = challenge as Ch_Infiltrate;
                                        // Since && binds tighter than ||, this accepts an
                                        // infiltration at the target itself, or one at a non-city
                                        // location exactly one step from the target.
                                        if (x != null && (challenge.location.index == overmind.autoAI.target_infiltration || !(challenge.location.settlement is Set_City) && map.getStepDist(challenge.location, map.locations[overmind.autoAI.target_infiltration]) == 1)) {
                                            
                                            World.log("AI tick infiltrate: See infiltrate target. Turns (" + (challenge.getComplexity() / challenge.getProgressPerTurn(ua)).ToString() + ")");
                                            
                                            // Infiltrations longer than 50 turns are never
                                            // sampled; only the target's own slow one sets
                                            // infiltrate_ok, neighbours are dropped silently.
                                            if (challenge.getComplexity() / challenge.getProgressPerTurn(ua) > 50.0) {
                                                if (x.location.index == overmind.autoAI.target_infiltration) infiltrate_ok = true;
                                                continue;
                                            }
                                            count++;
                                            if (Eleven.random.Next(count) == 0) best_challenge = challenge;
                                        }
                                    }
                                    if (best_challenge != null) {
                                        best_challenge.claimedBy = ua;
                                        ua.task = new Task_GoToPerformChallenge(best_challenge);
                                    } else {
                                        // Raiding is tried only when the target's infiltration is
                                        // too slow and the settlement's food output is below its
                                        // population; it returns early on success so fallback does
                                        // not replace the raid task.
                                        if (infiltrate_ok) {
                                            //expand behavior
                                            if (set.getFoodGenerated(null) < set.population) { 
                                                count = 0;
                                                foreach (Challenge challenge in challenges) {
                                                    if (challenge.claimedBy != null) continue;

                                                    Ch_RaidPeriphery x = challenge as Ch_RaidPeriphery;
                                                    if (x != null && (challenge.location.index == overmind.autoAI.target_infiltration || map.getStepDist(challenge.location, map.locations[overmind.autoAI.target_infiltration]) == 1)) {
                                                        if (challenge.getComplexity() / challenge.getProgressPerTurn(ua) > 35.0) continue;
                                                        count++;
                                                        if (Eleven.random.Next(count) == 0) best_challenge = challenge;
                                                    }
                                                }
                                                if (best_challenge != null) {
                                                    best_challenge.claimedBy = ua;
                                                    ua.task = new Task_GoToPerformChallenge(best_challenge);
                                                    return;
                                                }
                                            }
                                        }
                                        // Reached when no raid is chosen or raiding was not
                                        // allowed, leaving the choice to general utility.
                                        fallback(ua);
                                    }
                                }
                                    
                            }

                        }
                    }
                    
                }
                
            }
        }
    
        /// <summary>
        /// Compares visible challenges and visible units on one utility scale and assigns the
        /// single best action; if nothing scores above zero, ua.task is left as it was.
        /// </summary>
        public void fallback(UA ua)
        {
            List<Challenge> challenges = ua.getVisibleChallenges(false);
            List<Unit> visible = ua.getVisibleUnits();
            
            double u_best = 0.0;
            Unit best_attack = null;
            
            Challenge challenge_best = null;
            
            foreach (Challenge challenge in challenges)
            {
                // Unlike turnTick, a challenge already claimed by this same unit stays eligible,
                // so the unit can pick its own claim again.
                if (challenge.claimedBy != null && challenge.claimedBy != ua) continue;  //Not claimed or claimed by this ua
                // Visible challenges are not pre-filtered like getAllValidChallenges, so validity
                // and fitness for this unit are checked here.
                if (!challenge.valid() || challenge.validFor(ua) == false) continue;
                
                
                double util = ua.getChallengeUtility(challenge);
                if (util > u_best)
                {
                    u_best = util;
                    challenge_best = challenge;
                }
            }
            
            // Attacks share u_best with challenges, so an attack is chosen only when its utility
            // strictly beats the best challenge; a tie keeps the challenge.
            foreach (Unit unit in visible)
            {
                // Only units that are UA are scored as attack targets; other units in the visible
                // list are ignored.
                UA ua2 = unit as UA;
                if (ua2 != null)
                {
                    double util = ua.getAttackUility(ua2);
                    if (util > u_best)
                    {
                        u_best = util;
                        best_attack = unit;
                        // Clearing the challenge keeps a lower-scoring challenge from being
                        // claimed alongside the attack.
                        challenge_best = null;
                    }
                }
            }
            
            // No challenge is claimed when attacking, so the challenge stays open for others.
            if (best_attack != null)
            {
                ua.task = new Task_AttackUnit(ua, best_attack);
                return;
            }
            
            if (challenge_best == null) return;
            
            // A challenge at the unit's own location is started in place; otherwise the unit is
            // sent to travel there first, and both paths claim it.
            if (challenge_best.location == ua.location)
            {
                challenge_best.claimedBy = ua;
                ua.task = new Task_PerformChallenge(challenge_best);
                return;
            } else
            {
                challenge_best.claimedBy = ua;
                ua.task = new Task_GoToPerformChallenge(challenge_best);
                return;
            }
        }
    }
}
