/*
 * Checks that Params.loadFromFile reads params.txt from the current working directory, taking the
 * lines that parse and skipping the rest. The working directory is process-wide, so the test moves
 * into a fresh temp folder and moves back and deletes it in finally.
 */
using System;
using System.IO;
using Assets.Code;
using Xunit;

namespace Game.Tests
{
    public class ParamsTests
    {
        [Fact]
        public void loadFromFile_readsParamsTxtFromTheWorkingDirectory_andSkipsBadLines()
        {
            string dir = Path.Combine(Path.GetTempPath(), "params-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            string before = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(dir);
                File.WriteAllLines("params.txt", new[]
                {
                    "mapGen_sizeX: 30",
                    "mapGen_sizeY: 2.5",
                    "not a line",
                    "prop_sanityLossFromMadnessPerDeepOneChargeAbove100: 0.5",
                });
                Params p = new Params();
                // The default is read before loading so the skipped line can be checked against
                // it: "2.5" does not parse into this int field.
                int defaultY = p.mapGen_sizeY;
                p.loadFromFile();
                Assert.Equal(30, p.mapGen_sizeX);
                Assert.Equal(defaultY, p.mapGen_sizeY);
                Assert.Equal(0.5, p.prop_sanityLossFromMadnessPerDeepOneChargeAbove100);
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
                Directory.Delete(dir, true);
            }
        }
    }
}
