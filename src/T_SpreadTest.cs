/*
 * Trait that copies itself between agents sharing a location. Each turn, every UA at the holder's
 * location that lacks a T_SpreadTest receives a new one. It also adds intrigue equal to its level,
 * up to five levels.
 */
namespace Assets.Code
{
    public class T_SpreadTest : Trait
    {
        public T_SpreadTest()
        {
        }

        public override string getName()
        {
            return "Spread Test";
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            foreach (Unit u in p.getLocation().units)
            {
                if (u is UA)
                {
                    bool found = false;

                    // Any unit already holding the trait is skipped, including the holder if it is
                    // listed.
                    foreach (Trait t in u.person.traits)
                    {
                        if (t is T_SpreadTest)
                        {
                            // The loop keeps scanning after a match; this does not change the
                            // result.
                            found = true;
                        }
                    }

                    if (!found)
                    {
                        T_SpreadTest t = new T_SpreadTest();
                        u.person.receiveTrait(t);
                    }
                }
            }
        }

        public override string getDesc()
        {
            return "Increases the intrigue stat by 1 per level of this skill.";
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override int getIntrigueChange()
        {
            return level;
        }

        public override int[] getTags()
        {
            return new int[]{Tags.INTRIGUE};
        }
    }
}
