/*
 * Base contract for a click-targeting mode: display name and description, click and cancel
 * handling, and target tests for units and for hexes.
 */
namespace Assets
{
    namespace Code
    {
        public abstract class Selector
        {
            public abstract string getName();
            public abstract string getDesc();
            public abstract void onClick(Hex targetHex, Unit targettedUnit);
            public abstract void cancel();
            public abstract bool canTarget(Unit u);
            public abstract bool canTarget(Hex hex);
        }
    }
}
