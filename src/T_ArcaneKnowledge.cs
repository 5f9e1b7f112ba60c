/*
 * A trait that makes sure its holder's unit, when that unit is a UA, has one each of the
 * Rt_StudyGeomancy, Rt_StudyDeath and Rt_StudyBlood rituals. onAcquire adds whichever are missing
 * as soon as the trait is gained. turnTick runs the same check on every call, so a study ritual
 * that is removed from the list comes back on the next tick. Each ritual is built with the unit's
 * current location and the unit itself. The trait can stack to level 1000, shows its level in its
 * name, and carries no tags.
 */
namespace Assets.Code
{
    public class T_ArcaneKnowledge : Trait
    {
        public T_ArcaneKnowledge()
        {

        }

        public override string getName()
        {
            // The level appears in parentheses, so a level-3 trait reads "Arcane Knowledge (3)".
            return "Arcane Knowledge ("+level+")";
        }

        public override string getDesc()
        {
            return "This character has studied some arcane secrets. but has yet to complete the process and turn them into concrete magical skills.";
        }

        public override void turnTick(Person p)
        {
            // If the person's unit is not a UA, or is null, the as-cast gives null and nothing is
            // added.
            var ua = p.unit as UA;
            if (ua != null)
            {
                // Each of the three scans looks for any instance of one ritual type and adds a new
                // one only when none is found, so these checks never add a second ritual of a type
                // that is already present.
                bool geo = false;
                foreach(var r in ua.rituals)
                {
                    if(r is Rt_StudyGeomancy)
                    {
                        geo = true;
                    }
                }
                if (!geo)
                {
                    ua.rituals.Add(new Rt_StudyGeomancy(ua.location, ua));
                }

                bool death = false;
                foreach (var r in ua.rituals)
                {
                    if (r is Rt_StudyDeath)
                    {
                        death = true;
                    }
                }
                if (!death)
                {
                    ua.rituals.Add(new Rt_StudyDeath(ua.location, ua));
                }

                bool blood = false;
                foreach (var r in ua.rituals)
                {
                    if (r is Rt_StudyBlood)
                    {
                        blood = true;
                    }
                }
                if (!blood)
                {
                    ua.rituals.Add(new Rt_StudyBlood(ua.location, ua));
                }
            }
        }

        public override void onAcquire(Person person)
        {
            base.onAcquire(person);
            // These are the same three checks as turnTick, run at once so the rituals exist before
            // the first tick; the base call runs first.
            var ua = person.unit as UA;
            if (ua != null)
            {
                bool geo = false;
                foreach (var r in ua.rituals)
                {
                    if (r is Rt_StudyGeomancy)
                    {
                        geo = true;
                    }
                }
                if (!geo)
                {
                    ua.rituals.Add(new Rt_StudyGeomancy(ua.location, ua));
                }

                bool death = false;
                foreach (var r in ua.rituals)
                {
                    if (r is Rt_StudyDeath)
                    {
                        death = true;
                    }
                }
                if (!death)
                {
                    ua.rituals.Add(new Rt_StudyDeath(ua.location, ua));
                }

                bool blood = false;
                foreach (var r in ua.rituals)
                {
                    if (r is Rt_StudyBlood)
                    {
                        blood = true;
                    }
                }
                if (!blood)
                {
                    ua.rituals.Add(new Rt_StudyBlood(ua.location, ua));
                }
            }
        }

        public override int getMaxLevel()
        {
            return 1000;
        }

        public override int[] getTags()
        {
            // An empty array means the trait belongs to no tag group.
            return new int[] {};
        }
    }
}
