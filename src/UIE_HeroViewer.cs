/*
 * A row in a list of heroes or noble houses. setTo shows an agent with its current task, and
 * setToHouse shows a house with counts of its living rulers and heroes. bGoTo clears the map mask
 * and pans to the hero, also selecting it, or else to the house exemplar's location.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_HeroViewer : MonoBehaviour
    {
        public Text title;
        public Text task;
        public Image icon;
        public Image back;
        public Property exemplar;
        public Subsettlement subExemplar;
        public UA heroExamplar;
        public Person houseExemplar;

        public void setTo(World world, UA example)
        {
            heroExamplar = example;
            icon.sprite = example.getPortraitForeground();
            back.sprite = example.getPortraitBackground();
            title.text = example.getName();
            if(heroExamplar.task != null)
            {
                task.text = heroExamplar.task.getShort();
            }
            else
            {
                task.text = "";
            }
        }

        public void setToHouse(World world, Person example)
        {
            var rulerCount = 0;
            var heroCount = 0;

            // Counts the living members of the exemplar's house. A person whose unit is an agent
            // counts as a hero even if they also rule somewhere. Only people who are not agents
            // but have a rulerOf other than -1 count as rulers, and everyone else is ignored.
            foreach( var person in world.map.persons )
            {
                if (person.isDead)
                    continue;

                if (person.house != example.house)
                    continue;

                if (person.unit is UA)
                    heroCount++;
                else if (person.rulerOf != -1)
                    rulerCount++;
            }


            houseExemplar = example;
            icon.sprite = world.textureStore.clear;
            back.sprite = world.textureStore.houseBackgrounds[ example.house.background ];
            title.text = "House: " + example.house.name;
            task.text = rulerCount.ToString() + " Rulers, " + heroCount.ToString() + " Heroes";
        }


        public void bGoTo()
        {
            // The hero takes precedence when both exemplars are set.
            if(heroExamplar != null)
            {
                heroExamplar.map.masker.mask = MapMaskManager.maskType.NONE;
                GraphicalMap.panTo(heroExamplar.location.hex);
                GraphicalMap.selectedUnit = heroExamplar;
                heroExamplar.map.world.ui.checkData();
            }
            else if( houseExemplar != null)
            {
                houseExemplar.map.masker.mask = MapMaskManager.maskType.NONE;
                GraphicalMap.panTo(houseExemplar.getLocation().hex);
                houseExemplar.map.world.ui.checkData();
            }
        }
    }
}
