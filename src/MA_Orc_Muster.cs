/*
 * A monster action in which an orc horde spends five turns raising an army at its capital. It
 * applies only when the capital's settlement is an orc camp with no army of its own. getUtility
 * and complete both use capitalCamp to find that camp, so the two always judge the same place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The horde musters a new army at its capital camp when the camp has none.
    /// </summary>
    public class MA_Orc_Muster : MonsterAction
    {
        public SG_Orc orcs;

        public MA_Orc_Muster(SG_Orc sG_Orc)
        {
            orcs = sG_Orc;
        }
        public override Sprite getIconFore()
        {
            return orcs.map.world.iconStore.muster;
        }
        public override string getName()
        {
            return "Muster";
        }
        public override string getShortDesc()
        {
            return orcs.getName() + " gather their warriors into a new army at their capital";
        }
        public override int getTurnsRequired()
        {
            return 5;
        }
        public override double getUtility(List<ReasonMsg> msgs)
        {
            Set_OrcCamp camp = capitalCamp();
            // The -1000 covers three cases: the horde has no capital, the capital holds no orc
            // camp, or the camp already has an army.
            if (camp == null || camp.army != null)
            {
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("No camp without an army", -1000));
                }
                return -1000;
            }
            double utility = 20;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("No army", 20));
            }
            if (orcs.suppression > 0)
            {
                utility -= orcs.suppression;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Suppression", -orcs.suppression));
                }
            }
            return utility;
        }
        public override void complete()
        {
            Set_OrcCamp camp = capitalCamp();
            // This check is repeated because the camp may have gained an army, or been lost,
            // during the five turns.
            if (camp == null || camp.army != null)
            {
                return;
            }
            // The new army is linked to the camp and registered both at the location and in the
            // map's unit list, so it appears in both.
            camp.army = new UM_OrcArmy(camp.location, orcs, camp);
            camp.location.units.Add(camp.army);
            orcs.map.units.Add(camp.army);
        }
        public Set_OrcCamp capitalCamp()
        {
            // A capital of -1 means the horde has no capital.
            if (orcs.capital == -1)
            {
                return null;
            }
            // The `as` cast gives null if the settlement is not an orc camp or if there is none.
            return orcs.map.locations[orcs.capital].settlement as Set_OrcCamp;
        }
    }
}
