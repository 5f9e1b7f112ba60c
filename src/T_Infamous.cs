/*
 * The static applyEffects method takes the defeated agent. It halves both menace and profile of
 * every commandable agent whose menace and profile are each below half of the defeated agent's. It
 * then lowers the overmind's temporary panic change by 0.01 per 3 menace of the defeated agent,
 * never pushing it below -0.5.
 */
namespace Assets.Code {
    public class T_Infamous : Trait
    {
        public T_Infamous() {

        }

        public override string getName() {
            return "Infamous";
        }

        public override string getDesc() {

            return "When killed by a hero this agent can reduce the <b>profile and menace</b> of all other agents with less than half its profile and menace. It also temporarily reduces <b>world panic</b> proportionally to the agent's menace";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override int[] getTags() {
            return new int[] { };
        }

        public static void applyEffects(UA defeat) {
            foreach (Unit u in defeat.map.units) {
                if (u is UA && u.isCommandable()) {
                    UA ua = u as UA;
                    // Both conditions must hold. With a defeated menace of 40 and profile of 60,
                    // an agent at 16 menace and 24 profile drops to 8 and 12, but one at 16 menace
                    // and 35 profile is untouched.
                    if (ua.menace < defeat.menace / 2 && ua.profile < defeat.profile / 2) {
                        ua.setMenace(ua.menace / 2, true);
                        ua.setProfile(ua.profile / 2, true);
                    }
                }
            }

            // A value already below -0.5 gets no further reduction. Otherwise, menace 30 lowers it
            // by 0.1: from -0.45 that gives -0.55, which is then clamped to -0.5.
            if (defeat.map.overmind.panicTemporaryChange < -0.5) {
                return;
            }
            defeat.map.overmind.panicTemporaryChange -= (defeat.menace / 3) * 0.01;
            if (defeat.map.overmind.panicTemporaryChange < -0.5) {
                defeat.map.overmind.panicTemporaryChange = -0.5;
            }
        }

    }
}
