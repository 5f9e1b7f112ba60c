/*
 * Lets a unit remove a Pr_ArcaneSecret from its location and gain arcane knowledge. Progress per
 * turn follows the unit's lore stat against a fixed complexity of 50. Eligibility depends on
 * whether the secret sits in a library and whether that library is infiltrated. Completion feeds
 * the magical arms race for commandable units, raises or creates the T_ArcaneKnowledge trait, and
 * may cost AI agents sanity for dangerous secrets. AI utility adds a fixed aversion and, for
 * mages, a pull that grows with the arms race.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Code;

namespace Assets.Code
{
    //===========================
    //===========================
    // Ch_LearnSecret
    //===========================
    //===========================
    public class Ch_LearnSecret : Challenge
    {
        /// <summary>
        /// The secret property; its library, teamLocked and dangerousKnowledge fields shape the
        /// rules below.
        /// </summary>
        public Pr_ArcaneSecret secret;

        //============================
        // constructor
        //===========================
        public Ch_LearnSecret (Location loc, Pr_ArcaneSecret sec) : base(loc)
        {
            this.secret = sec;
        }

        public override string getDesc()
        {
            return "Learns the Arcane Secret hidden here, removing it and increasing the user's <b>Arcane Knowledge</b>. Arcane knowledge can be used to increase the mastery of schools of magic, but agents gaining magical power will cause panic in the magical community, and start a magical arms race, as the existing mages attempt to remain the dominant magical force in the world.";   
        }

        public override string getRestriction()
        {
            // The restriction text appears only for library-held secrets; otherwise an empty
            // string is returned.
            if (secret.library != null)
            {
                return "Library must be infiltrated";
            }
            return "";
        }

        public override string getCastFlavour()
        {
            return "The forces which flow through this world can be understood, can be controlled, if one learns their ways. In old tomes and ancient texts we can learn what those who came before us had pieced together of the world's underlying nature, but other ways, far more unsavoury, also exist to gain insights into the arcane.";
        }

        public override double getMenace()
        {
            return 0;
        }

        //============================
        // Challenge type for AI
        //===========================
        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        //============================
        // Name
        //===========================
        public override string getName()
        {
            return "Learn Arcane Secret";
        }

        //============================
        // relative difficulty
        //===========================
        public override double getProfile()
        {
            return 70;
        }

        //============================
        //============================
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Lore", unit.getStatLore()));
            }

            // The message shows the raw lore stat, but progress never drops below 1. A unit with
            // lore 0 is shown 0 yet still advances 1 per turn.
            return Math.Max (1, unit.getStatLore());
        }
        public override double getComplexity()
        {
            return 50;
        }
        //============================
        //============================

        public override Sprite getSprite()
        {
            return map.world.iconStore.arcaneSecret;
        }

        //============================
        //============================
        public override int isGoodTernary()
        {
            // The secret's teamLocked value decides how this challenge is rated.
            return secret.teamLocked;
        }

        //============================
        // Must be commandable?
        //===========================
        public override bool validFor(UA ua)
        {

            // Inside a library, an infiltrated library admits any unit. Otherwise only an
            // uncorrupted UAG qualifies.
            if (secret.library != null)
            {
                return secret.library.infiltrated || (ua is UAG && !ua.corrupted);
            }

            // Outside a library, only commandable units and UAG_Mage units may learn.
            return (ua.isCommandable() || ua is UAG_Mage);
        }

        //============================
        // complete
        //===========================
        public override void complete(UA u)
        {
            // The secret is taken from the completing unit's location, so it cannot be learned
            // twice.
            u.location.properties.Remove(secret);

            if (u.isCommandable())
            {
                // Only commandable units raise the arms race.
                map.overmind.magicalArmsRace += map.param.panic_armsRaceSecretUncovered;
            }

            map.hintSystem.popHint(HintSystem.hintType.MAGICAL_MASTERY);

            T_ArcaneKnowledge learningGained = null;

            // Every existing T_ArcaneKnowledge trait gets its level raised; learningGained keeps
            // the last one found for the message.
            foreach (Trait t in u.person.traits)
            {
                if (t is T_ArcaneKnowledge)
                {
                    learningGained = (T_ArcaneKnowledge)t;
                    learningGained.level++;
                }
            }

            // A unit without the trait receives a new one instead of a level increase.
            if (learningGained == null)
            { 
                learningGained = new T_ArcaneKnowledge();
                u.person.receiveTrait(learningGained);
            }


            // Sanity loss applies only to non-commandable UAG units learning a dangerous secret,
            // and sanity is floored at 0.
            if (secret.dangerousKnowledge && u is UAG && !u.isCommandable())
            {
                u.person.sanity -= map.param.ch_dangerousKnowledgeSanityDamage;
                if (u.person.sanity < 0)
                {
                    u.person.sanity = 0;
                }

                u.map.addUnifiedMessage(u, null, "Dangerous Knowledge",  u.getName() + " has gained arcane knowledge, but the knowledge was twisted, and they gained a deeper understanding than they had bargained for, and learnt things no human should. They have taken sanity damage. Their knowledge has nonetheless grown, and is now at " + learningGained.level + ".", UnifiedMessage.messageType.DANGEROUS_KNOWLEDGE,  true);
            }
            else
            {
                
                u.map.addUnifiedMessage(u, null, "Arcane Knowledge", u.getName() + " has gained arcane knowledge, and is now at " + learningGained.level + ". This knowledge can be turned into mastery of schools of magic or into new magical skills within the schools which they have already mastered.", UnifiedMessage.messageType.ARCANE_KNOWLEDGE, false);
            }
        }

        public override bool valid()
        {
            return true;
        }
        public override int getSimplificationLevel()
        {
            return 0;
        }
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            // Commandable units use the base score unchanged; only AI units get the adjustments
            // below.
            double utility = base.getUtility(ua, msgs);

            

            if (ua.isCommandable())
            {
                return utility;
            }

            else
            {
                // A geomancy mastery of 3 returns 0 outright, discarding even the base score.
                if (ua.getGeomancyMastery() == 3)
                {
                    return 0;
                }

                double value = map.param.ch_studyMagicAversion;
                utility += value;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Magic is dangerous", value));
                }


                if (ua is UAG_Mage)
                {

                    // Arms race pressure is the race minus 0.75 per mastery level; only a positive
                    // result counts. It is then multiplied by the race again and by
                    // ch_studyMagicFromArmsRace. With race 2 and mastery 1 this gives 1.25 * 2 * p
                    // = 2.5p.
                    value = map.overmind.magicalArmsRace - ua.getGeomancyMastery() * 0.75;
                    if (value > 0)
                    {
                        value *= map.overmind.magicalArmsRace * map.param.ch_studyMagicFromArmsRace;
                        utility += value;
                        if (msgs != null)
                        {
                            msgs.Add(new ReasonMsg("Magical Arms Race", value));
                        }
                    }
                }
                return utility;
                
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.AMBITION };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] {  };
        }
    }
}
