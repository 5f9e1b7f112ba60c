/*
 * Trade target for donating to a human outpost. It holds three item slots and rotates them like
 * the other exchanges. It records the trader's gold when opened, and endTrading turns the drop in
 * that gold into funding passed to the outpost.
 */
namespace Assets.Code
{
    public class ItemToOutpost : ItemTradeInterface
    {
        public Item[] items;
        public Map map;
        /// <summary>
        /// Holds the trader's gold at the start of trading; endTrading turns it into the amount
        /// spent.
        /// </summary>
        public int delta = 0;
        /// <summary>
        /// Separate from delta: addGold updates only this field, and endTrading does not read it.
        /// </summary>
        public int gold = 0;
        public Pr_HumanOutpost outpost;
        public Person other;

        public ItemToOutpost(Map map, Pr_HumanOutpost outpost, Person trader)
        {
            this.map = map;
            items = new Item[3];
            this.outpost = outpost;
            this.delta = trader.gold;
            this.other = trader;
        }


        /// <summary>
        /// Takes the first empty slot; a fourth item is ignored.
        /// </summary>
        public void addItemToSet(Item item)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == null)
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

        public UnityEngine.Sprite getIconBack()
        {
            return map.world.iconStore.standardBack;
        }

        public UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.construction;
        }

        public Item[] getItems()
        {
            return items;
        }

        public string getName()
        {
            return "Donate To Outpost";
        }

        public void nullTopItem()
        {
            items[0] = null;
        }

        public void rotateItems()
        {
            Item temp = items[0];
            for (int i = 0; i < items.Length - 1; i++)
            {
                items[i] = items[i + 1];
            }
            items[items.Length - 1] = temp;
        }
        public void rotateItemsReversed()
        {
            Item temp = items[items.Length - 1];
            for (int i = 0; i < items.Length - 1; i++)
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
            // If the trader opened with 100 gold and now has 70, delta becomes 30 and that is the
            // funding. A trader who gained gold gives a negative delta, which is passed on
            // unchanged.
            delta -= other.gold;
            outpost.receiveFunding(other, delta);
        }

    }

}
