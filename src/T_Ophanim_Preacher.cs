/*
 * Single-level trait that strengthens Ophanim faith whenever its holder completes a Ch_Infiltrate
 * while its unit is in a human settlement. It adds trait_preacherCharge to the first Pr_Opha_Faith
 * at the location. If none exists, it creates one with that charge and adds it to the location's
 * properties. Other challenge types, a missing unit or a non-human settlement do nothing.
 */
namespace Assets.Code
{
    public class T_Ophanim_Preacher : Trait
    {
        public T_Ophanim_Preacher()
        {
        }

        public override string getName()
        {
            return "Preacher";
        }

        public override string getDesc()
        {
            return "When completing an infiltrate challenge, automatically start an Ophanim cult with charge " + World.staticMap.param.trait_preacherCharge.ToString() + "%, or add to an existing one.";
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
                        foreach (Property pr in p.unit.location.properties)
                        {
                            Pr_Opha_Faith f = pr as Pr_Opha_Faith;

                            if (f != null)
                            {
                                // No upper clamp is applied to the charge here. Returning early
                                // means a second faith property is never created at the same
                                // location.
                                f.charge += p.map.param.trait_preacherCharge;
                                return;
                            }
                        }

                        // The new property starts at exactly the parameter value, so a preacher
                        // charge of 40 creates a faith at 40.
                        Pr_Opha_Faith faith = new Pr_Opha_Faith(p.unit.location);
                        faith.charge = p.map.param.trait_preacherCharge;
                        p.unit.location.properties.Add(faith);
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
