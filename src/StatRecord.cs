/*
 * Builds a per-turn record of how the map's hex colours change, for later replay or display. Each
 * turnTick colours every hex (sea is a fixed dark blue, unowned land is grey scaled by purity, and
 * owned land is the owner's colour scaled by purity). It then compares the result with the colours
 * from the previous tick. Only the hexes whose colour changed go into that tick's StatSnapshot, so
 * the snapshots are deltas. Applying them in order from an all-zero start rebuilds each turn's
 * full colouring.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class StatRecorder
    {
        /// <summary>
        /// Supplies sizeX, sizeY, turn, landmass and grid; it must be set (via the second
        /// constructor) before turnTick is called.
        /// </summary>
        public Map map;

        /// <summary>
        /// One entry per turnTick call, in call order; each holds only the hexes that changed that
        /// turn.
        /// </summary>
        public List<StatSnapshot> snapshots = new List<StatSnapshot>();

        /// <summary>
        /// Colours from the last tick, indexed [x][y][rgb]; null until the first tick, which fills
        /// it with zeros so the first snapshot records every hex whose colour is not pure black.
        /// </summary>
        public float[][][] prevColours;

        public StatRecorder()
        { }

        public StatRecorder(Map map)
        {
            this.map = map;
        }

        public void turnTick()
        {
            // The snapshot is added to the list before it is filled; the hex data is written into
            // this same object below.
            StatSnapshot snap = new StatSnapshot();
            snap.day = map.turn;

            snapshots.Add(snap);

            // Lazily sized from the map on the first tick, so the map dimensions must already be
            // final by then.
            if (prevColours == null)
            {
                prevColours = new float[map.sizeX][][];
                for (int i = 0; i < prevColours.Length; i++)
                {
                    prevColours[i] = new float[map.sizeY][];
                    for (int k = 0; k < prevColours[i].Length; k++)
                    {
                        prevColours[i][k] = new float[3];
                    }
                }
            }

            // A fresh array each tick lets the old one stay intact for comparison and then be
            // replaced wholesale at the end.
            float[][][] values = new float[map.sizeX][][];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = new float[map.sizeY][];
                for (int k = 0; k < values[i].Length; k++)
                {
                    values[i][k] = new float[3];
                }
            }

            for (int x = 0; x < map.sizeX; x++)
            {
                for (int y = 0; y < map.sizeY; y++)
                {
                    bool dif = false;

                    if(map.landmass[x][y] == false)
                    {
                        values[x][y][0] = 0.00f;
                        values[x][y][1] = 0.00f;
                        values[x][y][2] = 0.25f;
                    }
                    else if (map.grid[x][y].owner == null)
                    {
                        // Unowned land is grey: purity 0.6 gives (0.6, 0.6, 0.6).
                        for (int k = 0; k < 3; k++)
                        {
                            values[x][y][k] = map.grid[x][y].purity;
                        }
                    }
                    else
                    {
                        // Owner colour scaled by purity: colour (1.0, 0.5, 0.0) at purity 0.5
                        // gives (0.5, 0.25, 0.0).
                        for (int k = 0; k < 3; k++)
                        {
                            values[x][y][k] = (map.grid[x][y].owner.color[k] * map.grid[x][y].purity);
                        }
                    }

                    // Exact float comparison; a change in any one channel marks the hex as
                    // changed.
                    for (int k = 0; k < 3; k++)
                    {
                        if(values[x][y][k] != prevColours[x][y][k])
                        {
                            dif = true;
                        }
                    }

                    if (dif)
                    {
                        int[] ints = new int[2];
                        ints[0] = x;
                        ints[1] = y;

                        snap.hexColIndices.Add(ints);

                        // Copied into a new array so the snapshot does not share storage with the
                        // per-tick grid.
                        float[] l = new float[3];
                        l[0] = values[x][y][0];
                        l[1] = values[x][y][1];
                        l[2] = values[x][y][2];

                        snap.hexColValues.Add(l);
                    }
                }
            }

            // The new colours become the baseline that the next tick is compared against.
            this.prevColours = values;
        }
    }

    /// <summary>
    /// hexColIndices and hexColValues are parallel lists: entry i of the first is the {x, y} of a
    /// changed hex, and entry i of the second is its new {r, g, b}.
    /// </summary>
    public class StatSnapshot
    {
        public int day;
        public List<int[]> hexColIndices = new List<int[]>();
        public List<float[]> hexColValues = new List<float[]>();
    }
}
