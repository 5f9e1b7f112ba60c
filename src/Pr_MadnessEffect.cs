/*
 * Applies a lasting consequence of a Madness crisis: the constructor picks one of six forms at
 * random, and that form index decides the name, the event text, the description and every effect.
 * Pr_Madness creates it, reads getEventMessage and getDescInner for its event, and calls onStart
 * once for the immediate changes. After that, turnTick and the prosperity, food and security
 * overrides apply the form's ongoing effects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_MadnessEffect:Property
	{
		public List<Challenge> challenges = new List<Challenge>();
		/// <summary>
		/// Indexes both forms and formDescs, which must keep the same order and length; values 0 to
		/// 5 map to Catatonia through Paranoid Delusions.
		/// </summary>
		public int form = 0;
		public static string[] forms = new string[] {
			"Catatonia",
			"Masochism",
			"Fascination",
			"Psychotics",
			"Hypochondria",
			"Paranoid Delusions"
		};

		public static string[] formDescs = new string[]
	   {
			"The population falls into a trancelike state, disconnected fully from reality, staring at something unseen. Immobile, unresponsive, the majority will be incapable of any action until their minds heal, or until they finally expire from lack of nutrition.",
			"The population has embraced self-destruction, and the people now embrace injury and harm. They no longer seek to defend their bodies or lives.",
			"The population has grown strangely fascinated by certain utterances and places. Despite having no seeming magical connection, their actions are far too ordered and particular to be simple human custom, tradition or rite. Somehow, the people here are responding to another world, and are drawn to the pieces of it which are slipping between their world and ours.",
			"The population is possessed by hallucinations and warped perceptions. Impossible scenes play out before them, and people long since dead appear to give advice, to threaten, or to plead for some release from death and return to life. Fantasy and reality break down, and neighbours turn on one another as their faces twist into unfamiliar shapes.",
			"The population obsesses about illness and disease, always alert for the first signs of some creeping sickness which will take them away. They wash constantly, trying to rid their bodies of insects no-one else can see, and shun human touch, fearing it will carry with it some pestillence.",
			"The population begins to dread that they are victims of some vast conspiracy, and begin to suspect everyone and everything. Every drink could be poisoned, every conversation could be about them, plotting against them. The victims are lost to suspicion, paranoia and self-inflicted isolation as they try to defend against everyone they know."
	   };

		public Pr_MadnessEffect(Location loc)
			: base(loc)
		{
			// Next(forms.Length) yields 0 to 5, so the chosen index is valid for both arrays.
			this.form = Eleven.random.Next(forms.Length);
		}



		public override string getName()
		{
			return "Madness Effect: "+forms[form];
		}
		public override string getInvariantName()
		{
			return "Madness Effect";
		}

		public string getEventMessage()
		{
			return formDescs[form];
		}

		public override void turnTick()
		{
			// Masochism raises shadow by 0.05 per turn, capped at 1, only for UAs whose
			// isCommandable is false and that are not the chosen one. For example, 0.97 becomes
			// 1.02 and is then clipped to 1.
			if (form == 1) {
				foreach (Unit unit in location.units) {
					UA ua = unit as UA;
					if (ua != null && !unit.isCommandable() && ua != map.awarenessManager.getChosenOne()) {
						ua.person.shadow += 0.05;
						if (ua.person.shadow > 1) {
							ua.person.shadow = 1;
						}
					}
				}
			}
			if (form == 2)
			{
				// Fascination acts only on turns divisible by 10, and only while power is below
				// the maximum, so power never rises past getMaxPower.
				if (map.turn % 10 == 0)
				{
					if (map.overmind.power < map.overmind.getMaxPower()) {
						map.overmind.power++;
						if (map.overmind.power > map.overmind.getMaxPower()) map.overmind.power = map.overmind.getMaxPower();
						map.addMessage("You gain 1 power from Fascination", 0.4, true, null);
					}
				}
			}

			// Paranoid Delusions applies the same 0.05 shadow gain as Masochism, but to every UA
			// except the chosen one, whether commandable or not.
			if (form == 5) {
				foreach (Unit unit in location.units)
				{
					UA ua = unit as UA;
					if (ua != null && ua != map.awarenessManager.getChosenOne())
					{
						ua.person.shadow += 0.05;
						if (ua.person.shadow > 1)
						{
							ua.person.shadow = 1;
						}
					}
				}
			}
		}

		public override bool hasHexView()
		{
			return true;
		}
		public override Sprite hexViewSprite()
		{
			return map.world.iconStore.fadedMadnessUpsidedown;
		}

		public override string getDesc()
		{
			string currentEffect = getDescInner();
			return "This location has suffered a massive outbreak of madness, and the populace is now in a state of mental devastation.\n\n"+currentEffect;
		}

		/// <summary>
		/// Used by getDesc and by Pr_Madness's crisis message. Any index outside 0 to 5 returns an
		/// empty string.
		/// </summary>
		public string getDescInner()
		{
			string currentEffect = "";
			if (form == 0)
			{
				currentEffect = "Catatonia: This location suffers greatly reduced prosperity and security, and decreased food production";
			}
			if (form == 1)
			{
				currentEffect = "Masochism: Non-Chosen One heroes spending time in this location gain shadow per turn";
			}
			if (form == 2)
			{
				currentEffect = "Fascination: Increases your power by 1 every 10 turns";
			}
			if (form == 3)
			{
				currentEffect = "Psychotics: Population decreased, death increased. Reduced security";
			}
			if (form == 4)
			{
				currentEffect = "Hypochondria: Prosperity Decreased, Quarantine and Plague Immunity appear";
			}
			if (form == 5)
			{
				currentEffect = "Paranoid Delusions: Security Increased. Bandity appears, and hero in this location gains 5% shadow per turn";
			}
			return currentEffect;
		}

		public override string getCrisis()
		{
			return "";
		}

		/// <summary>
		/// Applies one-time effects. Forms 0 to 2 change nothing here, and a location that is not a
		/// human settlement gets no effect at all.
		/// </summary>
		public void onStart()
		{
			if (location.settlement is SettlementHuman)
			{
				SettlementHuman sh = location.settlement as SettlementHuman;
				if (form == 3)
				{
					// Keeps 75% of the population, rounded down, but never less than 1: 10 becomes
					// 7, and 1 stays 1.
					sh.population = System.Math.Max(1, (int)(sh.population * 0.75));
					Property.addToPropertySingleShot("Madness", Property.standardProperties.DEATH, 100, this.location);
				}
				if (form == 4)
				{
					Pr_Quarantine quar = new Pr_Quarantine(location);
					// The new quarantine here and the new bandity under form 5 both start at
					// charge 50.
					quar.charge = 50f;
					location.properties.Add(quar);
					Property.addToPropertySingleShot("Madness", Property.standardProperties.PLAGUE_IMMUNITY, 100, this.location);
				}
				if (form == 5)
				{
					Pr_Bandity bandity = new Pr_Bandity(location);
					bandity.charge = 50f;
					location.properties.Add(bandity);
				}
			}
		}

		public override bool canTriggerCrisis()
		{
			return true;
		}

		/// <summary>
		/// Only Catatonia (-0.75) and Hypochondria (-0.65) change prosperity; every other form
		/// gives 0.
		/// </summary>
		public override double getProsperityInfluence()
		{
			if (form == 0) {
				return -0.75;
			}
			if (form == 4)
			{
				return -0.65;
			}
			return 0;
		}
		public override int getFoodGeneratedFlat()
		{
			if (form == 0)
			{
				return -50;
			}
			return 0;
		}
		/// <summary>
		/// Catatonia gives -10, Psychotics -2 and Paranoid Delusions +5; every other form falls
		/// back to the base class.
		/// </summary>
		public override int getSecurityChange(SettlementHuman hum)
		{
			if (form == 0)
			{
				return -10;
			}
			if (form == 3)
			{
				return -2;
			}
			if (form == 5) {
				return 5;
			}
			return base.getSecurityChange(hum);
		}

		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.madnessUpsidedown;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
