using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// Social and History types of Locations can host RulerActions that can be taken by the ruler, this class defines an
    /// abstract action that could be taken
    /// </summary>
    public abstract class Action {

        public Map map;
        public int locationIndex;

        public abstract string getName();

        public abstract string getShortDesc();

        public abstract Sprite getIconFore();

        public abstract Sprite getIconBack();

        public abstract void complete();

        /// <summary>
        /// Stores the map and location index rather than the Location; the location property looks
        /// it up again on each access.
        /// </summary>
        public Action(Location loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public Location location {
            get {
                return map.locations[locationIndex];
            }
        }

        /// <summary>
        /// Default duration is seven turns; shorter actions override this.
        /// </summary>
        public virtual int getTurnsRequired() {
            return 7;
        }


        /// <summary>
        /// The default score is only the ruler's reaction to this action's positive and negative
        /// tags. Reasons may be null.
        /// </summary>
        public virtual double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons) {
            return ruler.getTagUtility(getPositiveTags(), getNegativeTags(), reasons);
        }

        public virtual int[] getPositiveTags() {
            return new int[0];
        }

        public virtual int[] getNegativeTags() {
            return new int[0];
        }

        /// <summary>
        /// By default the action is offered to any ruler in any settlement.
        /// </summary>
        public virtual Boolean valid(Person ruler, SettlementHuman settlementHuman) {
            return true;
        }
    }
}
