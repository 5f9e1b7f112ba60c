/*
 * Defines a LORE challenge that raises the madness property at its location by a fixed parameter
 * amount when it completes. Its menace and profile both read the current madness level, so the
 * challenge draws more notice the madder the place already is. Progress each turn comes from the
 * acting agent's Lore stat.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System;
using System.Linq;

namespace Assets.Code
{
    public class Ch_DriveWordOfMouth : Challenge
    {
        /// <summary>
        /// Menace is half the current madness level, so madness 60 gives 30.
        /// </summary>
        public override double getMenace()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.MADNESS) / 2.0;
        }

        public Ch_DriveWordOfMouth(Location loc)
            : base(loc)
        {

        }

        public override string getName()
        {
            return "Drive Word of Mouth";
        }

        public override string getCastFlavour()
        {
            return "The unhinged and demented characters of Iastur's tales grow with every retelling, " +
                "the oral history of worlds beyond those of mankind, beyond even this mortal universe, " +
                "squiriming their way like worms into the thoughts of the listeners"; 
        }

        public override string getDesc()
        {
            return "Increases by " + map.param.ch_driveWordOfMouth.ToString() + " the level of <b>madness</b> in this location by accelerating the effects of the Laughing King's Tome"; 
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Profile is the full madness level, twice the menace, so madness 60 gives 60.
        /// </summary>
        public override double getProfile()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.MADNESS);
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        public override int getCompletionMenace()
        {
            return 10; 
        }

        /// <summary>
        /// Lore below 1 is raised to 1, so an agent with 0 Lore still makes 1 point of progress per
        /// turn. The same clamped value is logged in msgs when a list is supplied, and it is also
        /// the value returned.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));

            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 25;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.madness;
        }

        public override int isGoodTernary()
        {
            return -1; 
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override int getSimplificationLevel() { return 0; }

        /// <summary>
        /// Adds map.param.ch_driveWordOfMouth to madness once, as a single-shot property change
        /// labelled with the agent's name. valid and validFor both return true, so no condition is
        /// checked before the change.
        /// </summary>
        public override void complete(UA u)
        {
            Property.addToPropertySingleShot(u.getName() + " challenge completion", Property.standardProperties.MADNESS, map.param.ch_driveWordOfMouth, location);
        }
        public override bool valid()
        {
            return true; 
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
