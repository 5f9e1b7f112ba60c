/*
 * Implements a power that lets the player pick a tag for a hero or an insane ruler to start
 * liking. validTarget refuses chosen ones and requires ordinary plus extreme likes to total under
 * 7. cast gathers tag names the person does not already like, from both the ordinary and the enemy
 * name sets. It opens a scrolling choice dialog handled by a Sel2_ForIdleHands bound to that
 * person. cast itself edits no likes; it only passes the person and the choices to that handler.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_ForIdleHands : Power {

		public P_ForIdleHands( Map map ) : base( map ) { }

		public override string getName() { return "...For Idle Hands"; }
		public override string getDesc() { return "Causes a target hero or insane ruler to begin to like something. This effect is subtle, but can be useful to cause a hero to prefer to accomplish certain tasks, to become greedy or to become more violent and prone to risky actions."; }
		public override string getFlavour() { return "A new passion, a sudden whim. The mind drives us in unpredictable directions."; }
		public override string getRestrictionText() {
			return "Must target a non-Chosen One unit with fewer than 7 likes + extreme likes, or a ruler who is insane";
		}
		public override Sprite getIconFore() { return map.world.iconStore.devilMakesWork; }

		public override bool validTarget( Unit unit ) {
			// Only UA units qualify; any other unit is refused even if it has a person.
			if ( unit is UA ua ) {
				foreach ( Trait t in ua.person.traits ) {
					if ( t is T_ChosenOne ) return false;

				}
				// Ordinary and extreme likes count together: 4 and 3 make 7, which fails the
				// under-7 rule.
				int likeCount = unit.person.likes.Count + unit.person.extremeLikes.Count;
				return ( likeCount < 7 );
			}
			return false;
		}
		public override bool validTarget( Location loc ) {
			// Rulers are reached through their location and count only when insane; a location
			// with no person is refused.
			if ( loc.person() != null ) {
				if ( loc.person().isInsane() == false ) {
					return false;
				}
				foreach ( Trait t in loc.person().traits ) {
					if ( t is T_ChosenOne ) return false;

				}
				int likeCount = loc.person().likes.Count + loc.person().extremeLikes.Count;
				return ( likeCount < 7 );
			}
			return false;
		}

		public override int getCost() {
			return map.param.power_IdleHandsCost;
		}

		public override void cast( Location loc ) {
			base.cast( loc );
			if ( loc.person() != null ) {
				Sel2_ForIdleHands sel = new Sel2_ForIdleHands( map, loc.person() );
				List<string> choices = new List<string>();
				// A tag name is offered only if no entry in likes maps to that same name through
				// Tags.getName. Extreme likes are not consulted here.
				foreach ( string s in Tags.names ) {
					bool found = false;
					foreach ( int i in loc.person().likes ) {
						if ( Tags.getName( i ) == s ) {
							found = true;
						}
					}
					if ( found == false ) {
						choices.Add( s );
					}
				}
				// Enemy tag names pass the same filter and are appended after the ordinary ones.
				foreach ( string s in Tags.namesEnemies ) {
					bool found = false;
					foreach ( int i in loc.person().likes ) {
						if ( Tags.getName( i ) == s ) {
							found = true;
						}
					}
					if ( found == false ) {
						choices.Add( s );
					}
				}
				map.world.ui.addBlocker( loc.map.world.prefabStore.getScrollSetText( choices, false, sel, "For Idle Hands", "Choose a tag to make " + loc.person().getName() + " like" ).gameObject );
			}
		}
		/// <summary>
		/// This follows the same flow as the location cast, but reads the person straight off the
		/// unit.
		/// </summary>
		public override void cast( Unit u ) {
			base.cast( u );
			if ( u.person != null ) {
				Sel2_ForIdleHands sel = new Sel2_ForIdleHands( map, u.person );
				List<string> choices = new List<string>();
				foreach ( string s in Tags.names ) {
					bool found = false;
					foreach ( int i in u.person.likes ) {
						if ( Tags.getName( i ) == s ) {
							found = true;
						}
					}
					if ( found == false ) {
						choices.Add( s );
					}
				}
				foreach ( string s in Tags.namesEnemies ) {
					bool found = false;
					foreach ( int i in u.person.likes ) {
						if ( Tags.getName( i ) == s ) {
							found = true;
						}
					}
					if ( found == false ) {
						choices.Add( s );
					}
				}
				map.world.ui.addBlocker( u.map.world.prefabStore.getScrollSetText( choices, false, sel, "For Idle Hands", "Choose a tag to make " + u.person.getName() + " like" ).gameObject );
			}
		}
	}
}
