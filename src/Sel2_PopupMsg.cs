/*
 * Minimal click receiver that echoes the clicked text in a popup and does nothing on cancel; the
 * index argument is ignored.
 */
namespace Assets.Code
{
    public class Sel2_PopupMsg : SelectClickReceiver
    {
        public Map map;

        public Sel2_PopupMsg(Map map)
        {
            this.map = map;
        }

        public void cancelled()
        {

        }

        public void selectableClicked(string text, int i)
        {
            map.world.prefabStore.popMsg("Clicked on: "+text, false, false);
        }
    }
}
