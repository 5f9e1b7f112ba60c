using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UIMaster
    {
        public World world;
        public void removeBlocker(GameObject gameObject)
        {
            throw new NotImplementedException();
        }
        public void checkData()
        {
            throw new NotImplementedException();
        }
        public UIScrollableRight uiScrollables;
        public MonoBehaviour blocker;
        public void addBlocker(GameObject gameObject)
        {
            throw new NotImplementedException();
        }
        public UITopRight uiTopRight;
        public List<GameObject> blockerQueue;
        public UILeftPrimary uiLeftPrimary;
        public void setToMainMenu()
        {
            throw new NotImplementedException();
        }
        public UiInputs uiInputs;
        public UiMusic uiMusic;
        public UITopLeft uiTopLeft;
    }
}
