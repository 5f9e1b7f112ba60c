/*
 * Lore-based challenge in which one unit clears all shadow from another hero. It is valid while
 * the target is alive, is not commandable, and has shadow strictly between 0.2 and 1. The target
 * itself and units above 0.8 shadow cannot take it. Utility adds bonuses for a friend or for a
 * low-menace UAG target, both damped by the helper's own shadow. The positive tag carries the
 * target person's index plus 10000, the same value checked in the friend test.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// A challenge that lets you redeem a hero from shadow, removing sin
    /// </summary>
    public class Ch_SaveHero : Challenge
    {
        public UA hero;

        public Ch_SaveHero(Location loc, UA other) : base(loc)
        {
            hero = other;
            // Builds a per-hero tag, so person index 7 gives 10007, next to the cooperation tag.
            internalTagsPos = new int[] { Tags.COOPERATION, hero.person.index + 10000 };
        }

        override public string getName()
        {
            return "Redeem " + hero.getName();
        }

        override public string getDesc()
        {
            return "Remove shadow from target hero";
        }

        override public double getProfile()
        {
            return 70;
        }
        override public double getMenace()
        {
            return 0;
        }

        override public Sprite getSprite()
        {
            return hero.getPortraitForeground();
        }

        override public challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override bool validFor(UA ua)
        {
            // A hero cannot redeem itself. Helpers above 0.8 shadow are also refused, while
            // exactly 0.8 is allowed.
            if(ua == hero)
            {
                return false;
            }
            else if(ua.person.shadow > 0.8)
            {
                return false;
            }
            return true;
        }

        override public bool valid()
        {
            if (hero.isDead)
                return false;
            // Bounds are strict, so shadow of exactly 0.2 or exactly 1 makes the challenge
            // invalid.
            return (hero.person.shadow > 0.2 && hero.person.shadow < 1 && hero.isCommandable() == false);
        }
        
        public override double getUtility(UA ua, List<ReasonMsg> msgs = null)
        {
            double utility = base.getUtility(ua, msgs);

            // Each bonus is 30 * (1 - shadow²), so helper shadow 0 gives 30 and shadow 0.5 gives
            // 22.5. This first bonus needs a positive preference for the target's tag.
            if (ua.person.getPreferenceLevel(hero.person.index + 10000) > 0)
            {
                utility += (30 * (1 - System.Math.Pow(ua.person.shadow, 2)));
                if(msgs != null)
                    msgs.Add(new ReasonMsg("Friend in danger", (30 * (1 - System.Math.Pow(ua.person.shadow, 2)))));
            }
            // The second bonus applies only when the target is a UAG with menace under 30, and the
            // two bonuses can stack to 60.
            if((hero is UAG) && (hero as UAG).menace < 30)
            {
                utility += (30 * (1 - System.Math.Pow(ua.person.shadow, 2)));
                if (msgs != null)
                    msgs.Add(new ReasonMsg("Hero in danger", (30 * (1 - System.Math.Pow(ua.person.shadow, 2)))));
            }
            
            return utility;
        }

        override public int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return (System.Math.Max(1, unit.getStatLore()));
        }
        
        override public double getComplexity()
        {
            return 20;
        }
        public override int getSimplificationLevel()
        {
            return 0;
        }

        override public void complete(UA u)
        {
            // Shadow is set to 0 outright rather than reduced by a step.
            hero.person.shadow = 0;
            map.addUnifiedMessage(u, hero, "Hero Redeemed", u.getName() + " gone through the rituals and observances required to redeem the soul of one who is falling into shadow, and has cleansed "+hero.getName()+" of shadow", UnifiedMessage.messageType.HERO_REDEEMED_BY_ALLY, false);
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.SHADOW, Tags.GOLD, Tags.CRUEL };
        }
    }
}
