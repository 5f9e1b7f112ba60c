using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Map
    {
        public Params param;
        public World world;
        public Overmind overmind;
        public List<Location> locations;
        public void addUnifiedMessage(object assignedTo, object location, string text, string text2, UnifiedMessage.messageType mt, bool flag = false, bool flag2 = false, bool flag3 = false)
        {
            throw new NotImplementedException();
        }
        public List<Unit> units;
        public int getStepDist(Location location, Location location2)
        {
            throw new NotImplementedException();
        }
        public List<Person> persons;
        public int turn;
        public AwarenessManager awarenessManager;
        public void addMessage(string text, double weight = 0, bool pos = false, Hex hex = null)
        {
            throw new NotImplementedException();
        }
        public Society soc_dark;
        public bool tutorial;
        public Hex[][] grid;
        public double worldPanic;
        public int tutorialState;
        public bool burnInComplete;
        public MapMaskManager masker;
        public HintSystem hintSystem;
        public bool automatic;
        public List<SocialGroup> socialGroups;
        public double difficultyMult_growWithDifficulty;
        public void assignTerrainFromClimate()
        {
            throw new NotImplementedException();
        }
        public ManagerTrade tradeManager;
        public int getStepDist(SocialGroup soc, SocialGroup target)
        {
            throw new NotImplementedException();
        }
        public float[][] tempMap;
        public double difficultyMult_shrinkWithDifficulty;
        public void adjacentMoveTo(Unit unit, Location location)
        {
            throw new NotImplementedException();
        }
        public War declareWar(SocialGroup society, SocialGroup soc, bool flag)
        {
            throw new NotImplementedException();
        }
        public bool moveTowards(Unit unit, Location location)
        {
            throw new NotImplementedException();
        }
        public double data_avrgEnshadowment;
        public double data_victoryProgess;
        public Location[] getPathTo(Location location, Location target, Unit unit, bool flag = false)
        {
            throw new NotImplementedException();
        }
        public int getStepDist(Location location, SocialGroup society)
        {
            throw new NotImplementedException();
        }
        public List<List<float>> humidityMap;
        public bool opt_endless;
        public void assignTerrain(int n, int n2)
        {
            throw new NotImplementedException();
        }
        public List<List<bool>> landmass;
        public int sizeX;
        public int sizeY;
        public List<Location> drawTradeLink(Location location, Location storedPathPoint)
        {
            throw new NotImplementedException();
        }
        public bool opt_allowRefugees;
        public int personPortraitIndexF;
        public int personPortraitIndexM;
        public Society soc_neutral;
        public List<MsgEvent> turnMessages;
        public double data_globalTempInitial;
        public double data_globalTempSum;
        public int data_nSocietyLocations;
        public List<House> houses;
        public List<List<int>> landmassID;
        public List<Location> majorLocations;
        public int opt_allianceState;
        public int personIndexCount;
        public void placeTomb()
        {
            throw new NotImplementedException();
        }
        public List<UnifiedMessage.messageType> suppressedMessageTypes;
        public List<UnifiedMessage> turnUnifiedMessages;
        public void assignTerritory()
        {
            throw new NotImplementedException();
        }
        public int data_nSafeSocietyLocations;
        public void declarePeace(SG_Orc orcs, SocialGroup def)
        {
            throw new NotImplementedException();
        }
        public double getDist(Location rory, Location location)
        {
            throw new NotImplementedException();
        }
        public List<int[]> getNeighbours(int n, int n2)
        {
            throw new NotImplementedException();
        }
        public Location[] getPathTo(Location location, SocialGroup target, Unit unit, bool flag)
        {
            throw new NotImplementedException();
        }
        public double getSqrDist(Hex hex, Hex hex2)
        {
            throw new NotImplementedException();
        }
        public bool opt_allowConclaves;
        public bool opt_enableMagic;
        public bool opt_evMidCh;
        public void recomputeStepDistMap()
        {
            throw new NotImplementedException();
        }
        public double seed;
        public int sx;
        public int sy;
        public void turnTick()
        {
            throw new NotImplementedException();
        }
        public ManagerTutorial tutorialManager;
        public List<War> wars;
    }
}
