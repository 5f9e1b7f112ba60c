/*
 * Three-slot item holder for the trade screen, labelled as items Edgar stole. Items go into the
 * first empty slot. Slot 0 is the top item, which can be read, set or cleared, and the two
 * rotations cycle the slots in either direction. Gold adds up through addGold, and ending the
 * trade does nothing.
 */
using UnityEngine;

namespace Assets.Code
{
    public class ItemToEdgarExchange : ItemTradeInterface
    {

        public Item[] items;
        public Map map;
        public int gold = 0;

        public ItemToEdgarExchange(Map map)
        {
            this.map = map;
            items = new Item[3];
        }


        /// <summary>
        /// Fills the first null slot; when all three are taken, the item is dropped without notice.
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
            return map.world.textureStore.minion_monkey;
        }

        public Item[] getItems()
        {
            return items;
        }

        public string getName()
        {
            return "Edgar Stole Items";
        }

        public void nullTopItem()
        {
            items[0] = null;
        }

        /// <summary>
        /// Shifts every slot down one, with the top item wrapping to the end: [A, B, C] becomes [B,
        /// C, A].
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
        /// <summary>
        /// Inverse of rotateItems: [A, B, C] becomes [C, A, B].
        /// </summary>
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
