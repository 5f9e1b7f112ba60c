/*
 * Abstract base for a modifier attached to one side of a BattleArmy; subclasses supply the name,
 * description and icon, and may override the lethality delta (default 0, no change) and turnTick
 * (default true).
 */
using UnityEngine;

namespace Assets.Code
{
    public abstract class BattleEffect
    {
        public BattleArmy battle;
        public Map map;

        public BattleEffect(BattleArmy battle)
        {
            map = battle.map;
            this.battle = battle;
        }

        public virtual bool turnTick()
        {
            return true;
        }

        public Sprite getIconBack()
        {
            return map.world.textureStore.clear;
        }

        public virtual double getLethalityDelta()
        {
            return 0.0;
        }

        /// <summary>
        /// begin and end write into bufferedMessages rather than messages, so the notice appears in
        /// the log produced by the battle's next cycle.
        /// </summary>
        public virtual void begin()
        {
            battle.bufferedMessages.Add("<color=#00ffccff>Battle Effect begins: " + getName() + " </color>");
        }

        public virtual void end()
        {
            battle.bufferedMessages.Add("<color=#00ccffff>Battle Effect ends: " + getName() + " </color>");
        }

        public abstract string getName();
        public abstract string getShortDesc();
        public abstract Sprite getIconFore();
    }
}
