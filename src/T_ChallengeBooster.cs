/*
 * A trait tied to one challenge tag. The constructor stores the tag in target and builds a display
 * name from it. getTags and isSameProgression expose that tag, so two boosters match only when
 * their tags are equal. combatStart gives the holder 4 defence when the opposing agent lists the
 * same tag among its positive tags.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class T_ChallengeBooster : Trait
    {

        public string name;
        public int target;

        public T_ChallengeBooster (int tag)
        {

            // The default name comes from the tag's name. The checks below replace it for six
            // specific tags, and any other tag keeps the "Specialist: " form.
            name = "Specialist: " + Tags.getName(tag);
            target = tag;

            if (tag == Tags.DISEASE)
            {
                name = "Physician";
            }
            if (tag == Tags.DISCORD)
            {
                name = "Mediator";
            }
            if (tag == Tags.UNDEAD)
            {
                name = "Exorcist";
            }
            if (tag == Tags.SHADOW)
            {
                name = "Lightbringer";
            }
            if (tag == Tags.ORC)
            {
                name = "Orc-slayer";
            }
            if (tag == Tags.MADNESS)
            {
                name = "Alienist";
            }

        }

        override public string getName()
        {

            return name;
        }

        override public string getDesc()
        {

            return "Gain 3 progress per turn when performing challenges relating to " + Tags.getName(target) + " (also applies to evil challenges if character is under your control, as the good doctor falls to evil and turns their knowledge of disease against humanity, or the tireless diplomat's soul breaks and they use their network of contacts to sow war and horror where once they sought peace and justice)";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override int[] getTags()
        {
            return new int[] { target };
        }

        /// <summary>
        /// Titles follow the constructor's names except for DISEASE, which gives "Doctor" rather
        /// than "Physician". Any tag outside these six returns null.
        /// </summary>
        public override string getTitle(Person p)
        {
            if (target == Tags.DISEASE) return "Doctor";
            else if (target == Tags.DISCORD) return "Mediator";
            else if (target == Tags.UNDEAD) return "Exorcist";
            else if (target == Tags.SHADOW) return "Lightbringer";
            else if (target == Tags.ORC) return "Orc-slayer";
            else if (target == Tags.MADNESS) return "Alienist";
            else return null;
        }

        /// <summary>
        /// Only another booster with the same target tag counts as the same progression. A
        /// different tag or any other trait type returns false.
        /// </summary>
        override public bool isSameProgression(Trait chosen)
        {
            if (chosen is T_ChallengeBooster)
            {
                return (chosen as T_ChallengeBooster).target == target;
            }
            else return false;
        }


        override public void combatStart(UA ua, BattleAgents battleAgents)
        {
            base.combatStart(ua, battleAgents);

            // This local target hides the field: it is the opposing agent, which is the defender
            // when the holder attacks and the attacker otherwise. The loop below reaches the field
            // through this.target.
            UA target = battleAgents.att;
            if (ua == battleAgents.att) target = battleAgents.def;

            foreach (int i in target.getPositiveTags())
            {
                if(i == this.target)
                {
                    battleAgents.addMessage(ua.getName() + " gains 4 DEF from: " + getName(), new float[] { 0.2f, 0.2f, 0.7f });
                    ua.defence += 4;
                    // The break stops the loop at the first matching tag, so the +4 defence is
                    // added once per combat start even if the tag repeats.
                    break;
                }
            }
        }
    }
}
