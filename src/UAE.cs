using System.Linq;

namespace Assets.Code
{
    //agent without a soul, which never disbands
    public abstract class UAE : UA
    {
        public UAE(Location loc, Society sg) : base(loc, sg)
        {
            // Both constructors clear the soul flag, so every subclass is soulless whichever
            // constructor it uses.
            person.hasSoul = false;
        }

        public UAE(Location loc, SocialGroup sg, Person p) : base(loc, sg, p)
        {
            person.hasSoul = false;
        }

        //override (from UA.turnTick) to prevent creatures disbanding
        public override bool checkForDisband(Map map)
        {
            return false;
        }

        public override bool definesName()
        {
            return true;
        }

        public override void turnTick(Map map)
        {
            base.turnTick(map);
        }
    }
}
