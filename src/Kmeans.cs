/*
 * Clusters 2D integer points around nMeans centres. run seeds each mean from a randomly chosen
 * point. For 16 fixed rounds it then assigns every point to its nearest mean through getClosest,
 * and moves each mean to the average of its points.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Kmeans
    {
        public static double[][] run(List<int[]> points, int nMeans)
        {
            double[][] means = new double[nMeans][];

            bool[] taken = new bool[points.Count];

            for (int i = 0; i < means.Length; i++)
            {
                int available = 0;
                int idx = -1;
                for (int j = 0; j < points.Count; j++)
                {
                    if (taken[j]) continue;
                    available += 1;
                    // Reservoir choice: the k-th candidate replaces idx with chance 1/k, so every
                    // candidate ends up equally likely.
                    if (Eleven.random.Next(available) == 0)
                    {
                        idx = j;
                    }
                }
                means[i] = new double[] { points[idx][0], points[idx][1] };
            }

            for (int iterations = 0; iterations < 16; iterations++)
            {

                // Per-round sums of x and y and point counts for each mean, rebuilt from zero
                // every round.
                double[,] vals = new double[nMeans,2];
                int[] counts = new int[nMeans];

                foreach (int[] point in points)
                {
                    int clos = getClosest(point[0], point[1], means);
                    vals[clos, 0] += point[0];
                    vals[clos, 1] += point[1];
                    counts[clos] += 1;
                }
                for (int i = 0; i < counts.Length; i++)
                {
                    if (counts[i] > 0)
                    {
                        means[i][0] = vals[i, 0] / counts[i];
                        means[i][1] = vals[i, 1] / counts[i];
                    }
                    else
                    {
                        // A mean with no points is reseeded, taking its x and y from two
                        // independently chosen random points.
                        means[i][0] = points[Eleven.random.Next(points.Count)][0];
                        means[i][1] = points[Eleven.random.Next(points.Count)][1];
                    }
                }

            }
            return means;
        }

        /// <summary>
        /// Uses Manhattan distance, and ties keep the lower index. For a point (2,0) and means
        /// (0,0) and (10,0), the distances are 2 and 8, so index 0 wins. Returns -1 when means is
        /// empty.
        /// </summary>
        public static int getClosest(int x, int y, double[][] means)
        {
            double bestDist = 0;
            int bestIndex = -1;
            for (int i = 0; i < means.Length; i++)
            {
                double newVal = Math.Abs(means[i][0] - x) + Math.Abs(means[i][1] - y);
                if (bestIndex == -1 || newVal < bestDist)
                {
                    bestIndex = i;
                    bestDist = newVal;
                }
            }
            return bestIndex;
        }
    }
}
