/*
 * Defines two market challenges that sell to an agent for gold. Ch_BuyItem holds one item on sale,
 * charges the pool-1 price on completion, hands the item over and restocks, with prosperity
 * raising the chance that the next item comes from pool 2. Ch_BuyOutpostFlag sells an outpost flag
 * bound to the society that owns the agent's location. It is open to agents whose location belongs
 * to a Dark Empire or Ophanim-controlled society, or whose menace is below 10. Both take one turn
 * and score utility only for agents with an empty item slot.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_BuyItem : Challenge
    {
        /// <summary>
        /// The item currently offered; restock replaces it after each purchase.
        /// </summary>
        public Item onSale;
        public int tern;

        public Ch_BuyItem(Location loc) : base(loc)
        {
            // The first item always comes from pool 1, whatever the settlement's prosperity.
            this.onSale = Item.getItemFromPool1(map, -1);
        }

        public override string getDesc()
        {
            return "Buys " + onSale.getName() + ", at the cost of " + map.param.item_pool1GoldCost + " gold. The market will restock with another item, with an increasing chance to be rare based on prosperity." + "\n" + onSale.getShortDesc();
        }

        public override string getRestriction()
        {
            return "Costs " + map.param.item_pool1GoldCost + " <b>gold</b>";
        }

        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override string getName()
        {
            return "Buy Item From Market";
        }

        public override double getProfile()
        {
            return 20;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return onSale.getIconFore();
        }

        public override int isGoodTernary()
        {
            return tern;
        }

        public override bool validFor(UA ua)
        {
            if (ua.person.gold < map.param.item_pool1GoldCost)
                return false;
            return true;
        }

        public override void complete(UA u)
        {
            // Gold is deducted and clamped at zero before the item is given. The market then
            // restocks, so the next buyer sees a new item.
            u.person.gold -= map.param.item_pool1GoldCost;
            if (u.person.gold < 0)
                u.person.gold = 0;
            u.person.gainItem(onSale);

            restock();
        }

        public void restock()
        {
            if(location.settlement is SettlementHuman)
            {
                SettlementHuman h = location.settlement as SettlementHuman;
                // Prosperity above 1 becomes the chance of a pool-2 item. Prosperity 1.3 gives
                // 0.3, so pool 2 is chosen when the random draw is below 0.3. Prosperity of 1 or
                // less always yields pool 1, as do non-human settlements.
                double chance = h.prosperity - 1;
                double r = Eleven.random.NextDouble();
                if(chance > r)
                {
                    onSale = Item.getItemFromPool2(map);
                }
                else
                {
                    onSale = Item.getItemFromPool1(map);
                }
            }
            else
            {
                onSale = Item.getItemFromPool1(map);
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
            // An empty slot is a null entry in the items list. Any such entry adds the fill-slot
            // utility once; otherwise utility is 0, because no base utility is included.
            bool hasOpenSlot = false;
            foreach(Item i in ua.person.items)
            {
                if (i == null)
                    hasOpenSlot = true;
            }
            double utility = 0;
            if (hasOpenSlot)
            {
                utility += map.param.utility_ua_fillItemSlotUtility;

                if (msgs != null)
                    msgs.Add(new ReasonMsg("Has open item slot", map.param.utility_ua_fillItemSlotUtility));
            }
            
            return utility;
        }

        public override int[] buildPositiveTags()
        {
            int[] tags = { };
            return tags;
        }

        public override int[] buildNegativeTags()
        {
            int[] tags = { };
            return tags;
        }
    }

    public class Ch_BuyOutpostFlag : Challenge
    {

        public Ch_BuyOutpostFlag(Location loc) : base(loc)
        {
            
        }

        public override string getDesc()
        {
            return "Grants you an item which can be used to establish a new outpost, somewhere on the map, expanding this society's territory";
        }

        public override string getRestriction()
        {
            return "Costs " + map.param.item_outpostFlagCost + " <b>gold</b>. Requires either a nation under your control (Dark Empire or Ophanim Theocracy) or <b>menace</b> < 10";
        }

        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override string getName()
        {
            return "Fund Colonisation";
        }

        public override double getProfile()
        {
            return 20;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.wrestleForControl;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            // Agents at a location owned by a Dark Empire or Ophanim-controlled society skip the
            // menace check, and all others need menace under 10. The gold check then applies to
            // everyone.
            if (ua.location.soc is Society && ((ua.location.soc as Society).isDarkEmpire || (ua.location.soc as Society).isOphanimControlled))
            {
                //valid
            }
            else
            {
                //must have low menace
                if (ua.menace >= 10)
                    return false;
            }
            if (ua.person.gold < map.param.item_outpostFlagCost)
                return false;
            return true;
        }

        public override void complete(UA u)
        {
            // The flag is bound to the society that owns the agent's location. If that owner is
            // not a Society, no gold is taken and no item is given.
            Society s = u.location.soc as Society;
            if (s != null)
            {
                u.person.gold -= map.param.item_outpostFlagCost;
                if (u.person.gold < 0)
                    u.person.gold = 0;
                u.person.gainItem(new I_OutpostFlag(map, s));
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
            // Uses the same open-slot rule as Ch_BuyItem: one null entry is enough to add the
            // fill-slot utility.
            bool hasOpenSlot = false;
            foreach (Item i in ua.person.items)
            {
                if (i == null)
                    hasOpenSlot = true;
            }
            double utility = 0;
            if (hasOpenSlot)
            {
                utility += map.param.utility_ua_fillItemSlotUtility;

                if (msgs != null)
                    msgs.Add(new ReasonMsg("Has open item slot", map.param.utility_ua_fillItemSlotUtility));
            }

            return utility;
        }

        public override int[] buildPositiveTags()
        {
            int[] tags = { };
            return tags;
        }

        public override int[] buildNegativeTags()
        {
            int[] tags = { };
            return tags;
        }
    }
}
