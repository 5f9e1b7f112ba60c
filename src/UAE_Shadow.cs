/*
 * Defines a commandable agent bound to a parent person. At creation it copies the parent's base
 * stats plus each trait's stat changes, along with the first name and house. Each turn, in a hex
 * with purity above 0.5, it loses one hit point unless the parent's unit is nearby. The stored
 * parent feeds the name, the rule text and the per-turn checks.
 */
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Shadow : UAE
    {
        /// <summary>
        /// The person this shadow mirrors; it is read every turn and for the display name.
        /// </summary>
        public Person parent;

        public UAE_Shadow(Location loc, Society sg, Person parent) : base(loc, sg)
        {
            this.parent = parent;

            this.person.shadow = 1.0;

            this.person.stat_might = parent.stat_might;
            this.person.stat_command = parent.stat_command;
            this.person.stat_intrigue = parent.stat_intrigue;
            this.person.stat_lore = parent.stat_lore;

            // Trait modifiers are summed into the copied stats once, so later changes to the
            // parent's traits do not reach the shadow.
            foreach(Trait t in parent.traits)
            {
                this.person.stat_might += t.getMightChange();
                this.person.stat_command += t.getCommandChange();
                this.person.stat_intrigue += t.getIntrigueChange();
                this.person.stat_lore += t.getLoreChange();
            }

            this.person.firstName = parent.firstName;
            this.person.house = parent.house;
        }

        public override void turnTickInner(Map map)
        {
            base.turnTickInner(map);

            // Drain is considered only when purity exceeds 0.5 and the parent has no unit or that
            // unit stands in another location.
            if(location.hex.purity > 0.5 && (parent.unit == null || parent.unit.location != this.location))
            {
                bool reliefPresent = false;
                if(parent.unit != null)
                {
                    // A step distance below 2 means an adjacent location. A parent unit one step
                    // away gives 1 < 2, so no HP is lost.
                    reliefPresent = map.getStepDist(this.location, parent.unit.location) < 2;
                }

                if(reliefPresent == false)
                {
                    // At one HP per turn, a shadow with hp 3 dies on the third unrelieved turn.
                    // The return skips the parent-death hint.
                    hp--;
                    if (hp <= 0)
                    {
                        die(map, "Lost touch with " + parent.getFullName());
                        return;
                    }
                }
            }

            // The hint is popped on every turn the shadow survives while its parent is dead.
            if (parent.isDead)
            {
                map.hintSystem.popHint(HintSystem.hintType.SHADOW_DEAD_PARENT);
            }
        }

        public override string getName()
        {
            return parent.getFullName() + "'s Shadow";
        }

        public override bool isCommandable()
        {
            return true;
        }

        public override string getSpecialRuleDesc()
        {
            return "Loses 1HP per turn if not in >50% shadow or in same or neighbouring location to " + parent.getFullName();
        }

        public override Color getSpecialColor()
        {
            return new Color(0.7f, 0, 0.8f);
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.agent_shadow;
        }
    }
}
