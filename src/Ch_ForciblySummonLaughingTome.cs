/*
 * Defines a slow challenge, complexity 50 at a flat 1 progress per turn, that gives the completing
 * agent a freshly created Laughing Tome. complete clears existing tomes through
 * I_LaughingTome.purgeExisting before it creates the new one. The challenge has no stat dependency
 * and no preconditions.
 */
namespace Assets.Code
{
    public class Ch_ForciblySummonLaughingTome : Challenge
    {
        public Ch_ForciblySummonLaughingTome(Location loc)
            : base(loc)
        {
        }

        public override string getName()
        {
            return "Forcibly Summon Tome"; 
        }

        public override double getProfile()
        {
            return 0; 
        }

        public override double getMenace()
        {
            return 0; 
        }

        /// <summary>
        /// Progress is 1 regardless of stats, so every agent works through the complexity of 50 at
        /// the same pace.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));

            return 1; 
        }

        public override double getComplexity()
        {
            return 50; 
        }

        public override int getCompletionProfile()
        {
            return 10; 
        }

        public override int getCompletionMenace()
        {
            return 15; 
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER; 
        }

        public override bool validFor(UA ua) 
        {
            return true;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.i_laughingTomeBound;
        }

        public override int isGoodTernary()
        {
            return -1; 
        }

        public override string getDesc()
        {
            return "Summon the Laughing King's Tome from anywhere, even if lost. Allows you to add it to the unit's inventory. This much slower challenge allows you to retrieve the tome even if it has been bound and is being carried by a hero. Summoning it will unbind it."; 
        }

        /// <summary>
        /// Purging runs before the new I_LaughingTome is built, so the tome created here is not
        /// affected by the purge. gainItem then gives it to the agent's person.
        /// </summary>
        public override void complete(UA u)
        {

             //remove any existing ones
            Person existing = I_LaughingTome.purgeExisting(map, true); 
            I_LaughingTome.purgeExisting(map, true); 
            //convert them to be off-world
            ItemToWorldExchange exc = new ItemToWorldExchange(map);

            //create new one
            I_LaughingTome ilt = new I_LaughingTome(map); 
            u.person.gainItem(ilt, false); 
        }
        public override bool valid()
        {
            return true; 
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
