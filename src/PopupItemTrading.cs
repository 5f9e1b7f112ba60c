/*
 * Drives a popup in which two traders, A on the left and B on the right, exchange gold and the
 * item in each one's top slot. populate stores both traders, the optional gold limits and each
 * side's starting gold, then draws the panel. Each button handler changes the traders through
 * ItemTradeInterface and then calls checkData to redraw every slot, both gold totals and the limit
 * label. Items cross between sides only at index 0, so the rotate handlers are how other slots
 * reach the top. dismiss ends trading on both sides and passes this popup's game object to
 * ui.removeBlocker.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class PopupItemTrading : MonoBehaviour
    {

        public UIMaster ui;

        public Text title;
        public Text nameA, nameB;
        public Text goldA, goldB;
        public Image attFore, attBack, defFore, defBack;
        /// <summary>
        /// The Att arrays draw A's item slots and the Def arrays draw B's. They are indexed by item
        /// slot, so each must be at least as long as that trader's item array, or checkData goes
        /// out of range.
        /// </summary>
        public Image[] minionsAttFore, minionsAttBack, minionsDefFore, minionsDefBack;

        public Text[] attMinionNames, defMinionNames, attMinionStats, defMinionStats;
        public Text maxTradeText;

        public Text buttonName;

        public bool canLeave = false;
        /// <summary>
        /// A value of -1 means no limit. maxTradeA caps how far A's gold may rise above
        /// initialGoldA. maxTradeB caps how far A's gold may fall below it. The B handlers apply
        /// the same caps from B's side: maxTradeB limits B's gain and maxTradeA limits B's loss.
        /// </summary>
        public int maxTradeA = -1;
        public int maxTradeB = -1;

        public ItemTradeInterface traderA, traderB;
        public World world;

        /// <summary>
        /// Limits are measured from these baselines, not from current gold, so repeated button
        /// presses add up against the same cap.
        /// </summary>
        public double initialGoldA, initialGoldB;

        /// <summary>
        /// Must run before any handler, since the handlers dereference the traders and world stored
        /// here.
        /// </summary>
        public void populate(World world, ItemTradeInterface a, ItemTradeInterface b, string text, int maxA = -1, int maxB = -1)
        {
            title.text = text;
            this.world = world;
            traderA = a;
            traderB = b;
            attFore.sprite = a.getIconFore();
            attBack.sprite = a.getIconBack();
            defFore.sprite = b.getIconFore();
            defBack.sprite = b.getIconBack();
            nameA.text = a.getName();
            nameB.text = b.getName();
            maxTradeA = maxA;
            maxTradeB = maxB;

            // Captured before any transfer, so the limits count the whole session's net change.
            initialGoldA = a.getGold();
            initialGoldB = b.getGold();

            checkData();
        }

        /// <summary>
        /// For each of B's slots, if B's top holds an item, A is rotated in reverse until its top
        /// is empty. The item then moves there and B's top is cleared. B is rotated so its next
        /// slot comes to the top. If A's top never empties within A's slot count, the item stays
        /// with B. Finally, all of B's gold that the limits allow moves to A.
        /// </summary>
        public void bTakeAll()
        {
            for (int i = 0; i < traderB.getItems().Length; i++)
            {
                // Only index 0 is read because the rotation after this brings each of B's slots to
                // the top in turn.
                if (traderB.getItems()[0] != null)
                    for (int j = 0; j < traderA.getItems().Length; j++)
                    {
                        if (traderA.getItems()[0] == null)
                        {
                            traderA.setTopItem(traderB.getItems()[0]);
                            traderB.setTopItem(null);
                            break;
                        }
                        traderA.rotateItemsReversed();
                    }
                traderB.rotateItems();
            }
            bSwapGoldA1();
            checkData();
        }

        /// <summary>
        /// Rebuilds the whole display from the traders' current state.
        /// </summary>
        public void checkData()
        {
            for (int i = 0; i < traderA.getItems().Length; i++)
            {
                if (traderA.getItems()[i] == null)
                {
                    // Empty slots get the clear texture and blank text, so a slot vacated by a
                    // move does not keep the previous item's icon.
                    minionsAttFore[i].sprite = world.textureStore.clear;
                    minionsAttBack[i].sprite = world.textureStore.clear;
                    attMinionNames[i].text = "";
                    attMinionStats[i].text = "";
                    continue;
                }

                minionsAttFore[i].sprite = traderA.getItems()[i].getIconFore();
                minionsAttBack[i].sprite = traderA.getItems()[i].getIconBack();
                attMinionNames[i].text = traderA.getItems()[i].getName();
                attMinionStats[i].text = traderA.getItems()[i].getShortDesc();
            }

            for (int i = 0; i < traderB.getItems().Length; i++)
            {
                if (traderB.getItems()[i] == null)
                {
                    minionsDefFore[i].sprite = world.textureStore.clear;
                    minionsDefBack[i].sprite = world.textureStore.clear;
                    defMinionNames[i].text = "";
                    defMinionStats[i].text = "";
                    continue;
                }

                minionsDefFore[i].sprite = traderB.getItems()[i].getIconFore();
                minionsDefBack[i].sprite = traderB.getItems()[i].getIconBack();
                defMinionNames[i].text = traderB.getItems()[i].getName();
                defMinionStats[i].text = traderB.getItems()[i].getShortDesc();
            }

            // Gold is a double truncated for display; 12.9 shows as 12.
            goldA.text = ((int)traderA.getGold()).ToString();
            goldB.text = ((int)traderB.getGold()).ToString();

            // With no limits the label is blank. With only maxTradeA it shows "Max Takable". With
            // only maxTradeB it shows "Max Givable". With both, e.g. 30 and 10, it reads "Max
            // Trade: 30/10".
            if (maxTradeA == -1 && maxTradeB == -1)
            {
                maxTradeText.text = "";
            }
            else if (maxTradeA != -1 && maxTradeB == -1)
            {
                maxTradeText.text = "Max Takable: " + maxTradeA.ToString();
            }
            else if (maxTradeA == -1 && maxTradeB != -1)
            {
                maxTradeText.text = "Max Givable: " + maxTradeB.ToString();
            }
            else
            {
                maxTradeText.text = "Max Trade: " + maxTradeA.ToString() + "/" + maxTradeB.ToString();
            }
        }

        /// <summary>
        /// Exchanges the two top slots whether or not either holds an item.
        /// </summary>
        public void swapTop()
        {
            Item top = traderB.getItems()[0];
            traderB.setTopItem(traderA.getItems()[0]);
            traderA.setTopItem(top);

            checkData();
        }

        /// <summary>
        /// Moves all of B's gold to A, clamped to the limits. With initialGoldA 100, A at 100,
        /// maxTradeA 30 and B at 80, delta starts at 80. A's gain would be 80 &gt; 30, so delta
        /// becomes 100 - 100 + 30 = 30, and A ends at 130. A second press computes delta 100 - 130
        /// + 30 = 0, so nothing moves.
        /// </summary>
        public void bSwapGoldA1()
        {
            int delta = (int)traderB.getGold();
            if (maxTradeA != -1)
            {
                if ((traderA.getGold() + delta) - initialGoldA > maxTradeA)
                {
                    delta = (int)(initialGoldA - traderA.getGold() + maxTradeA);
                }
            }
            // If A would still end more than maxTradeB below its starting gold, delta is reset so
            // that A lands exactly on that floor.
            if (maxTradeB != -1)
            {
                if ((traderA.getGold() + delta) - initialGoldA < -maxTradeB)
                {
                    delta = (int)(initialGoldA - traderA.getGold() - maxTradeB);
                }
            }
            traderB.addGold(-delta);
            traderA.addGold(delta);
            checkData();
        }

        /// <summary>
        /// Same clamping as bSwapGoldA1, but moves at most 25 gold, or less if B holds fewer.
        /// </summary>
        public void bSwapGoldA2()
        {
            int delta = (int)Math.Min(25, traderB.getGold());
            if (maxTradeA != -1)
            {
                if ((traderA.getGold() + delta) - initialGoldA > maxTradeA)
                {
                    delta = (int)(initialGoldA - traderA.getGold() + maxTradeA);
                }
            }
            if (maxTradeB != -1)
            {
                if ((traderA.getGold() + delta) - initialGoldA < -maxTradeB)
                {
                    delta = (int)(initialGoldA - traderA.getGold() - maxTradeB);
                }
            }
            traderB.addGold(-delta);
            traderA.addGold(delta);
            checkData();
        }

        /// <summary>
        /// Moves a single gold to A, or nothing if B has less than one.
        /// </summary>
        public void bSwapGoldA3()
        {
            int delta = (int)Math.Min(1, traderB.getGold());
            if (maxTradeA != -1)
            {
                if ((traderA.getGold() + delta) - initialGoldA > maxTradeA)
                {
                    delta = (int)(initialGoldA - traderA.getGold() + maxTradeA);
                }
            }
            if (maxTradeB != -1)
            {
                if ((traderA.getGold() + delta) - initialGoldA < -maxTradeB)
                {
                    delta = (int)(initialGoldA - traderA.getGold() - maxTradeB);
                }
            }
            traderB.addGold(-delta);
            traderA.addGold(delta);
            checkData();
        }

        /// <summary>
        /// Mirror of the A handlers. Gold flows from A to B, with maxTradeB capping B's net gain
        /// and maxTradeA capping B's net loss.
        /// </summary>
        public void bSwapGoldB1()
        {
            int delta = (int)traderA.getGold();
            if (maxTradeB != -1)
            {
                if ((traderB.getGold() + delta) - initialGoldB > maxTradeB)
                {
                    delta = (int)(initialGoldB - traderB.getGold() + maxTradeB);
                }
            }
            if (maxTradeA != -1)
            {
                if ((traderB.getGold() + delta) - initialGoldB < -maxTradeA)
                {
                    delta = (int)(initialGoldB - traderB.getGold() - maxTradeA);
                }
            }
            traderB.addGold(delta);
            traderA.addGold(-delta);
            checkData();
        }

        /// <summary>
        /// Moves at most 25 gold from A to B, or less if A holds fewer, under the same clamps.
        /// </summary>
        public void bSwapGoldB2()
        {
            int delta = (int)Math.Min(25, traderA.getGold());
            if (maxTradeB != -1)
            {
                if ((traderB.getGold() + delta) - initialGoldB > maxTradeB)
                {
                    delta = (int)(initialGoldB - traderB.getGold() + maxTradeB);
                }
            }
            if (maxTradeA != -1)
            {
                if ((traderB.getGold() + delta) - initialGoldB < -maxTradeA)
                {
                    delta = (int)(initialGoldB - traderB.getGold() - maxTradeA);
                }
            }
            traderB.addGold(delta);
            traderA.addGold(-delta);
            checkData();
        }

        /// <summary>
        /// Moves a single gold from A to B when A has at least one.
        /// </summary>
        public void bSwapGoldB3()
        {
            int delta = (int)Math.Min(1, traderA.getGold());
            if (maxTradeB != -1)
            {
                if ((traderB.getGold() + delta) - initialGoldB > maxTradeB)
                {
                    delta = (int)(initialGoldB - traderB.getGold() + maxTradeB);
                }
            }
            if (maxTradeA != -1)
            {
                if ((traderB.getGold() + delta) - initialGoldB < -maxTradeA)
                {
                    delta = (int)(initialGoldB - traderB.getGold() - maxTradeA);
                }
            }
            traderB.addGold(delta);
            traderA.addGold(-delta);
            checkData();
        }

        /// <summary>
        /// The left and right rotate buttons cycle A's and B's slots respectively, to choose which
        /// item sits at index 0 for swapTop.
        /// </summary>
        public void bRotateLeft()
        {
            traderA.rotateItems();
            checkData();
        }

        public void bRotateRight()
        {
            traderB.rotateItems();
            checkData();
        }

        public void bRotateLeftReverse()
        {
            traderA.rotateItemsReversed();
            checkData();
        }

        public void bRotateRightReverse()
        {
            traderB.rotateItemsReversed();
            checkData();
        }

        /// <summary>
        /// Both traders are ended before the popup is removed, so neither is left in trading state.
        /// </summary>
        public void dismiss()
        {
            traderA.endTrading();
            traderB.endTrading();
            ui.removeBlocker(gameObject);
        }
    }
}
