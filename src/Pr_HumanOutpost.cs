/*
 * Models an unsettled site growing into a human settlement for a parent society. Each turn
 * turnTick removes the outpost if it no longer fits (parent gone, a live settlement here, or an
 * owner already set), registers it with the parent, and adds growth from habitability and funding.
 * receiveFunding adds gold and runs an auction: any single donation larger than auctionLevel makes
 * the donor founder and renames the future settlement. Once charge passes 300, turnTick replaces
 * the outpost with a new City or Minor settlement and applies the founder's shadow and
 * infiltration. This state is shared through funding, founder, customName and auctionLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_HumanOutpost : Property
    {
        public Challenge challenge;
        public Society parent;
        public string customName;
        /// <summary>
        /// Gold waiting to be turned into growth. turnTick turns at most 4 of it into charge per
        /// turn.
        /// </summary>
        public int funding;

        public Person founder;
        /// <summary>
        /// The smallest single donation that is not enough to become founder. It starts from a map
        /// parameter and is raised to the total funding after each win.
        /// </summary>
        public int auctionLevel;

        public List<Challenge> challenges = new List<Challenge>();

        public Pr_HumanOutpost(Location loc, Society soc)
            : base(loc)
        {
            parent = soc;
            auctionLevel = map.param.society_outpostFundingRename;

            challenges.Add(new Ch_FoundOutpost(location,this));
            challenges.Add(new Ch_RaidOutpost(location,this));
        }

        public override string getName()
        {
            if (customName != null)
            {
                return customName;
            }
            return "Outpost of " + location.shortName;
        }

        public override void turnTick()
        {
            // Each of these three cases removes the outpost and skips growth for this turn.
            if (parent.isGone())
            {
                location.properties.Remove(this);
            }
            else if (location.settlement != null && ! (location.settlement is Set_CityRuins))
            {
                location.properties.Remove(this);
            }
            else if (location.soc != null)
            {
                location.properties.Remove(this);
            }
            else
            {
                // Registers itself with the parent each turn, skipping duplicates, so the parent's
                // list is filled without any constructor call.
                if (!parent.outposts.Contains(this))
                {
                    parent.outposts.Add(this);
                }

                // Growth is twice the hex habitability. At or below the human minimum the outpost
                // instead loses 5 per turn.
                if (location.hex.getHabilitability() <= map.param.mapGen_minHabitabilityForHumans)
                {
                    influences.Add(new ReasonMsg("Uninhabitable", -5));
                }
                else
                {
                    influences.Add(new ReasonMsg("Habitability", location.hex.getHabilitability() * 2));
                }

                if (funding > 0)
                {
                    // Example: funding 10 gives growth of 4, 4 and then 2 over three turns.
                    int toGive = Math.Min(4, funding);
                    influences.Add(new ReasonMsg("Funding", toGive));
                    funding -= toGive;
                }

                // Needs charge strictly above 300. The outpost removes itself from the location
                // before the new settlement is built.
                if (charge > 300)
                {
                    location.properties.Remove(this);
                    if (location.settlement == null || location.settlement is Set_CityRuins)
                    {
                        SettlementHuman set = null;
                        if (location.isMajor)
                        {
                            set = new Set_City(location);
                        }
                        else
                        {
                            set = new Set_MinorHuman(location);
                        }

                        if (location.settlement != null)
                        {
                            // Surviving subsettlements of the old ruins are carried over. Any
                            // whose name matches a subsettlement the new settlement already has is
                            // skipped, so no type is added twice.
                            foreach (Subsettlement sub in location.settlement.subs)
                            {
                                if (sub.survivesRuin())
                                {
                                    bool found = false;
                                    foreach (Subsettlement subTest in set.subs)
                                    {
                                        if (subTest.getName() == sub.getName())
                                        {
                                            found = true;
                                        }
                                    }
                                    if (!found)
                                    {
                                        set.subs.Add(sub);
                                    }

                                }
                            }
                        }

                        location.settlement = set;
                        if (customName != null)
                        {
                            // The winning donor's name replaces the location's short name only
                            // when someone has won the auction.
                            location.shortName = customName;
                        }

                        set.population = 1;

                        string name = "";
                        if (founder != null)
                        {
                            name = "\n\nThe founder is " + founder.getName()+", having donated the largest single donation to the outpost as it grew.";
                            //shadow
                            if (founder.shadow > 0.01)
                            {
                                name = name + " The founder's malign shadow has corrupted them (" +(int)(100* founder.shadow) + "% enshadowment).";
                                set.shadow = founder.shadow;
                            }
                            // A founder whose unit is a commandable UA makes every subsettlement
                            // of the new settlement infiltrated.
                            if (founder.unit is UA && ((UA)founder.unit).isCommandable())
                            {
                                name += " Because we have control over " + ((UA)founder.unit).getName() + ", the settlement is infiltrated.";
                                foreach (Subsettlement subsett in set.subs)
                                {
                                    subsett.infiltrated = true;
                                }
                            }
                        }

                        // Ownership is set only after the settlement exists, which the removal
                        // checks at the top of turnTick also depend on.
                        location.soc = parent;
                        
                        map.addUnifiedMessage(location, null, "Outpost Develops", location.settlement.getName() + " has finally progressed from outpost to full settlement, becoming a fully functional human settlement under the control of the " + parent.getName() + "." + name, UnifiedMessage.messageType.OUTPOST_BECOMES_SETTLEMENT, false);
                        

                    }

                }
            }
        }

        public override bool canTriggerCrisis()
        {
            return true;
        }

        public override string getDesc()
        {
            string auction = "";
            if (founder != null)
            { 
                auction = "Current founder is " + founder.getName() +  ", donate more than " + auctionLevel + " gold to replace and control the outcome of the new settlement";
            }
            else
            {
                auction = "Donate more than " + auctionLevel + " to become founder";
            }
            return "Humans are slowly making a home here, rebuilding their lost settlements and expanding into new lands, under the control of "+ parent.getName() + " (current funding "+funding +"). "+auction;

        }

        public override string getCrisis()
        {
            return "If this modifier reaches 300% it will develop into a full human settlement under the control of " + parent.getName();
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.humanColony;
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.humanColonyFaded;
        }

        public void receiveFunding(Person funder, int amount)
        {
            funding += amount;
            // The test uses this one donation, not the donor's total. Example: with auctionLevel
            // 50, a gift of 60 wins. If funding was 0 before, auctionLevel becomes 60, so a later
            // gift of 55 only speeds up growth.
            bool won = amount > auctionLevel;
            if (won)
            {
                string newName = null;
                // The name is the donor's first name or house name, chosen at random, plus a
                // random ending. For example, a house named Stone with the ending vil gives
                // Stonevil.
                if (Eleven.random.Next(2) == 0)
                {
                    newName = funder.firstName;
                }
                else
                {
                    newName = funder.house.name;
                }

                string[] endings = new string[] { "ton", "town", "polis", "shire", "vil" };
                int pos = Eleven.random.Next(endings.Length);

                newName += endings[pos];

                customName = newName;

                if (founder != null)
                {
                    // getName() already returns the new customName here, so the message shows the
                    // new name.
                    map.addUnifiedMessage(location, funder, "Outpost Funded", funder.getFullName() + " has made a very generous donation of " + amount + " gold to the outpost at " + location.shortName + ", and the grateful colonists have forgotten their previous founder and will now be naming their colony " + getName() + " (unless someone else donates more before completion).\n\nIf the founder is an agent under your control, the new outpost will be enshadowed and infiltrated, if they are enshadowed it will be enshadowed.", UnifiedMessage.messageType.OUTPOST_FUNDED, false);
                }
                else
                {
                    map.addUnifiedMessage(location, funder, "Outpost Funded", funder.getFullName() + " has made a very generous donation of " + amount + " gold to the outpost at " + location.shortName + ", and the grateful colonists have named them founder and promised to name their colony " + getName() + " (unless someone else donates more before completion).\n\nIf the founder is an agent under your control, the new outpost will be enshadowed and infiltrated, if they are enshadowed it will be enshadowed.", UnifiedMessage.messageType.OUTPOST_FUNDED, false);
                }

                // Raising the bar to the total funding means a later donor must give more in one
                // gift than everything given so far.
                auctionLevel = funding;
                founder = funder;
            }
            else
            {
                map.addUnifiedMessage(location, funder, "Outpost Funded", funder.getFullName() + " has donated "+amount +" gold to "+ getName() + ", accelerating their development", UnifiedMessage.messageType.OUTPOST_FUNDED, false);
            }
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.OTHER;
        }
    }

}
