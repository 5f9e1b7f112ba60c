/*
 * Orders one idle army from an Ophanim-controlled society to raze a human settlement marked by
 * doubt. validTarget accepts a human settlement whose society is Ophanim-controlled or a dark
 * empire and that carries a Pr_Opha_Doubt property. cast then scores every idle Ophanim army and
 * gives the best one a Task_GoRazeLocation. When no army qualifies, cast shows a popup instead,
 * after base.cast has already run.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_ExciseDoubt : Power
    {

        public P_Opha_ExciseDoubt(Map map) : base(map) { }

        public override string getName() { return "Excise Doubt"; }

        public override string getDesc()
        {
            return "Causes an army (if one is available and has no current ask) in a nation you control to raze the targetted human settlement you control to remove all doubt. A major price to pay, but necessary to stop the unfaithful from undermining the society.";
        }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimRootOutDissent; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc)
        {
            // Both society flags are read from the target's own society. The army chosen in cast
            // must come from an Ophanim-controlled society, but cast does not check that it is
            // this one.
            if (loc.settlement is SettlementHuman && loc.soc is Society && (((Society)loc.soc).isOphanimControlled || ((Society)loc.soc).isDarkEmpire))
            {
                // Any single Pr_Opha_Doubt property is enough, and its charge is not read.
                foreach (Property p in loc.properties)
                {
                    if (p is Pr_Opha_Doubt)
                    {
                        return true;
                    }
                }
                return false;
            }
            else { return false; }
        }

        public override int getCost() { return map.param.power_opha_exciseDoubtCost; }

        public override void cast(Location location)
        {
            base.cast(location);
            double maxDev = 0;
            Unit toOrder = null;
            foreach(Unit unit in map.units)
            {
                if(unit is UM_HumanArmy && unit.society is Society && ((Society)unit.society).isOphanimControlled && unit.task == null)
                {
                    // The score grows with hit points and shrinks with step distance, and the 2
                    // keeps the divisor positive at distance zero. Example: 10 hp at 3 steps
                    // scores 10/5 = 2, while 12 hp standing on the target scores 12/2 = 6.
                    double ev = unit.hp / (2 + unit.map.getStepDist(location, unit.location));
                    // Because of the null check, the first idle army becomes the pick even when
                    // its score is zero. A later army replaces it only with a strictly higher
                    // score, so on a tie the earlier army in map.units is kept.
                    if(ev > maxDev || toOrder == null)
                    {
                        maxDev = ev;
                        toOrder = unit;
                    }
                }
            }
            if(toOrder != null)
            {
                toOrder.task = new Task_GoRazeLocation(location);
                map.addUnifiedMessage(toOrder, location, "Raze orders issued", toOrder.getName() + " has been tasked with razing " + location.getName(true), UnifiedMessage.messageType.OPHANIM_RAZE_ORDERS, false);
            }
            else
            {
                map.world.prefabStore.popMsg("Unable to find any armies currently without a task");
            }
        }

        public override string getFlavour() { return "Those who do not see the perfection of the God must be removed, at all costs. They are a poison which infects the body of the nation, and those who shelter them, or those who are caught up in the cleansing, are acceptable deaths for this great purpose."; }

        public override string getRestrictionText() { return "Must be cast on a city with <b>Ophanim's Faith</b> > 150% in a human society taken over by Ophanim"; }
    }
}
