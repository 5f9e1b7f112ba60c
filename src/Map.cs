using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Map
    {
        // The world and its generation
        public Params param;
        public World world;
        public Overmind overmind;
        public List<Location> locations;
        public List<Person> persons;
        public AwarenessManager awarenessManager;
        public Society soc_dark;
        public bool tutorial;
        public Hex[][] grid;
        public int tutorialState;
        public MapMaskManager masker;
        public HintSystem hintSystem;
        public List<SocialGroup> socialGroups;
        public double difficultyMult_growWithDifficulty;
        public ManagerTrade tradeManager;
        public float[][] tempMap;
        public double difficultyMult_shrinkWithDifficulty;
        public List<List<float>> humidityMap;
        public bool opt_endless;
        public List<List<bool>> landmass;
        public int sizeX;
        public int sizeY;
        public bool opt_allowRefugees;
        public int personPortraitIndexF;
        public int personPortraitIndexM;
        public SG_AgentWanderers soc_neutral;
        public double data_globalTempInitial;
        public List<House> houses;
        public List<List<int>> landmassID;
        public List<Location> majorLocations;
        public int opt_allianceState;
        public int personIndexCount;
        public bool opt_allowConclaves;
        public bool opt_enableMagic;
        public bool opt_evMidCh;
        public double seed;
        public int sx;
        public int sy;
        public ManagerTutorial tutorialManager;
        public void assignTerrainFromClimate()
        {
            throw new NotImplementedException();
        }
        public void assignTerrain(int n, int n2)
        {
            throw new NotImplementedException();
        }
        public void placeTomb()
        {
            throw new NotImplementedException();
        }
        public void assignTerritory()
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
        public double getSqrDist(Hex hex, Hex hex2)
        {
            throw new NotImplementedException();
        }
        public void recomputeStepDistMap()
        {
            throw new NotImplementedException();
        }

        // The turn and its messages
        public int turn;
        public double worldPanic;
        public bool burnInComplete;
        public bool automatic;
        public double data_avrgEnshadowment;
        public double data_victoryProgess;
        public List<MsgEvent> turnMessages;
        public double data_globalTempSum;
        public int data_nSocietyLocations;
        public List<UnifiedMessage.messageType> suppressedMessageTypes;
        public List<UnifiedMessage> turnUnifiedMessages;
        public int data_nSafeSocietyLocations;
        public void addUnifiedMessage(object assignedTo, object location, string text, string text2, UnifiedMessage.messageType mt, bool flag = false, bool flag2 = false, bool flag3 = false)
        {
            throw new NotImplementedException();
        }
        public void addMessage(string text, double weight = 0, bool pos = false, Hex hex = null)
        {
            throw new NotImplementedException();
        }
        public void turnTick()
        {
            throw new NotImplementedException();
        }

        // Units, movement and distances
        public List<Unit> units;
        public int getStepDist(Location location, Location location2)
        {
            throw new NotImplementedException();
        }
        public int getStepDist(SocialGroup soc, SocialGroup target)
        {
            throw new NotImplementedException();
        }
        public void adjacentMoveTo(Unit unit, Location location)
        {
            throw new NotImplementedException();
        }
        public bool moveTowards(Unit unit, Location location)
        {
            throw new NotImplementedException();
        }
        public Location[] getPathTo(Location location, Location target, Unit unit, bool flag = false)
        {
            throw new NotImplementedException();
        }
        public int getStepDist(Location location, SocialGroup society)
        {
            throw new NotImplementedException();
        }
        public List<Location> drawTradeLink(Location location, Location storedPathPoint)
        {
            throw new NotImplementedException();
        }
        public Location[] getPathTo(Location location, SocialGroup target, Unit unit, bool flag)
        {
            throw new NotImplementedException();
        }

        // War and peace
        public List<War> wars = new List<War>();
        /// <summary>
        /// Starts a war unless the two are already at war, in which case that war is returned.
        /// With callAllies, the defender's allies join the defence.
        /// </summary>
        public War declareWar(SocialGroup society, SocialGroup soc, bool callAllies)
        {
            DipRel rel = society.getRel(soc);
            if (rel.state == DipRel.dipState.war)
            {
                return rel.war;
            }
            War war = new War(this, society, soc);
            rel.state = DipRel.dipState.war;
            rel.war = war;
            wars.Add(war);
            World.log(society.getName() + " declares war on " + soc.getName());
            addUnifiedMessage(society, soc, "War", society.getName() + " declares war on " + soc.getName() + ". The war will last until turn " + war.turnOfEnd(), UnifiedMessage.messageType.WAR);
            if (callAllies)
            {
                foreach (DipRel allyRel in soc.getAllRelations())
                {
                    SocialGroup ally = allyRel.other(soc);
                    if (allyRel.state == DipRel.dipState.alliance && ally != society)
                    {
                        declareWar(ally, society, false);
                    }
                }
            }
            return war;
        }
        public void declarePeace(SocialGroup orcs, SocialGroup def)
        {
            DipRel rel = orcs.getRel(def);
            if (rel.war != null)
            {
                wars.Remove(rel.war);
            }
            rel.war = null;
            rel.state = rel.peaceState();
            addMessage("Peace between " + orcs.getName() + " and " + def.getName(), 0.5, true, orcs.getCapitalHex());
        }
    }
}
