/*
 * Single-level trait that each turn adds a +2 "Leader of the Faith" influence to the first
 * Pr_Opha_Faith at its holder's location, then stops. It does not check for a settlement or a
 * minimum charge, and it needs p.unit to be set.
 */
namespace Assets.Code
{
    public class T_Ophanim_LeaderOfTheFaith : Trait
    {
        public T_Ophanim_LeaderOfTheFaith()
        {
        }

        public override string getName()
        {
            return "Leader of the Faith";
        }

        public override string getDesc()
        {
            return "Increases any existing Ophanim Faith by 2% per turn while in the same location.";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            foreach (Property pr in p.unit.location.properties)
            {
                Pr_Opha_Faith f = pr as Pr_Opha_Faith;

                if (f != null)
                {
                    f.influences.Add(new ReasonMsg("Leader of the Faith", 2.0));
                    return;
                }
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
