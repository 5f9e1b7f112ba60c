/*
 * Pairs a numeric value with the text explaining it; the constructor takes the text first.
 */
namespace Assets
{
    namespace Code
    {
        public class ReasonMsg
        {
            public double value;
            public string msg;
            public ReasonMsg(string v, double u)
            {
                msg = v;
                value = u;
            }
        }
    }
}
