/*
 * An NPC-only ritual driven by a T_TheHunger trait. The hunger's strength raises the utility
 * score, the ritual stays valid only while that strength is above zero, and completion resets it
 * to zero. Completing raises the caster's shadow and the settlement's shadow, each capped at 1,
 * and adds menace from map parameters. For a UAEN_Vampire caster, one person at the location is
 * picked at random and given a new T_TheHunger if they lack one. Otherwise the message reports
 * feeding on the general population.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Rt_Feed : Ritual
    {
        /// <summary>
        /// The hunger trait handed in by the constructor. Its strength drives utility and validity,
        /// and complete resets it.
        /// </summary>
        public T_TheHunger call;
        public UA caster;

        public Rt_Feed(Location loc, UA parent, T_TheHunger call) : base(loc)
        {
            caster = parent;
            this.call = call;
        }

        public override string getName()
        {
            return "Feed";
        }
        
        public override string getCastFlavour()
        {
            return "The enemy is insidious, the cult slips in past even the most vigilant and watchful guards, and an atmosphere of suspicion and paranoia arises. Anyone could be a suspect, and any clues found will be taken as certain proof, as long as a few subtle magics are used to fascinate the investigators and further their fears and biases.";
        }

        public override string getDesc()
        {
            return "Human-only action, unable to be employed by agents";
        }

        public override string getRestriction()
        {
            return "";
        }
        public override double getProfile()
        {
            return 10;
        }
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double u = base.getUtility(ua, msgs);

            // The hunger's strength is added one for one to the base utility.
            u += call.strength;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Strength of the Hunger", call.strength));
            }
            // The penalty grows with how little shadow the person has. For example, strength 60,
            // shadow 0.25 and a resistance parameter of 40 give base + 60 − 0.75 × 40 = base + 30.
            // A fully shadowed person (shadow 1) pays no penalty.
            u -= (1 - ua.person.shadow) * ua.map.param.mg_theHungerNonShadowResistance;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Light in Soul", -1 * (1 - ua.person.shadow) * ua.map.param.mg_theHungerNonShadowResistance));
            }
            return u;
        }
        public override double getMenace()
        {
            return 0;
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }
            return Math.Max(1, unit.getStatIntrigue());
        }
        public override double getComplexity()
        {
            return 1;
        }
        public override int getCompletionMenace()
        {
            return 0;
        }
        public override int getCompletionProfile()
        {
            return 0;
        }
        public override bool validFor(UA ua)
        {
            // Units the player can command are excluded, so only AI-run units feed.
            if (ua.isCommandable())
            {
                return false;
            }

            // The location must hold a human settlement; any other settlement type, or none, is
            // refused.
            if (ua.location.settlement is SettlementHuman == false)
            {
                return false;
            }

            // A fully shadowed settlement is eligible only once the hunger reaches 150. For
            // example, strength 149 there returns false, while 150 goes on to the final strength
            // check.
            if (ua.location.settlement.shadow == 1 && call.strength < 150)
            {
                return false;
            }

            return call.strength > 0;
        }

        public override bool npcOnly()
        {
            return true;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.theHunger;
        }
        public override int isGoodTernary()
        {
            return 1;
        }

        public override void complete(UA cast)
        {
            // Zeroing strength makes valid and validFor false until the hunger builds up again.
            call.strength = 0;

            // Personal shadow gains a fixed amount from map parameters and is clamped so it never
            // exceeds 1.
            cast.person.shadow += map.param.mg_theHungerPersonalShadowGain;
            if (cast.person.shadow > 1)
            {
                cast.person.shadow = 1;
            }

            // Settlement shadow is raised and clamped to 1 in the same way. validFor has already
            // required a human settlement here.
            cast.location.settlement.shadow += map.param.mg_theHungerLocationShadowGain;
            if (cast.location.settlement.shadow > 1)
            {
                cast.location.settlement.shadow = 1;
            }

            cast.addMenace(map.param.mg_theHungerMenace);

            // Only vampires spread the hunger; any other caster falls through to the generic
            // population message.
            if (cast is UAEN_Vampire)
            {
                int candidateCount = 0;
                Person chosen = null;
                // Reservoir sampling: the k-th eligible candidate replaces the current pick with
                // chance 1/k, so each of n candidates ends up chosen with chance 1/n without
                // building a list. With three candidates, the first is always taken, the second
                // replaces it half the time, and the third replaces the pick one time in three.
                foreach (Unit u in cast.location.units)
                {
                    // Candidates are non-commandable UAG units other than the awareness manager's
                    // chosen one. Units already carrying T_TheHunger are filtered out just below.
                    if ((u is UAG) && u != map.awarenessManager.getChosenOne() && !u.isCommandable())
                    {
                        bool good = true;
                        foreach (Trait t in u.person.traits)
                        {
                            if (t is T_TheHunger)
                            {
                                good = false;
                                break;
                            }
                        }
                        if (good)
                        {
                            candidateCount++;
                            if (Eleven.random.Next(candidateCount) == 0)
                            {
                                chosen = u.person;
                            }
                        }

                    }
                }
                // The location's own person enters the same sampling as one more candidate. Its
                // traits are not checked here, so it may be picked even if it already has the
                // hunger.
                if (cast.location.person() != null)
                {
                    candidateCount++;
                    if (Eleven.random.Next(candidateCount) == 0)
                    {
                        chosen = cast.location.person();
                    }
                }

                if (chosen != null)
                {
                    // Re-checks the chosen person so the trait is never given twice. The message
                    // below is sent whether or not a new trait was added.
                    bool good = true;
                    foreach (Trait t in chosen.traits)
                    {
                        if (t is T_TheHunger)
                        {
                            good = false;
                            break;
                        }
                    }
                    if (good)
                    {
                        T_TheHunger hunger = new T_TheHunger();
                        chosen.receiveTrait(hunger);
                    }
                    map.addUnifiedMessage(cast, chosen, "The Hunger", cast.getName() + " has succumbed to The Hunger and fed on " + chosen.getName() + ", causing them too to feel The Hunger. As usual, the feeding increases the shadow of this location and leaves a trail of evidence which has caused them to gain menace.",
                        UnifiedMessage.messageType.THE_HUNGER,
                        true, false, false);

                    // Returning here skips the generic population message at the end.
                    return;

                }
            }

            map.addUnifiedMessage(cast, null, "The Hunger", cast.getName() + " has succumbed to The Hunger and fed on some of the population of " + cast.location.getName(true) + ", increasing the shadow of this location, increasing their own shadow, and leaving a trail of evidence which has caused them to gain menace.",
                UnifiedMessage.messageType.THE_HUNGER,
                true, false, false);
        }
        public override bool valid()
        {
            return call.strength > 0;
        }
        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.SHADOW, Tags.CRUEL };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
