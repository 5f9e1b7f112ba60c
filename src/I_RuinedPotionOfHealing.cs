/*
 * Common trap item that looks like a healing potion. On a combat round where its owner is damaged
 * enough, it removes itself from their items and deals item_ruinedPotionOfHealingEffect damage
 * instead of healing, never taking HP below 1.
 */
using System;

namespace Assets.Code
{
    public class I_RuinedPotionOfHealing : Item
    {
        public I_RuinedPotionOfHealing(Map map) : base(map)
        {
        }

        public override String getName() 
        {
            return "Ruined Potion of HP";
        }

           
        public override String getShortDesc()
        {
            return "While it appears to be a potion of healing, this potion will harm the drinker. Automatically causes " + map.param.item_ruinedPotionOfHealingEffect + " HP of damage if the user tries to use it as a healing potion (cannot kill target)";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_ruinedPotionOfHealing;
        }
        public override int getLevel()
        {
            return LEVEL_COMMON;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
        public override void onCombatRound(BattleAgents battleAgents, UA me, UA them)
        {
            // Uses the same trigger as the healing potions: HP below half the maximum, or at least
            // the effect amount below it. Unlike those potions, it has no check that the unit is
            // alive.
            if (me.hp < me.maxHp / 2 || me.hp <= me.maxHp - map.param.item_ruinedPotionOfHealingEffect)
            {
                for (int i = 0; i < me.person.items.Length; i++)
                {
                    if (me.person.items[i] == this)
                    {
                        me.person.items[i] = null;
                        me.hp -= map.param.item_ruinedPotionOfHealingEffect;
                        // Any HP at or below zero becomes 1: HP 3 with an effect of 5 gives -2,
                        // which is raised to 1.
                        if (me.hp <= 0) me.hp = 1;
                        if (battleAgents.getGraphical() != null)
                        {
                            battleAgents.getGraphical().addMsg(me.getName() + " uses " + getName() + " (-" + map.param.item_ruinedPotionOfHealingEffect + " HP)", new UnityEngine.Color(0.7f, 0.2f, 0.2f));
                        }
                    }
                }
            }
        }
    }
}
