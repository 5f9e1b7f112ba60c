/*
 * Defines the challenge that brings the Laughing Tome to the performing agent through an
 * item-trade dialog. It is withheld while any unit on the map is performing Ch_BindTome. On
 * completion, I_LaughingTome.purgeExisting reports who holds the tome, if anyone. A new tome is
 * offered only when that holder check passes. Otherwise a message names the person who holds it.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_SummonLaughingTome : Challenge
    {
        public Ch_SummonLaughingTome(Location loc) : base(loc)
        {
        }

        #region overrides
        public override string getName()
        {
            return "Summon Tome";
        }

        public override string getCastFlavour()
        {
            return "The tome simply arrives in the hand, with the sensation that it was always there, as if the summoner simply did not realise, somehow, that they already had it in their possession. A disquieting suggestion that the book did not move, but rather that reality shifted underneath the summoner to change the past such that the book never left them.";
        }

        public override double getProfile()
        {
            return 0;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getRestriction()
        {
            return "Cannot be used if a hero is currently binding the tome";
        }

        /// <summary>
        /// Progress is a flat 1 per turn, and complexity is 1.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        /// <summary>
        /// Scans every unit's current task. A single unit performing Ch_BindTome anywhere blocks
        /// the summon for everyone.
        /// </summary>
        public override bool validFor(UA ua)
        {
            foreach (Unit u in map.units)
            {
                Task_PerformChallenge pc = u.task as Task_PerformChallenge;
                if (pc != null)
                {
                    if (pc.challenge is Ch_BindTome) return false;
                }
            }
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.i_laughingTome;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override string getDesc()
        {
            return "Summon the Laughing King's Tome from anywhere if it is in the ether or lost. Allows you to add it to the unit's inventory. NOTE: This summoning will fail if a character has it in their possession. If a character holds it you can steal it back, or wait for it to drive them insane (if it is not bound).";
        }

        public override void complete(UA u)
        {
            // This first call, with false, is made for the Person it returns, which decides the
            // branch below.
            Person p = I_LaughingTome.purgeExisting(map, false);
            // Because && binds tighter than ||, this passes when no person is returned, or when
            // the returned person has no unit and either has rulerOf equal to -1 or has a unit of
            // type UM.
            if (p == null || p.unit == null && (p.rulerOf == -1 || p.unit is UM))
            {
                // purgeExisting is called again, this time with true, before the fresh tome is
                // built and offered through the trade dialog.
                I_LaughingTome.purgeExisting(map, true);
                ItemToWorldExchange ex = new ItemToWorldExchange(map);
                ex.addItemToSet(new I_LaughingTome(map));
                map.world.prefabStore.popItemTrade(u.person, ex, "Swap Items");
            }
            else
            {
                map.addUnifiedMessage(p, null, "Laughing Tome Bound", "The Laughing Tome is held by " + p.getName() + ", who has it bound so its powers cannot be used and it cannot be retrieved. You must rob or kill them to get it back", UnifiedMessage.messageType.LAUGHING_TOME_BOUND);
            }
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
            return new int[] { };
        }
        #endregion
    }
}
