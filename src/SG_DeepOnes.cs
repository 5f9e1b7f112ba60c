/*
 * A dark monster group, hostile to no unit, built from a starting location, with two randomly
 * tinted colours and a capital index. Its turn only runs the base action-taking loop. Because
 * getActions always returns an empty list, that loop never has an action to pick. The capital hex
 * comes from the stored index, or else from the first location whose society is this group.
 */
using System.Collections.Generic;
using UnityEngine;

// A SocialGroup of Deep-One monsters.

namespace Assets.Code {
    public class SG_DeepOnes : SG_ActionTakingMonster {
        public int capital;
        public double totalIndustry = 0;

        public List<MonsterAction> actions = new List<MonsterAction>();
        public int expandTarget = -1;

        public SG_DeepOnes( Map map, Location start ) : base( map ) {
            name = start.shortName + " Deep Ones";

            // The first colour's channels fall in fixed ranges: red 0 to 0.15, green 0.1 to 0.25
            // and blue 0.25 to 0.7, so it leans towards dark blue.
            float a = ( float ) ( Eleven.random.NextDouble() * 0.15 );
            float b = ( float ) ( Eleven.random.NextDouble() * 0.15 + 0.1  );
            float c = ( float ) ( Eleven.random.NextDouble() * 0.45 + 0.25 );
            if( a + b + c > 2 ) {
                a *= 0.5f;
                b *= 0.5f;
                c *= 0.5f;
            }

            color = new Color( a, b, c );
            a = ( float ) ( Eleven.random.NextDouble() * 0.15 );
            // The second colour uses wider ranges: red 0 to 0.15, green 0.1 to 0.55 and blue 0.25
            // to 1.0.
            b = ( float ) ( Eleven.random.NextDouble() * 0.45 + 0.1 );
            c = ( float ) ( Eleven.random.NextDouble() * 0.75 + 0.25 );
            if( a + b + c > 2 ) {
                a *= 0.5f;
                b *= 0.5f;
                c *= 0.5f;
            }

            color2 = new Color( a, b, c );
            capital = start.index;
        }

        public override bool hasEnthralled() {
            return true;
        }

        public override string getName() {
            return name;
        }

        public override int[] getTags() {
            return new int[] { Tags.DEEPONES };
        }

        public override bool hostileTo( Unit u ) {
            return false;
        }

        public override void turnTick() {
            base.turnTick();
        }

        public override bool isDark() {
            return true;
        }

        public override Hex getCapitalHex() {
            // capital is set from start.index in the constructor, so the search by ownership only
            // runs if capital has since been set to -1.
            if( capital != -1 ) {
                return map.locations[capital].hex;
            }
            foreach( Location loc in map.locations ) {
                if( loc.soc == this ) {
                    return loc.hex;
                }
            }
            return null;
        }

        public override List<MonsterAction> getActions() {
            // The same list object is cleared and returned on every call, so callers always
            // receive a shared, empty list.
            actions.Clear();
            return actions;
        }
    }
}
