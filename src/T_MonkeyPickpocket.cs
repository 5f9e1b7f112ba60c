/*
 * Trait that steals gold when its holder moves. onMove first checks a turn-based cooldown. It then
 * takes gold from the first non-commandable UAG with positive gold in the destination, moving up
 * to ch_monkeyPickpocketAmount from that person to the holder and recording the turn.
 */
using System;

namespace Assets.Code
{
    public class T_MonkeyPickpocket : Trait
    {
        /// <summary>
        /// The turn of the last theft. Starting far in the past lets the first move after
        /// acquisition pass the cooldown check.
        /// </summary>
        public int lastUsed = -1024;

        public T_MonkeyPickpocket()
        {
        }

        public override string getName()
        {
            return "Pickpocket Primate";
        }

        public override string getDesc()
        {
            return "When this unit moves into a location with a hero with <b>gold</b>, steal up to " + World.staticMap.param.ch_monkeyPickpocketAmount.ToString() + " (" + World.staticMap.param.ch_monkeyPickpocketCooldown.ToString() + " cooldown)";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
        }

        public override void onMove(Location current, Location dest)
        {
            // Example: with a cooldown of 5 and lastUsed 10, moves on turns 10 to 14 return here,
            // and turn 15 may steal.
            if (current.map.turn - lastUsed < current.map.param.ch_monkeyPickpocketCooldown)
            {
                return;
            }

            foreach (Unit u in dest.units)
            {
                if (u is UAG && !u.isCommandable() && u.person != null && u.person.gold > 0)
                {
                    // The take is capped by the victim's gold: with 30 gold available and an
                    // amount of 50, 30 is taken.
                    double gold = Math.Min(World.staticMap.param.ch_monkeyPickpocketAmount, u.person.gold);

                    u.person.addGold(-((int)gold));
                    assignedTo.addGold((int)gold);

                    // Only a successful theft restarts the cooldown, and the break limits each
                    // move to one victim.
                    lastUsed = u.map.turn;
                    break;
                }
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
