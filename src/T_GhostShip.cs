/*
 * Whenever the assigned person's unit is at an ocean or coastal location, this trait reports a
 * profile change of -100000. Elsewhere it reports no change.
 */
namespace Assets.Code {
    public class T_GhostShip:Trait {

        public int turnLastUsed = -1;

        public T_GhostShip() {

        }

        public override string getName() {
            return "Ghost Ship";
        }

        public override string getDesc() {

            return "If at sea or in a coastal location, this unit's profile is always at its minimum.";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override double getProfileChange(double reply) {
            // The reply argument is ignored. The result depends only on where the assigned
            // person's unit currently stands, and a person with no unit always gets 0.
            if(assignedTo.unit != null && (assignedTo.unit.location.isOcean || assignedTo.unit.location.isCoastal)) return -100000;
            return 0;
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
