/*
 * Three-slot discard pile for the trade screen. Items go into the first free slot, and slot 0 is
 * the top item, which can be set or cleared. Rotations cycle the slots in either direction, gold
 * is simply summed, and ending the trade has no effect.
 */
using UnityEngine;

namespace Assets.Code
{
    public class ItemToWorldExchange : ItemTradeInterface
    {

        public Item[] items;
        public Map map;
        public int gold = 0;

        public ItemToWorldExchange(Map map)
        {
            this.map = map;
            items = new Item[3];
        }


        /// <summary>
        /// Leaves existing items in place; if no slot is null, the new item is not stored.
        /// </summary>
        public void addItemToSet(Item item)
        {
            for(int i = 0; i < items.Length; i++)
            {
                if(items[i] == null)
                {
                    items[i] = item;
                    return;
                }
            }
        }

        public void addGold(int delta)
        {
            gold += delta;
        }

        /// <summary>
        /// The int total is widened to double for the interface.
        /// </summary>
        public double getGold()
        {
            return gold;
        }

        public Sprite getIconBack()
        {
            return map.world.iconStore.standardBack;
        }

        public Sprite getIconFore()
        {
            return map.world.iconStore.itemExchange;
        }

        public Item[] getItems()
        {
            return items;
        }

        public string getName()
        {
            return "Discard Items";
        }

        public void nullTopItem()
        {
            items[0] = null;
        }

        /// <summary>
        /// [A, B, C] becomes [B, C, A]; rotateItemsReversed undoes it, turning [A, B, C] into [C,
        /// A, B].
        /// </summary>
        public void rotateItems()
        {
            Item temp = items[0];
            for (int i = 0; i < items.Length-1; i++)
            {
                items[i] = items[i + 1];
            }
            items[items.Length - 1] = temp;
        }
        public void rotateItemsReversed()
        {
            Item temp = items[items.Length -1];
            for (int i = 0; i < items.Length-1; i++)
            {
                items[items.Length - 1 - i] = items[items.Length - 2 - i];
            }
            items[0] = temp;
        }

        public void setTopItem(Item item)
        {
            items[0] = item;
        }
        public void endTrading()
        {
        }
    }
}
