namespace Assets.Code
{
    /// <summary>
    /// The kind every society starts as: a sovereign at the capital and noble houses, no elections.
    /// </summary>
    public class SocType_Kingdom : SocType
    {
        public override string getName()
        {
            return "Kingdom";
        }

        public override string getDesc()
        {
            return "Ruled by a sovereign from the capital, with the lesser settlements held by the nobles of its houses.";
        }

        public override bool periodicElection()
        {
            return false;
        }

        public override bool usesHouses()
        {
            return true;
        }
    }
}
