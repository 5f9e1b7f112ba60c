/*
 * Rare evil weapon that poisons targets on any attack dealing HP damage. Its attack hook runs the
 * base attack first. It then either lengthens a poison trait the target already has or gives it a
 * new one lasting item_poisonedDaggerDur turns.
 */
using System;

namespace Assets.Code
{
    public class I_PoisonedDagger : Item
    {
        public I_PoisonedDagger(Map map) : base(map)
        {
        }

        public override String getName() 
        {
            return "Poisoned Dagger";
        }

           
        public override String getShortDesc()
        {
            return "This dagger is carved to allow poison to wick down from a reservoir in the hilt, to seep into any wounds. Any attack by the user which deals HP damage will also inflict poison for " + map.param.item_poisonedDaggerDur + " turns, which reduces all stats by 1";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_poisonedDagger;
        }
        public override int getLevel()
        {
            return LEVEL_RARE;
        }
        public override int getMorality()
        {
            return MORALITY_EVIL;
        }
        public override void launchAttack(BattleAgents battle, UA me, UA them, int dealt, int defBefore)
        {
            base.launchAttack(battle, me, them, dealt,defBefore);
            if (dealt > 0)
            {
                // If the target holds several poison traits, the loop keeps the last one found.
                T_Poisoned poi = null;
                foreach (Trait t in them.person.traits)
                {
                    if (t is T_Poisoned) poi = (T_Poisoned)t;
                }
                if (battle.getGraphical() != null)
                {
                    battle.getGraphical().addMsg(me.getName() + " uses " + getName(), new UnityEngine.Color(0.3f, 0.7f, 0.2f));
                }
                // Durations stack rather than reset: 2 turns left plus a duration of 3 gives 5.
                if (poi != null)
                {
                    poi.turnsLeft += map.param.item_poisonedDaggerDur;
                }
                else
                {
                    poi = new T_Poisoned(map.param.item_poisonedDaggerDur);
                    // The new trait is marked activated before it is handed to the target.
                    poi.activated = true;
                    them.person.receiveTrait(poi);
                }
            }
        }
    }
}
