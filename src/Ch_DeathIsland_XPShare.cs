/*
 * Defines a challenge that kills the acting agent and splits its XP evenly among the other
 * commandable, living units that have a person. It is valid only while the overmind has more than
 * one agent, progress is a flat 1 per turn against complexity 1, and it adds no profile or menace.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_DeathIsland_XPShare : Challenge {
        public Ch_DeathIsland_XPShare (Location loc) : base(loc) {
        }

        public override string getName () {
            return "A Gift to Others";
        }

        public override string getDesc () {
            return "Kills your agent, and shares their accumulated XP amongst all other agents";
        }

        public override double getProfile () {
            return 0;
        }


        public override double getMenace () {
            return 0;
        }


        public override string getRestriction () {
            return "Requires you to have more than one agent";
        }

        public override string getCastFlavour () {
            return "This death is a gift to others, given freely that their lives might burn brighter";
        }

        public override Sprite getSprite () {
            return map.world.iconStore.skull;
        }
        public override challengeStat getChallengeType () {
            return challengeStat.OTHER;
        }

        public override bool validFor (UA ua) {
            return true;
        }

        public override bool valid () {
            // Requiring more than one agent leaves at least one other agent besides the one who
            // dies.
            return map.overmind.agents.Count > 1;
        }

        public override int isGoodTernary () {
            return -1;
        }

        public override int getCompletionMenace () {
            return 0;
        }

        public override int getCompletionProfile () {
            return 0;
        }

        public override double getProgressPerTurnInner (UA unit, List<ReasonMsg> msgs) {

            msgs?.Add(new ReasonMsg("Base", 1));
            // Progress ignores the agent's stats entirely.
            return 1;
        }

        public override double getComplexity () {
            return 1;
        }
        public override void complete(UA u) {

            // The XP total is captured before the agent dies and is shared out afterwards.
            double count = u.person.XP;
            u.die(map, "Slipped into death", null);
            List<Person> surviving = new List<Person>();
            foreach (Unit un in map.units) {
                // The dying unit is skipped explicitly, and the isDead check below excludes anyone
                // already dead.
                if (un == u) continue;
                if (un.person == null) continue;
                if (!un.isCommandable()) continue;
                if (un.person.isDead) continue;
                surviving.Add(un.person);
            }

            // If no unit qualifies, the XP is not given to anyone and no message is set.
            if (surviving.Count > 0) {
                // Each share is truncated to an int. For example, 100 XP over 3 agents is 33.33
                // each, so each receives 33 and 1 XP goes to no one.
                double split = count / surviving.Count;
                foreach (Person p in surviving) {
                    p.receiveXP((int)split);
                }
                if (surviving.Count > 1) {
                    msgString = surviving.Count + " agents received XP boosts. "+((int)count)+"XP was divided between them.";
                } else {
                    msgString = "You only have one other agent, " + surviving[0].getFullName() + ", and they receive the full XP total ("+((int)count)+")";
                }
            }

        }
        public override int[] buildPositiveTags () {
            return new int[] { Tags.COOPERATION };
        }

        public override int[] buildNegativeTags () {
            return new int[] {};
        }
    }
}
