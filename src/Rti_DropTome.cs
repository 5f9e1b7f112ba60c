/*
 * Turns a carried laughing tome into a property at a location. Completing the ritual takes every
 * laughing tome out of the agent's item slots and adds a Pr_LaughingTome where the agent stands.
 * validFor returns true for any agent, and progress is a flat 1 per turn against a complexity of
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Code {
    public class Rti_DropTome : Ritual {


        public Rti_DropTome(Location loc) : base(loc) {
        }


        public override string getName() {
            return "Place Tome";
        }


        public override string getDesc() {
            return "Places the Laughing King's Tome here to begin spreading madness to the location. It will cause an increase of " + map.param.item_laughingKingTomeMadnessToLocation + " points of <b>madness</b> per turn while present. When placed, it will remain until a hero binds it, at which point you must either steal it back or allow them to use it against you and your agents.";
        }

        public override string getRestriction()
        {
            return "";
        }

        public override double getProfile() {
            return 0;
        }

        public override double getMenace() {
            return 0;
        }

        public override string getCastFlavour() {
            return "The Tome passes from hand-to-hand, with those able to read it sharing its peculiar and abnormal stories with their friends and families. It is oddly captivating, and for some reason the stories it tells are impossible to drive from your mind once you hear them. Little escape exists, not in prayer, not in alcohol, not in sleep. Not while the Tome is still nearby.";
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs) {

            if (msgs != null) msgs.Add(new ReasonMsg("Base", 1));
            // A flat rate that ignores stats, so every agent progresses at the same speed.
            return 1;
        }

        public override double getComplexity() {
            return 1;
        }

        public override int getCompletionMenace()
        {
            // Completion adds menace of 10 and profile of 5, while the ongoing menace and profile
            // are 0.
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override bool validFor(UA ua) {
            return true;
        }

        public override Sprite getSprite() {
            return map.world.iconStore.i_laughingTome;
        }

        public override int isGoodTernary() {
            return -1;
        }

        public override void complete(UA u) {
            // Clears every slot holding a tome, so an agent carrying two loses both while only one
            // property is added.
            for (int i = 0; i < u.person.items.Length; i++) {
                if (u.person.items[i] is I_LaughingTome) {
                    u.person.items[i] = null;
                }
            }

            // The property is placed at the agent's current location and starts with a charge of
            // 100.
            Property p = new Pr_LaughingTome(u.location);
            p.charge = 100;
            u.location.properties.Add(p);
        }


        public override bool valid() {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] {  };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
