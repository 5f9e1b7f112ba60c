/*
 * Single-level trait that raises its holder's personal shadow by item_ruinousBladeShadowPerTurn
 * each turn, capped at 1.0.
 */
namespace Assets.Code
{
    public class T_RuinousBlade : Trait
    {
        public T_RuinousBlade()
        {
        }

        public override string getName()
        {
            return "Ruinous Blade";
        }

        public override string getDesc()
        {
            // The fraction is shown as a truncated percentage: 0.025 becomes 2.5 and then 2%.
            return "This hero will gain " + ((int)(100.0 * assignedTo.map.param.item_ruinousBladeShadowPerTurn)).ToString() + "% shadow per turn";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            // Near the cap, 0.99 plus 0.02 gives 1.01, which is clamped back to 1.0.
            p.shadow += p.map.param.item_ruinousBladeShadowPerTurn;

            if (p.shadow > 1.0)
            {
                p.shadow = 1.0;
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
