/*
 * Battle effect whose lethality delta is the fixed socialGroup_orc_orcMagicCombatBuff parameter;
 * BattleArmy.cycle multiplies the side's damage by one plus it, so 0.2 would give ×1.2, matching
 * the "+20%" shown.
 */
using UnityEngine;

namespace Assets.Code
{
    public class BE_OrcMagics : BattleEffect
    {
        public BE_OrcMagics(BattleArmy b) : base(b)
        {
        }

        public override Sprite getIconFore()
        {
            return map.world.textureStore.unit_magicOrc;
        }

        public override string getName()
        {
            return "Orc Magics";
        }

        public override string getShortDesc()
        {
            return "Orc magics have boosted the performance of the armies on " +
                   "this side by +" + (int) (100.0 * map.param.socialGroup_orc_orcMagicCombatBuff) + "%";
        }

        public override double getLethalityDelta()
        {
            return map.param.socialGroup_orc_orcMagicCombatBuff;
        }
    }
}
