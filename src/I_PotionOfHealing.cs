/*
 * Rare consumable that heals its owner during a combat round once they are damaged enough, then
 * removes itself from their items. The heal amount comes from item_potionOfHealingEffect and is
 * capped at max HP.
 */
using System;

namespace Assets.Code
{
    public class I_PotionOfHealing : Item
    {
        public I_PotionOfHealing(Map map) : base(map)
        {
        }

        public override String getName() 
        {
            return "Potion of Healing";
        }

           
        public override String getShortDesc()
        {
            return "Various fluids, lightly magical in nature, which when drunk produce an immediate healing effect. Automatically heals " + map.param.item_potionOfHealingEffect + " HP at the start of the unit's combat round if the unit is sufficiently damaged.";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_potionOfLesserHealing;
        }
        public override int getLevel()
        {
            return LEVEL_RARE;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
        public override void onCombatRound(BattleAgents battleAgents, UA me, UA them)
        {
            // Only a living unit with positive HP and a positive maximum can drink.
            if (me.hp > 0 && !me.isDead && me.maxHp > 0)
            {
                // Fires when HP is below half of max HP, using integer division so a max of 9
                // means below 4. It also fires when HP is at least
                // item_potionOfLesserHealingEffect below max. With max 10 and a margin of 3, HP 7
                // triggers and HP 8 does not.
                if (me.hp < me.maxHp / 2 || me.hp <= me.maxHp - map.param.item_potionOfLesserHealingEffect)
                {
                    for (int i = 0; i < me.person.items.Length; i++)
                    {
                        if (me.person.items[i] == this)
                        {
                            me.person.items[i] = null;
                            me.hp += map.param.item_potionOfHealingEffect;
                            // Clamp: HP 7 plus 5 with a max of 10 ends at 10.
                            if (me.hp > me.maxHp) me.hp = me.maxHp;
                            if (battleAgents.getGraphical() != null)
                            {
                                battleAgents.getGraphical().addMsg(me.getName() + " uses " + getName() + " (+" + map.param.item_potionOfHealingEffect + " HP)", new UnityEngine.Color(0.3f, 0.7f, 0.2f));
                            }
                        }
                    }
                }
            }
        }
    }
}
