/*
 * Receives the player's choice of tag for a person to hate: the clicked text is mapped back to a
 * tag number, stripped from every like and hate list, then added to hates and confirmed in a
 * popup.
 */
namespace Assets.Code
{
    public class Sel2_DevilMakesWork : SelectClickReceiver
    {
        public Map map;
        public Person vic;

        public Sel2_DevilMakesWork(Map map, Person victim)
        {
            this.map = map;
            vic = victim;
        }

        public void cancelled()
        {
            // Cancelling adds the ability's power cost to the overmind's power.
            map.overmind.power += map.param.power_devilMakesWorkCost;
        }

        public void selectableClicked(string text, int index)
        {
            int tag = -1;
            for(int i = 0; i < Tags.names.Length; i++)
            {
                if (text == Tags.names[i])
                {
                    tag = i;
                }
            }
            for (int i = 0; i < Tags.namesEnemies.Length; i++)
            {
                if (text == Tags.namesEnemies[i])
                {
                    // Enemy tags are numbered from 100, so the enemy name at index 3 becomes 103.
                    // Both loops run to the end, so a later match overrides an earlier one.
                    tag = i+100;
                }
            }
            if (tag != -1)
            {
                if(Tags.getName(tag)!=text)
                    throw new System.Exception("Failure to retrieve tag "+tag.ToString()+" lookup target: "+text);
                vic.extremeHates.Remove(tag);
                vic.extremeLikes.Remove(tag);
                vic.likes.Remove(tag);
                vic.hates.Remove(tag);
                vic.hates.Add(tag);
            }
            map.world.prefabStore.popMsg(vic.getName() + " now dislikes " + text + " and will preferentially do quests to remove this threat, or avoid actions which feature it.\n\nHover over a quest or action to see its associated tags.", false, false);
        }
    }
}
