/*
 * Implements a power that targets a hero, or a location's ruler, carrying an I_LaughingTome item.
 * It moves every ordinary like and dislike into the matching extreme list. The unit and location
 * casts do the same work on whichever person they find.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_Fascinate : Power {

		public P_Fascinate( Map map ) : base( map ) { }
		public override string getName() { return "Fascinate"; }
		public override string getDesc() { return "Amplifies the personality of a character (hero or ruler) holding the Laughing Tome, turning ordinary likes and dislikes into extreme likes or dislikes."; }
		public override Sprite getIconFore() { return map.world.iconStore.fascinate; }

		public override bool validTarget( Unit unit ) {
			if ( unit.person != null ) {
				// One tome anywhere among the person's items is enough; a unit without a person is
				// refused.
				foreach ( Item i in unit.person.items ) {
					if ( i is I_LaughingTome ) {
						return true;
					}
				}
			}
			return false;
		}
		public override bool validTarget( Location loc ) {
			if ( loc.person() != null ) {
				foreach ( Item i in loc.person().items ) {
					if ( i is I_LaughingTome ) {
						return true;
					}
				}
			}
			return false;
		}

		public override int getCost() {
			return map.param.power_fascinateCost;
		}

		public override void cast( Unit unit ) {
			base.cast( unit );
			Person person = unit.person;
			// The cast returns early if there is no person, after the base cast has already run.
			if ( person == null ) return;

			// Entries are appended to the extreme list before the ordinary list is cleared, so
			// each one is moved rather than lost. A person with likes [a, b] and no extreme likes
			// ends with extreme likes [a, b] and no likes.
			person.extremeHates.AddRange( person.hates );
			person.hates.Clear();
			person.extremeLikes.AddRange( person.likes );
			person.likes.Clear();
		}

		public override void cast( Location loc ) {
			base.cast( loc );
			Person person = loc.person();
			if ( person == null ) return;

			person.extremeHates.AddRange( person.hates );
			person.hates.Clear();
			person.extremeLikes.AddRange( person.likes );
			person.likes.Clear();
		}
		public override string getFlavour() { return "The constant maddening dreams provoked by the Laughing Tome do not always change the mind of the reader, sometimes they amplify it, reinforcing existing beliefs and personality traits, until the person is a groteseque caricature of the person they once were. Recognisable, yet utterly alien, now that their worst flaws are their new constant obsessions."; }

		public override string getRestrictionText() {
			return "Must be cast on a unit or ruler carrying the Laughing Tome";
		}
	}
}
