/*
 * Limited-charge evil artefact that marks damaged heroes with a shadow-gaining trait. Each new
 * mark spends one charge. When charges reach zero, the blade deletes itself from the wielder's
 * items during the attack. Its turn tick also removes it from any owner whose charges are at or
 * below zero.
 */
using System;

namespace Assets.Code
{
    public class I_RuinousBlade : Item
    {

        /// <summary>
        /// Remaining uses, starting at item_ruinousBladeCharges and shown in the description.
        /// </summary>
        public int charges;

        public I_RuinousBlade(Map map) : base(map)
        {
            charges = map.param.item_ruinousBladeCharges;
        }

        public override String getName()
        {
            return "The Ruinous Blade";
        }

           
        public override String getShortDesc()
        {
            return "This weapon corrupts those it deals HP damage to. Other than the Chosen One, any hero who takes damage from this blade will begin to gain shadow at " + (int)(100 * map.param.item_ruinousBladeShadowPerTurn) +  "% per turn, allowing you to corrupt them eventually. Doesn't stack, " + charges + " uses";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_ruinousBlade;
        }
        public override void turnTick(Person owner)
        {
            // Covers a blade whose charges are already spent without passing through the removal
            // in launchAttack, for example one created with zero charges.
            if(charges <= 0)
            {
                for(int i = 0; i < owner.items.Length; i++)
                {
                    if(owner.items[i] == this)
                    {
                        owner.items[i] = null;
                    }
                }
            }
        }
        public override int getLevel()
        {
            return LEVEL_ARTEFACT;
        }
        public override int getMorality()
        {
            return MORALITY_EVIL;
        }
        public override void launchAttack(BattleAgents battle, UA me, UA them, int dealt, int defBefore)
        {
            base.launchAttack(battle, me, them, dealt, defBefore);
            foreach (Trait t in them.person.traits)
            {
                // Any target holding T_ChosenOne is skipped entirely, after the base attack has
                // already run.
                if (t is T_ChosenOne) return;
            }
            if (dealt > 0)
            {
                T_RuinousBlade rb = null;
                foreach (Trait t in them.person.traits)
                {
                    if (t is T_RuinousBlade) rb = (T_RuinousBlade)t;
                }
                // A target that already carries the trait gets nothing and costs no charge, so the
                // effect does not stack.
                if (rb == null)
                {
                    if (battle.getGraphical() != null)
                    {
                        battle.getGraphical().addMsg(me.getName() + " uses " + getName(), new UnityEngine.Color(0.3f, 0.7f, 0.2f));
                    }
                    rb = new T_RuinousBlade();
                    them.person.receiveTrait(rb);
                    // Charges drop only when a new trait is applied. With 2 charges, two fresh
                    // targets empty the blade, and it crumbles on the second hit.
                    charges -= 1;
                    if(charges <= 0)
                    {
                        for (int i = 0; i < me.person.items.Length; i++)
                        {
                            if (me.person.items[i] == this)
                            {
                                me.person.items[i] = null;
                                if (battle.getGraphical() != null)
                                {
                                    battle.getGraphical().addMsg("The Ruinous Blade crumbles to nothing", new UnityEngine.Color(0.7f, 0.0f, 0.0f));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
