/*
 * Battle effect that raises one side's damage in step with a supporting agent's geomancy mastery,
 * and whose turnTick turns false once that agent stops performing a challenge.
 */
using UnityEngine;

namespace Assets.Code
{
    public class BE_GeomanticSupport : BattleEffect
    {
        public UA caster;

        public BE_GeomanticSupport(BattleArmy b, UA caster) : base(b)
        {
            this.caster = caster;
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.geomanticSupport;
        }

        public override string getName()
        {
            return "Geomantic Support";
        }

        public override string getShortDesc()
        {
            return "A nearby mage is supporting this side of the battle, enhancing the damage they deal by " +
                   (int) (100.0 * map.param.mg_geomanticSupportBuffPercent) + "% per level of geomantic mastery of " +
                   "the caster (+" +
                   (int) (100.0 * map.param.mg_geomanticSupportBuffPercent * caster.getGeomancyMastery()) + "%)";
        }

        /// <summary>
        /// Returns true only while the caster's task is Task_PerformChallenge; the base call's
        /// result is ignored.
        /// </summary>
        public override bool turnTick()
        {
            base.turnTick();
            return caster.task is Task_PerformChallenge;
        }

        /// <summary>
        /// With a buff of 0.1 and mastery 3 this returns 0.3, which BattleArmy.cycle turns into a
        /// ×1.3 damage factor.
        /// </summary>
        public override double getLethalityDelta()
        {
            return map.param.mg_geomanticSupportBuffPercent * caster.getGeomancyMastery();
        }
    }
}
