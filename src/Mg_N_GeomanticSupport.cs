/*
 * Defines a channelled geomancy challenge that, on each turn, gives a BE_GeomanticSupport battle
 * effect bound to the caster to the matching side of every battle that units of the caster's side
 * are fighting. Each tick also drains the locus by a per-turn parameter. Which units match depends
 * on whether the caster is commandable: for other casters only units of the caster's own society
 * match, while commandable casters also side with dark societies. complete does nothing, and
 * utility adds a flat amount while the caster's society exists and is at war.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class Mg_N_GeomanticSupport : Challenge
    {
        public Pr_GeomanticLocus locus;

        public Mg_N_GeomanticSupport(Location loc, Pr_GeomanticLocus locus) : base(loc)
        {
            this.locus = locus;
        }

        public override double getMenace()
        {
            return 0;
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override string getName()
        {
            return "Geomancy: Support Combat";
        }
        public override double getProfile()
        {
            return 50;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return System.Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 70;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.geomanticSupport;
        }

        public override int isGoodTernary()
        {
            return 0;
        }
        public override bool validFor(UA ua)
        {
            return ua.getGeomancyMastery() >= map.param.mg_geomanticSupportReq;
        }
        public List<Location> getAffected()
        {
            List<Location> locs = new List<Location>();
            locs.Add(location);
            return locs;
        }

        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);
            if (!unit.isCommandable())
            {
                //only agents should show messages
                map.addUnifiedMessage(unit, null, "Geomancy", unit.getName() + " is enhancing the military strength of all armies of their nation when in battle", UnifiedMessage.messageType.HERO_GEOMANCY, true);
            }
            
        }

        public override void turnTick(UA u)
        {
            base.turnTick(u);
            // Every unit at every location is scanned on each tick.
            foreach (Location l in map.locations)
            {
                foreach (Unit uu in l.units)
                {
                    // By default, a unit matches when it shares the caster's society.
                    bool matched = uu.society == u.society;
                    if (u.isCommandable())
                    {
                        //for the player's charactres, fight for dark as well
                        Society soc = uu.society as Society;
                        if (soc != null)
                        {
                            if (soc.isDarkEmpire || soc.isOphanimControlled) matched = true;
                        }
                        else
                        {
                            matched = uu.society.isDark();
                        }
                    }
                    if (matched && uu.task is Task_InBattle)
                    {
                        Task_InBattle task = uu.task as Task_InBattle;
                        // The side is chosen by membership in the attackers list, and any unit not
                        // in it is treated as a defender.
                        if (task.battle.attackers.Contains(uu))
                        {
                            // An existing geomantic support effect is left in place, so repeated
                            // ticks or several casters neither stack nor replace it. Any other
                            // effect on that side is ended before the new one begins.
                            if (!(task.battle.attEffect is BE_GeomanticSupport))
                            {
                                if (task.battle.attEffect != null) task.battle.attEffect.end();
                                task.battle.attEffect = new BE_GeomanticSupport(task.battle, u);
                                task.battle.attEffect.begin();
                            }
                        }
                        else
                        {
                            if (!(task.battle.defEffect is BE_GeomanticSupport))
                            {
                                if (task.battle.defEffect != null) task.battle.defEffect.end();
                                task.battle.defEffect = new BE_GeomanticSupport(task.battle, u);
                                task.battle.defEffect.begin();
                            }
                        }
                    }
                }
            }
            
            // The drain is queued as an influence sized by a map parameter, not subtracted from
            // charge here.
            locus.influences.Add(new ReasonMsg(u.getName(), -map.param.mg_geomanticSupportDrainPerTurn));
            // Charge is kept at 1 or above.
            if (locus.charge < 1) locus.charge = 1;
        }

        public override bool isChannelled()
        {
            return true;
        }

        public override void complete(UA u)
        {
        }
        public override string getCastFlavour()
        {
            return "The terrain shifts underfoot, hardening to allow passage, and shifting to lower hills and raise valleys, allowing swift travel for the friendly armies, allowing them to strike where they can deal the most damage";
        }
        public override int getCastImg()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level2;
        }

        public override bool valid()
        {
            // Channelling stays valid only while the charge is above 10.
            return locus.charge > 10;
        }

        public override string getDesc()
        {
            return "Applies a battle effect to all battles containing armies of the caster's nation (allied Dark, such as Dark Empire, orcs, Ophanim controlled..., if the caster is under your control). Effect adds +"+((int)(100*map.param.mg_geomanticSupportBuffPercent)).ToString()+"% damage increase per rank of Geomancy of the caster";
        }

        public override string getRestriction()
        {
            return "Requires Geomancy Level " + map.param.mg_geomanticSupportReq.ToString()  + " and for the locus to be at > "+10 + "% power";
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double toRet = base.getUtility(ua, msgs);
            double charge = locus.charge / 100.0;
            // The war bonus is a flat parameter, added only while the society still exists and is
            // at war.
            if (!ua.society.isGone())
            {
                if (ua.society.isAtWar())
                {
                    var diff = map.param.mg_geomanticSupportUtility;
                    toRet += diff;
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("We are at war", diff));
                    }
                }
            }


            return toRet;
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
