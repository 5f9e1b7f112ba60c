/*
 * Creates a UAE_Shadow agent from a hero's Person and places it at the hero's location under
 * map.soc_dark. validTarget accepts a UAG that lacks T_ChosenOne, and only while no living
 * UAE_Shadow is in map.units. cast builds the shadow and adds it to both the global unit list and
 * the location's unit list. The cost is fixed at 5.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_SplitShadow : Power
    {
        public P_SplitShadow(Map map) : base(map) { }

        public override string getName() { return "Split Shadow"; }

        public override string getDesc()
        {
            return "Creates a shadow agent, by tearing the shadow off a hero. This shadow can be controlled like an agent, but loses HP every turn it is not near its parent (same location or in adjacent location) or in a location with shadow >50%.";
        }

        public override string getFlavour() { return "Watching a person with no shadow is uncanny, unnerving. The eyes immediately see something is wrong, but can't tell what without thinking about it. Far more terrifying, of course, is seeing a shadow without a person."; }

        public override string getRestrictionText() { return "Must target a non-Chosen-One hero. Only one shadow can exist at one time."; }

        public override Sprite getIconFore() { return map.world.textureStore.agent_shadow; }

        public override bool validTarget(Unit unit)
        {
            if (unit is UAG)
            {
                foreach (Trait t in unit.person.traits)
                {
                    if (t is T_ChosenOne)
                    {
                        return false;
                    }
                }
                foreach (Unit u in map.units)
                {
                    // Dead units are skipped, so a shadow that has died no longer blocks a new
                    // one.
                    if (u.isDead)
                    {
                        continue;
                    }
                    if (u is UAE_Shadow) {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool validTarget(Location loc) { return false; }

        public override int getCost() { return 5; }

        public override void cast(Unit u)
        {
            base.cast(u);
            if (u is UA)
            {
                Person p = ((UA)(u)).person;
                p.level = ((UA)u).person.level;
                // The shadow is given the hero's own Person object rather than a new one.
                UAE_Shadow shadow = new UAE_Shadow(((UA)u).location, map.soc_dark, p);
                // Adding the shadow to map.units is what lets validTarget's scan find it and
                // refuse a second one. Adding it to the location's list places it where the hero
                // stands.
                map.units.Add(shadow);
                shadow.location.units.Add(shadow);

            }
        }
    }
}
