/*
 * When the holder's unit moves into an ocean location, refunds one move by decrementing
 * movesTaken. This happens only if the change in hex x plus the change in hex y is positive.
 * turnLastUsed limits the refund to once per map turn.
 */
using System.Linq;

namespace Assets.Code
{
    public class T_WithTheWind : Trait
    {
        /// <summary>
        /// Starts at -1, so it blocks nothing until the first refund, as long as map.turn never
        /// equals -1.
        /// </summary>
        public int turnLastUsed = -1;
        public T_WithTheWind()
        {
        }

        public override string getName()
        {
            return "With the Wind";
        }

        public override string getDesc()
        {
            return "When moving South or West into an ocean location (from any location), gain an extra move once per turn.";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void onMove(Location current, Location dest)
        {
            base.onMove(current, dest);
            if (!dest.isOcean)
            {
                return;
            }
            // The check reads the turn from the origin's map, and the refund records it from the
            // destination's map.
            if (current.map.turn == this.turnLastUsed)
            {
                return;
            }

            // Example: moving from hex (3,4) to (4,4) gives 1 and qualifies. Moving from (4,3) to
            // (3,4) sums to 0 and does not.
            int diff = dest.hex.x - current.hex.x;
            diff += dest.hex.y - current.hex.y;
            if (diff > 0 && this.assignedTo.unit!=null)
            {
                // Lowering movesTaken returns one move to the unit for this turn.
                this.assignedTo.unit.movesTaken--; //unmove
                this.turnLastUsed = dest.map.turn;
            }
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
