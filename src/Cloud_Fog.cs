using UnityEngine;

namespace Assets.Code
{
    public class Cloud_Fog : Cloud
    {
        public int age = 0;
        public static int maxAge = 5;

        /// <summary>
        /// Next() is non-negative, so the modulo below always gives a valid sprite index, provided
        /// cloud_fog is not empty.
        /// </summary>
        public int randID = global::Eleven.random.Next();
        public override Sprite getSprite()
        {
            return World.self.textureStore.cloud_fog[randID % World.self.textureStore.cloud_fog.Length];
        }

        public override void turnTick(Hex hex)
        {
            age++;
            // The cloud is removed once its age passes 6.
            if(age > 6)
            {
                hex.cloud = null;
            }else
            {
                //pick a valid, nearby hex to move to
                int options = 0;
                Hex target = null;
                // Scans the 3x3 block, including this hex, clipped to the map edges.
                for(int x = -1; x<= 1; x++)
                {
                    int tX = x + hex.x;
                    if (tX < 0)
                        continue;
                    if (tX >= hex.map.sizeX)
                        continue;
                    for (int y = -1; y <= 1; y++)
                    {
                        int tY = y + hex.y;
                        if (tY < 0)
                            continue;
                        if (tY >= hex.map.sizeY)
                            continue;

                        if(hex.map.grid[tX][tY].cloud == null || hex.map.grid[tX][tY].cloud is Cloud_Fog)
                        {
                            options++;
                            // Reservoir sampling: each valid hex ends up chosen with equal chance,
                            // e.g. with 4 options each gets 1/4.
                            if (Eleven.random.Next(options) == 0)
                                target = hex.map.grid[tX][tY];
                        }
                    }
                }

                //If there's somewhere to go, maybe wander

                
                if (target != null)
                {
                    //we head there, if the cloud at the target is void we leave our copy behind, otherwise the two clouds trade some age.
                    //but only if its not nearly dead, to prevent a tug of war keeping it going forever
                    if (target.cloud == null)
                    {
                        // This object moves on and a fresh copy one turn older stays behind, e.g.
                        // age 3 moves and leaves age 4, so the trail fades first.
                        target.cloud = this;
                        Cloud_Fog newCloud = new Cloud_Fog();
                        newCloud.age = age+1;
                        hex.cloud = newCloud;
                    }else if(age < maxAge - 2)
                    {
                        // If the target is this hex, mine is this object, so -2 and +2 cancel and
                        // staying put leaves the age unchanged.
                        Cloud_Fog mine = (Cloud_Fog)target.cloud;
                        if (mine.age >= age - 2)
                        {
                            // Two clouds trade age, e.g. a mover at 1 and a target at 3 become 3
                            // and 1.
                            mine.age -= 2;
                            age += 2;

                        }
                    }
                }
            }
        }
    }
}
