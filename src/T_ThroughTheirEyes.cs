/*
 * Changes security in two ways: through the settlements this person rules, and through the
 * settlements their unit is visiting. Both hooks return the same map parameter. The trait removes
 * itself as soon as the person's unit becomes commandable.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_ThroughTheirEyes : Trait
    {
        public T_ThroughTheirEyes()
        {
        }

        public override string getName()
        {
            return "Through their Eyes";
        }

        public override string getDesc()
        {
            // The parameter's value is shown and applied without any change. Whether it lowers or
            // raises security depends on its sign.
            return "Reduces security on locations ruled or currently being visited by this person by " + World.staticMap.param.mg_seeThroughTheirEyesSecurityChange;
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            // A person with no unit keeps the trait, since removal requires a commandable unit.
            if (p.unit != null && p.unit.isCommandable())
            {
                p.traits.Remove(this);
            }
        }

        public override int getSecurityChangeFromRuler(SettlementHuman settlementHuman, Person ruler)
        {
            // Both arguments are ignored, so every ruled settlement receives the same change.
            return World.staticMap.param.mg_seeThroughTheirEyesSecurityChange;
        }

        public override int getSecurityChange(Unit u, SettlementHuman settlementHuman)
        {
            // The unit and settlement are likewise ignored here, so any visited settlement gets
            // the same value.
            return World.staticMap.param.mg_seeThroughTheirEyesSecurityChange;
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
