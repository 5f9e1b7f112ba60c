/*
 * Common consumable that heals its owner by item_potionOfLesserHealingEffect during a combat round
 * once they are damaged enough. It uses itself up and caps HP at the maximum.
 */
using System;

namespace Assets.Code
{
    public class I_PotionOfLesserHealing : Item
    {
        public I_PotionOfLesserHealing(Map map) : base(map)
        {
        }

        public override String getName() 
        {
            return "Potion of Lesser Healing";
        }

           
        public override String getShortDesc()
        {
            return "Various fluids, lightly magical in nature, which when drunk produce an immediate healing effect. Automatically heals " + map.param.item_potionOfLesserHealingEffect + " HP at the start of the unit's combat round if the unit is sufficiently damaged.";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_potionOfLesserHealing;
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
            // Requires a living unit with positive HP and maximum. HP must also be below half the
            // maximum (integer division) or at least the heal amount below it. With max 20 and a
            // heal of 5, HP 15 drinks and HP 16 waits, since the potion would overheal.
            if (me.hp > 0 && !me.isDead && me.maxHp > 0 && (me.hp < me.maxHp/2 || me.hp <= me.maxHp - map.param.item_potionOfLesserHealingEffect))
            {
                for(int i = 0; i < me.person.items.Length; i++)
                {
                    if(me.person.items[i] == this)
                    {
                        // The slot is cleared before healing, so later rounds no longer find the
                        // potion.
                        me.person.items[i] = null;
                        me.hp += map.param.item_potionOfLesserHealingEffect;
                        if (me.hp > me.maxHp) me.hp = me.maxHp;
                        if (battleAgents.getGraphical() != null)
                        {
                            battleAgents.getGraphical().addMsg(me.getName() + " uses " + getName() + " (+" + map.param.item_potionOfLesserHealingEffect + " HP)", new UnityEngine.Color(0.3f, 0.7f, 0.2f));
                        }
                    }
                }
            }
        }
    }
}
