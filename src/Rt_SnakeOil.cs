/*
 * Defines a ritual in which the performing agent sells a ruined healing potion to a hero at the
 * caster's location for a fixed gold price. valid() offers it while some non-commandable UAG there
 * has at least map.param.ch_snakeOilGoldCost gold and at least one null entry in its item list.
 * complete() repeats that scan, picks one buyer at random, gives it the item and moves the gold
 * from the buyer to the performing agent. Progress per turn comes from Intrigue, with a floor of
 * 1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_SnakeOil : Ritual
    {
        /// <summary>
        /// The agent this ritual was built for. valid() and complete() search this agent's current
        /// location for buyers, not the loc passed to the base constructor.
        /// </summary>
        public UA caster;
        public Rt_SnakeOil(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        override public string getName()
        {
            return "Snake Oil";
        }

        override public string getCastFlavour()
        {
            return "A winning smile, a confident grin, and an assurance that these potions will get the drinker through any illness or wound";
        }

        override public string getDesc()
        {
            return "Sells a hero a ruined potion of healing for " + map.param.ch_snakeOilGoldCost.ToString() + " <b>gold</b>. The hero will carry this item (unless they find something more valuable), until they try to use it in combat, where it will poison them rather than healing them, causing damage (but is unable to kill them).";
        }

        override public string getRestriction()
        {
            return "Requires a location with a hero with at least " + map.param.ch_snakeOilGoldCost.ToString() + " <b>gold</b>";
        }

        override public double getProfile()
        {
            return 10;
        }

        override public double getMenace()
        {
            return 20;
        }

        override public Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                // Intrigue is clamped to at least 1, so a zero or negative stat still advances the
                // challenge, and the reason message shows the same clamped value.
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }
            return Math.Max(1, unit.getStatIntrigue());
        }

        override public double getComplexity()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 2;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        override public bool validFor(UA ua)
        {
            return true;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.i_ruinedPotionOfHealing;
        }

        public override int isGoodTernary()
        {
            return -1;
        }
        override public void complete(UA cast)
        {
            // x counts every empty item slot seen so far across all qualifying heroes, for the
            // random pick below.
            int x = 0;
            msgString = "";
            UAG tUAG = null;
            foreach (Unit tUnit in caster.location.units)
            {
                UAG uag = tUnit as UAG;
                if (uag != null && !(tUnit.isCommandable()) && tUnit.person.gold >= map.param.ch_snakeOilGoldCost)
                {
                    foreach (Item itm in tUnit.person.items)
                    {
                        if (itm == null)
                        {
                            x++;
                            // Reservoir pick over empty slots: the k-th empty slot replaces the
                            // current choice with chance 1/k, so every slot is equally likely. A
                            // hero with two free slots is therefore twice as likely to be chosen
                            // as one with a single free slot. Next(1) always returns 0, so the
                            // first slot found is always taken.
                            if (Eleven.random.Next(x) == 0)
                            {
                                tUAG = uag;
                            }

                        }
                    }
                }
            }

            // Stays null when no hero meets the conditions at completion, even if valid() passed
            // earlier, and in that case no gold moves.
            if (tUAG == null)
            {
                msgString = "No buyer was found, no gold or potions changed hands";
            }
            else
            {
                tUAG.person.gainItem(new I_RuinedPotionOfHealing(map), false);
                tUAG.person.addGold(-map.param.ch_snakeOilGoldCost);
                // The performing agent cast receives the payment, not the stored caster field.
                cast.person.addGold(map.param.ch_snakeOilGoldCost);

                msgString = tUAG.getName() + " bought a ruined potion of healing for " + map.param.ch_snakeOilGoldCost.ToString() + " <b>gold</b>, and will potentially use the potion in combat when they are in need.";
            }

        }

        override public bool valid()
        {
            foreach (Unit tUnit in caster.location.units)
            {
                if (tUnit is UAG && !tUnit.isCommandable() && tUnit.person.gold >= map.param.ch_snakeOilGoldCost)
                {
                    foreach (Item itm in tUnit.person.items)
                    {
                        if (itm == null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { Tags.GOLD };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
