/*
 * Single-level trait that paralyses the opposing agent when combat starts. combatStart picks
 * whichever of the battle's attacker or defender is not the holder. It does nothing if that agent
 * already has a T_Paralyzed; otherwise it gives it a new one lasting trait_paralyzedDur turns and
 * logs this to the battle's graphical view when there is one.
 */
using UnityEngine;

namespace Assets.Code
{
    public class T_PetrifyingGaze : Trait
    {
        public T_PetrifyingGaze()
        {
        }

        public override string getName()
        {
            return "Petrifying Gaze";
        }

        public override string getDesc()
        {
            return "The mere sight of this agent's face is enough to stiffen the body, weakening the hero's combat abilities. On combat start, inflicts the 'paralyzed' trait on the opponent hero, which reduces their <b>attack</b> and <b>defence</b> by 2";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void combatStart(UA ua, BattleAgents battleAgents)
        {
            base.combatStart(ua, battleAgents);

            // The defender is the default target. When the holder is the defender, the attacker is
            // used instead.
            UA target = battleAgents.def;

            if (target == ua)
            {
                target = battleAgents.att;
            }

            T_Paralyzed t = new T_Paralyzed(ua.map.param.trait_paralyzedDur);

            // Existing paralysis is left as it is, so a repeated gaze never extends or stacks the
            // effect.
            foreach (Trait tr in target.person.traits)
            {
                if (tr is T_Paralyzed)
                {
                    return;
                }
            }

            target.person.receiveTrait(t);
            // getGraphical can return null; in that case the trait is still applied but no message
            // is shown.
            if (battleAgents.getGraphical() != null)
            {
                battleAgents.getGraphical().addMsg(ua.getName() + " inflicts Paralysis on " + target.getName(), Color.green);
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
