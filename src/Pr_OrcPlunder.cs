namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Plunder gathered by the orcs, which can be traded
    /// </summary>
    public class Pr_OrcPlunder : Property, ItemTradeInterface
    {
        /// <summary>
        /// List of challenges
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();

        /// <summary>
        /// Holds trade items
        /// </summary>
        public Item[] items;

        /// <summary>
        /// Gold
        /// </summary>
        public int gold = 0;

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_OrcPlunder(Location loc) : base(loc)
        {
            // Two challenges - access and steal
            Ch_Orcs_AccessPlunder plunder = new Ch_Orcs_AccessPlunder(loc, this);
            Ch_Orcs_StealPlunder steal = new Ch_Orcs_StealPlunder(loc, this);

            this.challenges.Add(plunder);
            this.challenges.Add(steal);

            // Holds exactly three trade slots; the add, rotate and endTrading methods all rely on
            // this array being set up here.
            items = new Item[3];
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Orcish Plunder (" + gold + " gold)";
        }

        /// <summary>
        /// Nothing happens per turn
        /// </summary>
        public override void turnTick()
        {
        }

        /// <summary>
        /// No
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return false;
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "The orcs take all they can as they raze human settlements, and bring the gold back to their fortress, to fund their war machine.";
        }

        /// <summary>
        /// No
        /// </summary>
        /// <returns></returns>
        public override double getProsperityInfluence()
        {
            return 0.0;
        }

        /// <summary>
        /// This returns the list of challenges
        /// </summary>
        /// <returns></returns>
        public override List<Challenge> getChallenges()
        {
            return this.challenges;
        }

        /// <summary>
        /// get the sprite
        /// </summary>
        /// <param name="world"></param>
        /// <returns></returns>
        public override Sprite getSprite(World world)
        {
            return world.iconStore.mammonsInfluence;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }

        /// <summary>
        /// Foreground icon for trading
        /// </summary>
        /// <returns></returns>
        public Sprite getIconFore()
        {
            return map.world.iconStore.mammonsInfluence;
        }

        /// <summary>
        /// Background icon for trading
        /// </summary>
        /// <returns></returns>
        public Sprite getIconBack()
        {
            return this.map.world.iconStore.standardBack;
        }

        /// <summary>
        /// Adds an item to trading back end
        /// </summary>
        /// <param name="item"></param>
        public void addItemToSet(Item item)
        {
            // Fills the first empty slot only; if all three are full the item is dropped without
            // notice.
            for (int i = 0; i < this.items.Length; i++)
            {
                if (items[i] == null)
                {
                    this.items[i] = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Handle gold event
        /// </summary>
        /// <param name="delta"></param>
        public void addGold(int delta)
        {
            // Delta may be negative; gold is not floored here, so it can drop below zero.
            this.gold = this.gold + delta;
        }

        /// <summary>
        /// Get loot
        /// </summary>
        /// <returns></returns>
        public double getGold()
        {
            // Returned as a double to match the trade interface, though it is stored as an int.
            return gold;
        }

        /// <summary>
        /// Get loot
        /// </summary>
        /// <returns></returns>
        public Item[] getItems()
        {
            return items;
        }

        /// <summary>
        /// Null out the top item
        /// </summary>
        public void nullTopItem()
        {
            items[0] = null;
        }

        /// <summary>
        /// Rotate items
        /// </summary>
        public void rotateItems()
        {
            // Moves every item one slot towards the front and wraps slot 0 to the end: [A,B,C]
            // becomes [B,C,A].
            Item i = items[0];
            for (int j = 0; j < items.Length - 1; j++)
            {
                items[j] = items[j + 1];
            }
            items[items.Length - 1] = i;
        }

        /// <summary>
        /// Rotate items
        /// </summary>
        public void rotateItemsReversed()
        {
            // Reverses rotateItems, turning [A,B,C] into [C,A,B]; it walks backwards so no slot is
            // overwritten before it is copied.
            Item i = items[items.Length - 1];

            for (int j = 0; j < items.Length - 1; j++)
            {
                items[items.Length - 1 - j] = items[items.Length - 2 - j];
            }

            items[0] = i;
        }

        /// <summary>
        /// Toip item setter
        /// </summary>
        /// <param name="item"></param>
        public void setTopItem(Item item)
        {
            items[0] = item;
        }

        /// <summary>
        /// No more loot
        /// </summary>
        public void endTrading()
        {
            // Check if we're empty
            if (gold == 0)
            {
                foreach(Item i in items)
                {
                    if (i != null)
                    {
                        return;
                    }
                }

                // If all empty remove
                location.properties.Remove(this);
            }
        }
    }
}
