/*
 * Single-use rare item that, during combat, fills the owner's first empty or dead minion slot with
 * a new skeleton warrior and then removes itself from the owner's items.
 */
using System;

namespace Assets.Code
{
    public class I_PortableSkeleton : Item
    {
        public I_PortableSkeleton(Map map):base(map)
        {
        }

        public override String getName()
        {
            return "Portable Skeleton";
        }

           
        public override String getShortDesc()
        {
            return "Bones are surprisingly light, when dried, and a skeleton can be folded up quite tightly. Deploys a Skeleton Warrior minion into an empty minion slot when in combat (single use item, can replace a dead minion).";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.textureStore.minion_skeleton;
        }
        public override int getLevel()
        {
            return LEVEL_RARE;
        }
        public override int getMorality()
        {
            return MORALITY_EVIL;
        }
        /// <summary>
        /// Runs each combat round. Slots are checked in order, and only the first free one is
        /// filled before the method returns. If every slot holds a living minion, nothing happens
        /// and the item is kept for a later round. With minions [alive, dead, null], slot 1 is
        /// replaced.
        /// </summary>
        public override void onCombatRound(BattleAgents battleAgents, UA me, UA them)
        {
            for (int i = 0; i < me.minions.Length; i++)
            {
                if (me.minions[i] == null || me.minions[i].isDead)
                {
                    me.minions[i] = new M_SkeletonWarrior(me.map);
                    if (battleAgents.getGraphical() != null)
                    {
                        battleAgents.getGraphical().addMsg(me.getName() + " uses " + getName(), new UnityEngine.Color(0.3f, 0.7f, 0.2f));
                    }
                    for (int j = 0; j < me.person.items.Length; j++)
                    {
                        // Clears every slot that holds this item, so it cannot fire again.
                        if (me.person.items[j] == this)
                        {
                            me.person.items[j] = null;
                        }
                    }
                    return;
                }
            }
        }
    }
}
