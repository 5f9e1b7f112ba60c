using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    public abstract class AbilityUnit : Ability
    {
        /// <summary>
        /// Power is paid before the effect runs, and the unit is marked as having acted only after
        /// it.
        /// </summary>
        public override void cast(Map map, Unit unit)
        {
            map.overmind.power -= getCost();
            World.log("Cast " + ToString() + " " + getName());
            turnLastCast = map.turn;
            castInner(map, unit);
            unit.lastTurnActionTaken = map.turn;
        }
    }
}
