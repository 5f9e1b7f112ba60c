/*
 * Defines a challenge that puts the completing agent into hiding. On completion it first scans
 * every unit on the map and drops any task that attacks, disrupts or escort-attacks that agent. It
 * then gives the agent a Task_InHiding. Progress is a flat 1 per turn against complexity 1, and
 * completion adds no menace or profile.
 */
using System.Collections.Generic;


namespace Assets.Code
{
    public class Ch_FleeBeneathTheWaves : Challenge
    {
        public override double getMenace()
        {
            return 50;
        }

        public Ch_FleeBeneathTheWaves(Location loc)
            : base(loc)
        {

        }

        public override string getName()
        {
            return "Flee Beneath";
        }

        public override string getDesc()
        {
            return "Causes an agent to begin hiding. As long as they do not move or start another challenge, heroes will not be able to attack them, and they will lose a point of menace and profile each turn.";
        }


        public override string getRestriction()
        {
            return "";
        }

        public override string getCastFlavour()
        {
            return "In the black depths, guest rooms are prepared. They reek, and drip constantly, the walls coated in algal slimes and small crawling creatures, but they are safe from any pursuer.";
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }
        public override double getProfile()
        {
            return 40;
        }
        public override int getCompletionProfile()
        {
            return 0;
        }
        public override int getCompletionMenace()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));

            // Progress does not depend on any stat; it is always 1.
            return 1;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.hideInAbyss;
        }

        public override int isGoodTernary()
        {
            return -1;
        }
        public override bool validFor(UA ua)
        {
            return true;
        }

        public override void complete(UA u)
        {
            //End any attack on this unit
            foreach (Unit un in map.units)
            {
                // Each unit's task is tested against three pursuit task types, and a task aimed at
                // u is set to null so that unit stops the pursuit. After a task is cleared, the
                // later casts on the same unit see null and are skipped.
                Task_AttackUnit tau = un.task as Task_AttackUnit;
                if (tau != null && tau.target == u)
                {
                    un.task = null; 
                }

                Task_DisruptUA tdis = un.task as Task_DisruptUA; 
                if (tdis != null && tdis.other == u)
                {
                    un.task = null;
                }

                Task_AttackUnitWithEscort tauwe = un.task as Task_AttackUnitWithEscort;
                if (tauwe != null && tauwe.target == u)
                {
                    un.task = null;
                }
            }

            // The agent's own task is replaced only after the pursuers are cleared, and this
            // overwrites whatever the agent was doing.
            u.task = new Task_InHiding();
        }

        public override bool valid()
        {
            return true;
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
