/*
 * A might challenge that clears banditry from a location by removing its first Pr_Bandity
 * property. Its profile follows that property's charge, so more banditry gives a higher profile,
 * and the profile is 0 where none remains.
 */
using Assets.Code;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_SlaughterBandits : Challenge
    {
        public Ch_SlaughterBandits(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Slaughter Bandits";
        }

        public override string getDesc()
        {
            return "Remove the banditry modifier in this location.";
        }


        public override string getCastFlavour()
        {
            return "There are times when otherwise useful instruments serve no purpose, when what could have been an effective tool finds itself mis-placed, and must be discarded.";
        }

        public override double getProfile()
        {
            // Only the first banditry property counts; with none, the profile is 0.
            foreach (Property p in location.properties)
            {
                if (p is Pr_Bandity) return p.charge;
            }
            return 0;
        }

        public override double getMenace()
        {
            return 50;
        }

    	public override int getCompletionProfile()
    	{
    		return 5;
    	}

    	public override int getInherentDanger()
        {
            return 2;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.MIGHT;
        }

    	public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
    	{
    		if (msgs != null)
    		{
    			msgs.Add(new ReasonMsg("Stat: Might", Math.Max(1, unit.getStatMight())));
    		}

    		return Math.Max(1, unit.getStatMight());
    	}

    	public override double getComplexity()
    	{
    		return 10;
    	}

    	public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.banditry;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            Property band = null;
            // break stops at the first match, and removal waits until after the loop so the list
            // is not changed while it is being enumerated.
            foreach (Property p in location.properties)
            {
                if (p is Pr_Bandity)
                {
                    band = p;
                    break;
                }
            }
            if(band != null)
            {
                location.properties.Remove(band);
            }
        }

        /// <summary>
        /// valid stays true even without banditry; complete then finds nothing and changes nothing.
        /// </summary>
        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COMBAT, Tags.CRUEL, Tags.DANGER };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
