/*
 * A filler society action that takes ten turns, is always valid through the base default, scores
 * zero utility and changes nothing when it completes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class AN_Gridlock : AN
    {
        public AN_Gridlock(Map map) : base(map)
        {
            this.map = map;
        }

        public override string getName()
        {
            return "Political Gridlock";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.gridlock;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override int getTurnsRequired()
        {
            return 10;
        }

        public override string getShortDesc()
        {
            return "Does nothing of consequence";
        }

        public override void complete()
        {
            // Do nothing.
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons)
        {
            // A fixed zero with no reasons added, even when a list is passed.
            return 0;
        }

    }
}
