/*
 * Single-level trait that, when acquired, makes up to two non-commandable heroes like the holder.
 * Each of two passes scans every unit on the map and keeps the UAG hero nearest the holder's unit
 * among those whose preference toward the holder is zero. It then boosts that hero's preference
 * and posts a unified message naming the hero.
 */
namespace Assets.Code
{
    public class T_MonkeyAdorable : Trait
    {
        public T_MonkeyAdorable()
        {
        }

        public override string getName()
        {
            return "Adorable Monkey";
        }

        public override string getDesc()
        {
            return "When this trait is first acquired, the two nearest heroes without any opinion on the agent will gain a liking towards the agent";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
        }

        public override void onAcquire(Person person)
        {

            for (int i = 0; i < 2; i++)
            {
                // dist is only compared once targetHero is set, because the first eligible hero is
                // taken unconditionally.
                double dist = 0.0;
                UAG targetHero = null;

                foreach (Unit u in person.map.units)
                {
                    UAG hero = u as UAG;

                    // The preference toward the holder is looked up under the holder's index plus
                    // 10000. The same key is boosted below.
                    if (hero != null && hero.isCommandable() == false && hero.person.getPreferenceLevel(person.index + 10000) == 0)
                    {
                        int d = person.map.getStepDist(person.unit.location, hero.location);

                        // The strict comparison keeps the earliest-found hero when two are at
                        // equal step distance.
                        if (targetHero == null || dist > d)
                        {
                            targetHero = hero;
                            dist = d;
                        }
                    }
                }

                // With no eligible hero left, the loop ends early, so fewer than two heroes may be
                // affected.
                if (targetHero == null)
                {
                    break;
                }

                targetHero.person.boostPreference(person.index + 10000);

                targetHero.map.addUnifiedMessage(person.unit, targetHero, "Adorable Monkey", "Before being recruited, The Trickster's path took her to the various villages and cities nearby, and her pet and accomplice, Mister Edgar, gained her many friends. " + targetHero.getName() + " was one of these, and retains fond memories of her", UnifiedMessage.messageType.ADORABLE_MONKEY, false);
            }
        }

        public override int[] getTags()
        {
            return new int[]{Tags.COMBAT};
        }
    }
}
