/*
 * Declares what a trading party must offer: its gold and items, a way to add gold, set the top
 * item or rotate the list either way, and its icons and name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public interface ItemTradeInterface
    {
        double getGold();
        Item[] getItems();
        void addGold(int delta);
        void setTopItem(Item item);
        void rotateItems();
        void rotateItemsReversed();
        void endTrading();
        Sprite getIconBack();
        Sprite getIconFore();
        string getName();
    }
}
