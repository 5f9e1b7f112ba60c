using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// A mod chosen in one of the workshop's lists is checked as a candidate upload. Cancelling does nothing.
    /// </summary>
    public class Sel2_Mods : SelectClickReceiver
    {
        public World world;
        public List<string> folders;

        public Sel2_Mods(World world, List<string> folders)
        {
            this.world = world;
            this.folders = folders;
        }

        public void cancelled()
        {

        }

        public void selectableClicked(string text, int index)
        {
            world.prefabStore.popTestingWorshopItem(folders[index], false);
        }
    }
}
