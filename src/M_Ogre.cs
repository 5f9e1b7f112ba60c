using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class M_Ogre : Minion
    {
        public M_Ogre(Map map) : base(map)
        {
        }
            public override int getAttack()
        {
            throw new NotImplementedException();
        }
        public override Minion getClone()
        {
            throw new NotImplementedException();
        }
        public override int getCommandCost()
        {
            throw new NotImplementedException();
        }
        public override Sprite getIcon()
        {
            throw new NotImplementedException();
        }
        public override Sprite getIconBack()
        {
            throw new NotImplementedException();
        }
        public override int getMaxDefence()
        {
            throw new NotImplementedException();
        }
        public override int getMaxHP()
        {
            throw new NotImplementedException();
        }
        public override string getName()
        {
            throw new NotImplementedException();
        }
    }
}
