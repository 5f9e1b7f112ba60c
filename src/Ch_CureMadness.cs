/*
 * Defines a Lore challenge that lowers its location's MADNESS standard property by 25 when
 * completed. Its menace and profile both scale with the current madness level, so a more maddened
 * location makes the challenge more visible while it is underway.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_CureMadness : Challenge
    {
        public Ch_CureMadness(Location loc) : base(loc)
        {
        }

        public override double getMenace()
        {
            // Menace is half the madness level; for example, madness 60 gives menace 60 / 2 = 30.
            return location.getStandardPropertyLevel(Property.standardProperties.MADNESS) / 2;
        }

        public override string getName()
        {
            return "Cure Madness";
        }


        public override string getDesc()
        {
            return "Reduces the level of <b>madness</b> in this location";
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }


        public override double getProfile()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.MADNESS);
        }


        public override int getCompletionProfile()
        {
            return 3;
        }


        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            }
            // Progress each turn equals the lore stat with a floor of 1, so a unit with zero or
            // negative lore still advances. The same value is added to msgs for display when a
            // list is supplied.
            return System.Math.Max(1, unit.getStatLore());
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
            return 1;
        }

        public override bool validFor(UA ua)
        {

            return true;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }


        public override void complete(UA u)
        {
            // Applies a one-off change of -25 to madness at this location, labelled with the
            // completing unit's name.
            Property.addToPropertySingleShot(u.getName()+ " challenge completion",Property.standardProperties.MADNESS, -25,location);
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }
        public override int[] buildNegativeTags()

        {
            // Disease and madness are the negative tags, and the positive list above is empty.
            return new int[] { Tags.DISEASE, Tags.MADNESS };
        }
    }
}
