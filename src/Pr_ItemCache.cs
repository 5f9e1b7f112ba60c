/*
 * A store of gold and up to three items left at a location. Through ItemTradeInterface the trading
 * screen changes it with the slot and rotation methods, then calls endTrading, which removes the
 * cache once it holds no gold and no items. Between trades turnTick sets charge to zero whenever
 * the cache is empty. It is not removed when the settlement is ruined.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_ItemCache : Property, ItemTradeInterface
    {

        public int gold;
        public Item[] items;

        public List<Challenge> challenges = new List<Challenge>();

        public Pr_ItemCache(Location loc) : base(loc)
        {

            // The array always has three slots. An empty slot holds null rather than being
            // removed, so every method has to check for null.
            items = new Item[3];
            Ch_AccessCache cach = new Ch_AccessCache(loc, this);
            challenges.Add(cach);
        }

        public override string getName()
        {
            return "Item Cache";
        }

        public override void turnTick()
        {
            // Only gold of exactly zero counts as empty. The cache is empty only when every slot
            // is null as well.
            bool empty = gold == 0;
            foreach (Item item in items)
            {
                if (item != null)
                {
                    empty = false;
                }
            }
            if (empty)
            {
                charge = 0;
            }
        }
        public string getContentsDesc()
        {
            // Item names are joined with "; " in slot order, for example "Cache of 10 gold. Items
            // stored: Sword; Ring".
            string desc = "Cache of " + gold+" gold. Items stored: ";
            bool itemsFound = false;
            foreach (Item item in items)
            {
                if (item != null)
                {
                    if (itemsFound)
                    {
                        desc = desc + "; ";
                    }
                    desc = desc + item.getName();
                    itemsFound = true;
                }
            }
            if (!itemsFound)
            {
                desc = desc + " None";
            }
            return desc;
        }
        public override string getDesc()
        {
            return "Item caches are left by agents to store and transfer items. "+getContentsDesc();
        }

        public override string getCrisis()
        {
            return "";
        }

        public override bool canTriggerCrisis()
        {
            return true;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override bool removedOnRuin()
        {
            return false; 
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.itemCache;
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.OTHER;
        }

        public Sprite getIconFore()
        {
            return map.world.iconStore.itemCache;
        }

        public Sprite getIconBack()
        {
            return map.world.iconStore.standardBack;
        }

        public void addItemToSet(Item item)
        {
            // Fills the first empty slot. If all three are taken, the array is left unchanged.
            for (int i = 0; i<items.Length; i++)
            {
                if (items[i] == null)
                {
                    items[i] = item;
                    break;
                }
            }
        }

        public void addGold(int delta)
        {
            gold += delta;
        }

        public double getGold()
        {
            return gold;
        }

        public Item[] getItems()
        {
            return items;
        }

        public void nullTopItem()
        {
            // Clears only slot 0, which leaves a gap that the rotation methods can move.
            items[0] = null;
        }

        /// <summary>
        /// Shifts each item one slot toward the front and moves the first item to the end: [a, b,
        /// c] becomes [b, c, a].
        /// </summary>
        public void rotateItems()
        {
            Item topItem = items[0];
            for(int i = 0; i< items.Length-1; i++)
            {
                items[i] = items[i + 1];
            }
            items[items.Length - 1] = topItem;
        }

        /// <summary>
        /// The opposite of rotateItems: [a, b, c] becomes [c, a, b]. The copy loop runs from the
        /// back so no slot is overwritten before it has been moved.
        /// </summary>
        public void rotateItemsReversed()
        {
            Item bottomItem = this.items[items.Length - 1];
            for (int i = 0; i < items.Length - 1; i++)
            {
                items[items.Length - 1 - i] = items[items.Length - 2 - i];
            }
            items[0] = bottomItem;
        }

        public void setTopItem(Item item)
        {
            items[0] = item;
        }

        /// <summary>
        /// Removes the cache from its location only when gold is zero and every slot is null. If
        /// any item remains, the method returns early and the cache stays.
        /// </summary>
        public void endTrading()
        {
            if (gold == 0)
            {
                foreach (Item item in items)
                {
                    if (item != null)
                    {
                        return;
                    }
                }

                location.properties.Remove(this);
            }
        }
    }
}
