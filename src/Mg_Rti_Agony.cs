/*
 * Defines a Blood-magic ritual that acts on the hero owning a personal item, interrupting their
 * current task. What happens next depends on whether the victim already holds the caster at the
 * strongest hate level (-2). In that case the victim either sets out to attack the caster or turns
 * more violent. Otherwise the victim's dislike of the caster grows by one step. Repeated casts
 * therefore escalate from dislike to hate to open pursuit.
 */
using Assets.Code;
using UnityEngine;

namespace Assets.Code {
    public class Mg_Rti_Agony : Ritual {

        /// <summary>
        /// The personal item that links the ritual to its victim. item.person() identifies the
        /// target in every method.
        /// </summary>
        public I_PersonalItem item;

        public Mg_Rti_Agony(Location loc, I_PersonalItem item) : base(loc)
        {
            this.item = item;
        }

        public override string getName()
        {
            return "Blood Magic: Agony";
        }

        public override string getDesc()
        {
            return "Interrupts the actions of " + item.person().getName() +
                   ", other than attack actions. Cannot attack the Chosen One. Causes the victim to grow hate towards the caster, as well as possibly growing more violent, and lets them attack the caster once they have grown sufficiently linked to see their location during the attacks.";
        }

        public override string getRestriction()
        {
            return "Target must be a hero";
        }

        public override double getProfile()
        {
            return 0;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getCastFlavour()
        {
            return
                "Haemomancy, blood magic, is deeply personal. By employing an item personal to an individual, they can be attacked from anywhere in the world, the attacker linking their soul to their victim, to inflict terrible pains. The price of this link is that the victim will share in the connection, and see the face of their tormentor, and may well seek them out to put an end to their pain.";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Progress is a flat 1 per turn against complexity 1, so the ritual finishes in one turn
        /// regardless of the caster's stats.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 7;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.agony;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // The message is cleared first, so an early return below leaves no stale text from an
            // earlier completion.
            msgString = "";
            // Only a victim whose unit is a UA, meaning an agent or hero, can be affected. A ruler
            // or someone with no unit is ignored.
            UA targ = item.person().unit as UA;
            if (targ == null) return;
            if (targ == map.awarenessManager.chosenOne) return;
            // A victim already attacking is left alone, which keeps an attack started by an
            // earlier cast from being cancelled.
            if (targ.task is Task_AttackUnit) return;
            if (targ.task is Task_AttackUnitWithEscort) return;
            // Any other task is dropped, which is the interruption the description promises.
            targ.task = null;
            
            // The preference is keyed by the caster's person index plus 10000. Only the strongest
            // hate, -2, leads to direct retaliation.
            if (item.person().getPreferenceLevel(u.person.index + 10000) == -2)
            {
                // The victim only hunts the caster when its own attack evaluation finds the fight
                // worthwhile.
                if (targ.getAttackUility(u, null, true) > 0)
                {
                    targ.task = new Task_AttackUnit(targ, u);
                    msgString = targ.getName() +
                                " is enraged and maddened by the constant assault of " + u.getName() +
                                ", and in their agony clearly sees direction towards " + u.getName()+", and will now seek them out to try to kill them.";
                } else
                {
                    msgString = targ.getName() + " clearly sees "+u.getName()+" across the land, connected by the blood magic which links the two of them, but does not believe that combat against "+u.getName()+" is wise. As the agony continues, however, their recklessness grows, and their mind turns to violence and murder to escape this torment.";
                    // The preference boost is split as follows: combat with 1/2 chance, danger
                    // with 1/4, and cruelty with 1/4. Each such cast makes an attack more likely
                    // to seem worthwhile later.
                    if (Eleven.random.Next(2) == 0)
                    {
                        targ.person.boostPreference(Tags.COMBAT);
                    }
                    else
                    {
                        if (Eleven.random.Next(2) == 0)
                        {
                             targ.person.boostPreference(Tags.DANGER);
                        }
                        else
                        {
                             targ.person.boostPreference(Tags.CRUEL);
                        }
                    }
                }
            } else
            {
                msgString = targ.getName() +
                            " catches visions of "+u.getName()+", as the blood magic links them both in a magical conjunction, briefly linking the two souls to allow this vicious and cruel assault. " + targ.getName() +
                            " has gained disliking for " + u.getName();
                 // Each cast that does not reach the hate branch lowers the preference by one
                 // step, moving the victim toward -2.
                 item.person().decreasePreference(u.personID + 10000);
            }
           
           
        }

        /// <summary>
        /// The target must still have a living UA unit and be alive as a person, which matches the
        /// early checks in complete.
        /// </summary>
        public override bool valid()
        {
            UA getit = item.person().unit as UA;
            if (getit == null) return false;
            return !(getit.isDead || item.person().isDead);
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
