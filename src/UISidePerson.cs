/*
 * Populates the side panel for one person: name, four stats, gold, sanity, level and XP, awareness
 * and shadow percentages, portrait, liked and disliked tags, carried items and traits. setTo
 * stores the person, so bGoTo, called afterwards from a button, can pan the map to that person's
 * location. The tag and trait lists are rebuilt on every call by destroying the old child objects
 * and instantiating fresh prefabs.
 */
using Assets.Code;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

namespace Assets.Code
{
    public class UISidePerson : MonoBehaviour
    {
       public TMP_Text title;
       public World world;
       public Image personBack;
       public Image personPortrait;
       public Image personShadow;
       public Text textStatMight;
       public Text textStatLore;
       public Text textStatIntrigue;
       public Text textStatCommand;
       public Text textLevel;
       public Text textXPProgress;
        public Text textAwareness;
        public Text textShadow;
        public Text textGold;
        public Text textSanity;
        public Text textPersonality;
        public Text clickopenText;
        public GameObject sideSide;

        public Image[] itemsFore;
        public Image[] itemsBack;

        public RectTransform likesArea;
        public RectTransform dislikesArea;
        public RectTransform traitArea;

        public Font boldFont;

        public Person person;


		public void setTo(Person person, bool clickopen)
		{
			this.person = person;
			title.text = person.getFullName();
			textStatCommand.text = person.getStatCommand().ToString();
			textStatMight.text = person.getStatMight().ToString();
			textStatIntrigue.text = person.getStatIntrigue().ToString();
			textStatLore.text = person.getStatLore().ToString();
			textGold.text = person.gold.ToString();

			// Sanity is truncated to an integer before being shown against the maximum, e.g. 7.8
			// of 10 shows as "7/10".
			textSanity.text = ((int)person.sanity).ToString()+"/"+person.maxSanity.ToString();
			textPersonality.text = person.getName() + " is " + Tags.generatePersonalityDescriptor(person);

			textLevel.text = "Level "+person.level.ToString();
			// Two lines: XP over the XP needed for the next level, then unspent skill points.
			textXPProgress.text = person.XP.ToString() + "/" + person.XPForNextLevel.ToString()+"\n"+person.skillPoints.ToString();
            // Awareness and shadow are fractions shown as truncated percentages, e.g. 0.356 shows
            // as "35%".
            textAwareness.text = ((int)(100 * person.awareness)).ToString()+"%";
            textShadow.text = ((int)(100 * person.shadow)).ToString()+"%";
			
			// A person attached to a unit uses the unit's portrait layers; otherwise the person's
			// own background and portrait are used.
			if (person.unit != null)
			{
				personBack.sprite = person.unit.getPortraitBackground();
				personPortrait.sprite = person.unit.getPortraitForeground();
			}
			else
			{
				personBack.sprite = person.getBackground();
                personPortrait.sprite = person.getPortrait();
			}

            // Units of type UAE get no shadow overlay; for everyone else the overlay's alpha
            // equals the shadow fraction, so 0.4 shadow darkens the portrait at 40% opacity.
            if (person.unit is UAE)
            {
                personShadow.color = Color.clear;
            } else
            {
                personShadow.color = new Color(0, 0, 0, (float)(person.shadow));
            }

            // When not opened by click, both the hint text and the side section are hidden; when
            // opened by click, only the hint is re-shown and the side section keeps its current
            // state.
            if (!clickopen)
            {
                clickopenText.gameObject.SetActive(false);
                sideSide.gameObject.SetActive(false);
            } else 
            {
                clickopenText.gameObject.SetActive(true);
            }

			// Unity's Destroy takes effect at the end of the frame, so the old children remain
			// attached while these loops run and the new entries are added.
			foreach (Transform child in likesArea)
			{
				Destroy(child.gameObject);
			}

			foreach (Transform child in dislikesArea)
			{
				Destroy(child.gameObject);
			}

			// Extreme likes come first in bold bright green, followed by ordinary likes in a paler
			// green; dislikes below follow the same pattern in red.
			foreach (int tag in person.extremeLikes)
			{
				string tagname = Tags.getName(tag);
				GameObject o = (GameObject)Instantiate(world.prefabStore.textLineNarrow, likesArea);
				Text t = o.GetComponent<Text>();
				t.text = tagname;
				t.color = Color.green;
				t.font = boldFont;
			}
			foreach (int tag in person.likes)
			{
				string tagname = Tags.getName(tag);
				GameObject o = (GameObject)Instantiate(world.prefabStore.textLineNarrow, likesArea);
				Text t = o.GetComponent<Text>();
				t.text = tagname;
				t.color = new Color(0.5f,1,0.5f);
			}
			foreach (int tag in person.extremeHates)
			{
				string tagname = Tags.getName(tag);
				GameObject o = (GameObject)Instantiate(world.prefabStore.textLineNarrow, dislikesArea);
				Text t = o.GetComponent<Text>();
				t.text = tagname;
				t.color = Color.red;
				t.font = boldFont;
			}
			foreach (int tag in person.hates)
			{
				string tagname = Tags.getName(tag);
				GameObject o = (GameObject)Instantiate(world.prefabStore.textLineNarrow, dislikesArea);
				Text t = o.GetComponent<Text>();
				t.text = tagname;
				t.color =  new Color(1, 0.5f,0.5f);
			}

			// Slots are counted from the itemsBack array, so person.items must have at least that
			// many entries; an empty slot shows the clear texture on both layers.
			for (int n=0;n<itemsBack.Length;n++)
			{
				if (person.items[n] != null)
				{
					itemsFore[n].sprite = person.items[n].getIconFore();
					itemsBack[n].sprite = person.items[n].getIconBack();	
				} else
				{
					itemsBack[n].sprite = world.textureStore.clear;
					itemsFore[n].sprite = world.textureStore.clear;	
				}
			}

            foreach(Transform child in traitArea)
            {
                Destroy(child.gameObject);
            }

            // Each trait gets its own UIE_Trait prefab under traitArea, which fills itself from
            // the trait.
            foreach(Trait trait in person.traits)
            {
                GameObject o = (GameObject)Instantiate(world.prefabStore.uieTrait, traitArea);
                UIE_Trait ep = o.GetComponent<UIE_Trait>();
                ep.setTo(world, trait);
            }
        }

        /// <summary>
        /// Does nothing until setTo has stored a person. Otherwise it pans to and selects the
        /// person's hex, refreshes the UI data, and resets clickedRulerIndex to -1.
        /// </summary>
        public void bGoTo()
        {
            if (person != null)
            {
                GraphicalMap.panTo(person.getLocation());
                GraphicalMap.selectedHex = person.getLocation().hex;
                person.map.world.ui.checkData();
                person.map.world.ui.uiLeftPrimary.uiLocation.clickedRulerIndex = -1;
            }
        }
	}
}
