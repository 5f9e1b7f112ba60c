/*
 * Handles the pick of a victim for a scandal: the caster gives up a personal item tied to the
 * hero, the chosen person's preference is lowered, and a courtier message is posted.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class Sel2_CauseScandal : SelectClickReceiver
    {
        public Map map;
        public Person hero;
        public UA caster;
        public List<Person> victims;

        public Sel2_CauseScandal(Map map, UA caster, Person victim, List<Person> opts)
        {
            this.map = map;
            this.caster = caster;
            hero = victim;
            victims = opts;
        }

        public void cancelled()
        {

        }

        public void selectableClicked(string text, int index)
        {
            // Scans the caster's item slots and clears only the first I_PersonalItem whose
            // personID matches the hero's index.
            for (int i = 0; i < caster.person.items.Length; i++)
            {
                I_PersonalItem p = caster.person.items[i] as I_PersonalItem;
                if (p != null)
                {
                    if (p.personID == hero.index)
                    {
                        caster.person.items[i] = null;
                        break;
                    }
                }
            }
            // index is the clicked entry and selects from the victims list given to the
            // constructor; the hero's index is passed offset by 10000.
            victims[index].decreasePreference(hero.index + 10000);
            UA caste = caster;
            UA heroUA = hero.unit as UA;
            if (heroUA != null)
            {
                caste = heroUA;
            }
            // The message names the caster, the hero and the victim.
            map.addUnifiedMessage(caster, victims[index], "Courtier acts", caster.getName() + " strategically places personal belongings of " + hero.getName() + " in the home of " + victims[index].getName() + ", causing suspicions of misdeeds, betrayals of trust and deceits. This has caused " + victims[index].getName() + " to gain a personal grudge.", UnifiedMessage.messageType.COURTIER_ACTS, false);
        }
    }
}
