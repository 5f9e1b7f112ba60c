/*
 * Lets a unit give its gold to a Pr_HumanOutpost and possibly become its founder. Any unit
 * carrying at least one gold may take it if it is commandable or belongs to the outpost's parent
 * society, and several units may work on it at once. On completion, a commandable unit in a
 * non-automatic game chooses what to donate in a trade popup. Every other unit hands over all its
 * gold. AI interest rises while the outpost needs money and a founder slot is open, and falls with
 * existing funding and when the unit has little gold.
 */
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
    // Ch_FoundOutpost
    //===========================
    //===========================
    public class Ch_FoundOutpost : Challenge
    {
        /// <summary>
        /// The outpost being funded; its founder, auctionLevel, funding and charge drive the text,
        /// the utility and the completion.
        /// </summary>
        public Pr_HumanOutpost outpost;
        public int tern;


        //============================
        // constructor
        //===========================
        public Ch_FoundOutpost(Location loc, Pr_HumanOutpost outpost) : base(loc)
        {
            this.outpost = outpost;
        }

        public override string getDesc()
        {
            string foundMessage = "";
            // The text differs depending on whether a founder already holds the outpost, since a
            // donor must outbid auctionLevel to take over.
            if (outpost.founder != null)
            {
                foundMessage = "Current founder is " + outpost.founder.getName() + ", donate more than " + outpost.auctionLevel + " gold to replace and control the outcome of the new settlement";
            }
            else
            {
                foundMessage = "Donate more than " + outpost.auctionLevel + " to become founder";
            }


            return "Funds " + outpost.getName() + ", gifting it all the gold carried by the unit to increase its development speed, and potentially becoming founder, allowing it to be infiltrated or enshadowed. " + foundMessage;
        }

        public override string getRestriction()
        {
            return "Costs at least one gold";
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
            return challengeStat.OTHER;
        }

        //============================
        // Name
        //===========================
        public override string getName()
        {
            return "Fund Outpost";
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
                msgs.Add(new ReasonMsg("Base", 1));
            }
            return 1;
        }
        public override double getComplexity()
        {
            return 1;
        }
        //============================
        //============================

        public override Sprite getSprite()
        {
            return map.world.iconStore.humanColony;
        }

        //============================
        //============================
        public override int isGoodTernary()
        {
            return 0;
        }

        public override bool allowMultipleUsers ()
        {
            return true;
        }
        //============================
        // Must be commandable?
        //===========================
        public override bool validFor(UA ua)
        {
            // Both parts must hold: the unit needs one gold or more, and it must be commandable or
            // belong to the outpost's parent society.
            return (ua.person.gold >= 1) && (ua.isCommandable() || ua.society == outpost.parent) ;
        }

        //============================
        // complete
        //===========================
        public override void complete(UA u)
        {
            // Only a player-controlled unit outside automatic mode gets to choose the donation;
            // automatic play falls through to the all-gold path.
            if (u.isCommandable() && !map.automatic)
            {

                ItemToOutpost itti = new ItemToOutpost(map, outpost, u.person);
                map.world.prefabStore.popItemTrade( u.person, itti, "Donate To Outpost (Need more than " + outpost.auctionLevel + " to be founder)", 0, -1);
                // popup for amount
            }
            else
            {
                // The full purse is passed to receiveFunding before it is zeroed, so the order of
                // these two lines matters.
                outpost.receiveFunding(u.person, u.person.gold);
                u.person.gold = 0;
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

        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            // Starts from zero rather than from base.getUtility, so only the terms below make up
            // the score.
            double total = 0;
            double val = 0;

            // The need bonus applies while funding is below 300 minus the outpost's charge. With a
            // charge of 100, funding under 200 earns it.
            if (outpost.funding < 300 - outpost.charge)
            {
                val = map.param.ch_fundOutpostBaseMotivation;
                total += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Needs Funding", val));
                }
            }

            // Existing funding subtracts one point per unit, so an outpost holding 150 costs 150.
            val = -outpost.funding;
            total += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Existing Funding", val));
            }

            int gold = ua.person.gold;

            // Units with fewer than 10 gold take a -100 penalty, even though validFor accepts a
            // single gold.
            if (gold < 10)
            {
                val = -100;
                total += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("No gold to give", val));
                }
            }


            // Founding appeal exists only while there is no founder. It scales with ambition: a
            // ranking of 2 gives 50 * 3 = 150.
            if (gold >= outpost.auctionLevel && outpost.founder == null)
            {
                //they could become founder

                val = 50 * (1 + ua.person.getTagRanking(Tags.AMBITION));
                total += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Ambition (I could be founder)", val));
                }
            }


            return total;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.AMBITION, Tags.COOPERATION };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.GOLD };
        }

    }
}
