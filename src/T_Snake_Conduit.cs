/*
 * Single-level trait that adds 2 to the overmind's power whenever its holder completes a
 * Ch_Enshadow, then clamps power to getMaxPower. Other challenge types only run the base handling.
 */
namespace Assets.Code
{
    public class T_Snake_Conduit : Trait
    {
        public T_Snake_Conduit()
        {
        }

        public override string getName()
        {
            return "Conduit";
        }

        public override string getDesc()
        {
            return "Whenever this agent completes an enshadow challenge, gain 2 power (cannot exceed maximum power)";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void completeChallenge(Challenge challenge)
        {
            base.completeChallenge(challenge);

            if (challenge is Ch_Enshadow)
            {
                assignedTo.map.overmind.power += 2.0;
                // For example, with a maximum of 20, power of 19 becomes 20, not 21.
                if (assignedTo.map.overmind.power > assignedTo.map.overmind.getMaxPower())
                {
                    assignedTo.map.overmind.power = assignedTo.map.overmind.getMaxPower();
                }
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
