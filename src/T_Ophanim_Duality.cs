/*
 * Single-level trait that alternates between two outcomes each time its holder completes a
 * Ch_Infiltrate while its unit is in a human settlement. With state false, it adds
 * trait_dualityShadowCharge percent to the settlement's shadow, capped at 1.0. With state true, it
 * adds trait_preacherCharge to the location's first Pr_Opha_Faith, capped at 300, or creates one
 * with that charge. The state flips after either outcome. A completion with no unit, or outside a
 * human settlement, leaves the state unchanged.
 */
namespace Assets.Code
{
    public class T_Ophanim_Duality : Trait
    {
        /// <summary>
        /// false selects the shadow outcome next and true the faith outcome. It defaults to false,
        /// so the first infiltration adds shadow.
        /// </summary>
        public bool state;

        public T_Ophanim_Duality()
        {
        }

        public override string getName()
        {
            return "Duality (" + (state ? "faith" : "shadow") + ")";
        }

        public override string getDesc()
        {
            return "When completing an infiltrate challenge, alernately add " + World.staticMap.param.trait_dualityShadowCharge.ToString() + " shadow or automatically start an Ophanim cult with charge " + World.staticMap.param.trait_preacherCharge.ToString() + "%, or add to an existing one. (Next outcome is to add " + (state ? "faith" : "shadow") + ")";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void completeChallenge(Challenge challenge)
        {
            if (challenge is Ch_Infiltrate)
            {
                Person p = assignedTo;

                if (p.unit != null)
                {
                    SettlementHuman sh = p.unit.location.settlement as SettlementHuman;

                    if (sh != null)
                    {
                        if (!state)
                        {
                            // The parameter is a percentage, so a value of 10 adds 0.1. Shadow at
                            // 0.95 would reach 1.05 and is clamped to 1.0.
                            sh.shadow += World.staticMap.param.trait_dualityShadowCharge / 100.0;

                            if (sh.shadow > 1.0)
                            {
                                sh.shadow = 1.0;
                            }
                        }
                        else
                        {
                            foreach (Property pr in p.unit.location.properties)
                            {
                                Pr_Opha_Faith f = pr as Pr_Opha_Faith;

                                if (f != null)
                                {
                                    // For example, a charge of 280 plus a preacher charge of 40
                                    // gives 320, which is trimmed to 300.
                                    f.charge += p.map.param.trait_preacherCharge;

                                    if (f.charge > 300.0)
                                    {
                                        f.charge = 300.0;
                                    }

                                    // Returning here skips the faith creation below, so the state
                                    // is flipped before returning.
                                    state = !state;
                                    return;
                                }
                            }

                            // Reached only when the location has no faith property. The new one
                            // gets the bare parameter as its charge.
                            Pr_Opha_Faith faith = new Pr_Opha_Faith(p.unit.location);
                            faith.charge = p.map.param.trait_preacherCharge;
                            p.unit.location.properties.Add(faith);
                        }

                        state = !state;
                    }
                }
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
