/*
 * Culture record holding only an integer graphics index, default zero.
 */
namespace Assets.Code
{
    public class Culture
    {
        public int graphicsIndex;
    }
}
