using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Society : SocialGroup
    {
        // Identity, capital and people
        public bool isOphanimControlled;
        public bool isDarkEmpire;
        public bool isAlliance;
        /// <summary>
        /// Index of the capital location, -1 for none.
        /// </summary>
        public int capital = -1;
        public List<int> people = new List<int>();
        public List<Pr_HumanOutpost> outposts = new List<Pr_HumanOutpost>();
        public List<House> houses = new List<House>();
        public SocType socType = new SocType_Kingdom();
        /// <summary>
        /// A kingdom named after its capital, which may be null (the dark, the wanderers). Every
        /// society gets its noble houses here, since each new person joins one of them.
        /// </summary>
        public Society(Map map, Location location) : base(map)
        {
            if (location != null)
            {
                capital = location.index;
                name = "Kingdom of " + location.shortName;
            }
            for (int i = 0; i < 3; i++)
            {
                House house = new House(map);
                int landmass = -1;
                if (location != null)
                {
                    landmass = map.landmassID[location.hex.x][location.hex.y];
                }
                house.name = TextStore.getLocName(map, landmass);
                house.background = Eleven.random.Next(map.world.textureStore.houseBackgrounds.Count);
                map.houses.Add(house);
                houses.Add(house);
            }
        }
        /// <summary>
        /// The ruler of the capital, or null.
        /// </summary>
        public Person getSovreign()
        {
            Location loc = getCapital();
            if (loc == null)
            {
                return null;
            }
            return loc.person();
        }
        /// <summary>
        /// The capital while this society still holds it, else null.
        /// </summary>
        public Location getCapital()
        {
            if (capital == -1)
            {
                return null;
            }
            Location loc = map.locations[capital];
            if (loc.soc != this)
            {
                return null;
            }
            return loc;
        }
        public override Hex getCapitalHex()
        {
            Location loc = getCapital();
            if (loc == null)
            {
                return null;
            }
            return loc.hex;
        }
        public override string getName()
        {
            return name;
        }

        // Actions, relations and the turn
        public AN actionUnderway;
        public double data_highestInternationalTension;
        public int actionProgress;
        public List<AN> actions = new List<AN>();
        public List<KillOrder> killOrders = new List<KillOrder>();
        public Dictionary<int, AN_RazeSubsettlement> razeActions = new Dictionary<int, AN_RazeSubsettlement>();
        public AN_TaxNobles an_taxNobles;
        public AN_Quarantine an_quarantine;
        public AN_Abdicate an_abdicate;
        public AN_AppeaseNobles an_appeaseNobles;
        public AN_FormAlliance an_formAlliance;

        /// <summary>
        /// The rebel cities break away as a new nation which goes to war against this one. Without
        /// a list, the cities whose rulers oppose the sovereign rebel (agitating against them, or
        /// disliking them), or else the most outlying city.
        /// </summary>
        public void triggerCivilWar(List<Location> nearbyShadowLocs = null)
        {
            List<Location> rebels = nearbyShadowLocs;
            if (rebels == null)
            {
                rebels = new List<Location>();
                Person sovreign = getSovreign();
                Location outlying = null;
                int outlyingDist = -1;
                foreach (Location l in map.locations)
                {
                    if (l.soc != this || l.index == capital || !(l.settlement is Set_City) || l.person() == null)
                    {
                        continue;
                    }
                    if (l.getStandardPropertyLevel(Property.standardProperties.POLITICAL_AGITATION) > 0
                        || (sovreign != null && l.person().getTagUtility(sovreign.getTags(), new int[0], null) < 0))
                    {
                        rebels.Add(l);
                    }
                    int dist = getCapital() == null ? 0 : map.getStepDist(l, getCapital());
                    if (dist > outlyingDist)
                    {
                        outlying = l;
                        outlyingDist = dist;
                    }
                }
                if (rebels.Count == 0 && outlying != null)
                {
                    rebels.Add(outlying);
                }
            }
            if (rebels.Count == 0)
            {
                return;
            }

            Society rebelSoc = new Society(map, rebels[0]);
            foreach (Location l in rebels)
            {
                l.soc = rebelSoc;
                Person ruler = l.person();
                if (ruler != null)
                {
                    ruler.society.people.Remove(ruler.index);
                    ruler.society = rebelSoc;
                    rebelSoc.people.Add(ruler.index);
                }
                // Armies raised in the rebel cities follow them.
                foreach (Unit u in map.units)
                {
                    if (u.society == this && u.homeLocation == l.index)
                    {
                        u.society = rebelSoc;
                    }
                }
            }
            War war = map.declareWar(rebelSoc, this, true);
            war.attackerObjective = War.warType.INVASION;
            map.addUnifiedMessage(rebelSoc, this, "Civil War", rebelSoc.getName() + " rises against " + getName() + ", as " + rebels.Count + " of its cities rebel against their sovereign", UnifiedMessage.messageType.CIVIL_WAR, true);
        }
        /// <summary>
        /// Kill orders name persons this nation hunts; their units are hostile to it, as are the
        /// units of nations it is at war with.
        /// </summary>
        public override bool hostileTo(Unit u)
        {
            if (base.hostileTo(u))
            {
                return true;
            }
            foreach (KillOrder k in killOrders)
            {
                if (u.person != null && k.person == u.person.index)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// After the base turn: a lost capital is replaced, tension and defensive alliances follow
        /// the relations, and the nation action in hand advances, completes or gives way to the
        /// most useful valid one (positive utility only, ties keep the earlier). Nothing advances
        /// or is chosen while there is no sovereign.
        /// </summary>
        public override void turnTick()
        {
            base.turnTick();
            if (isGone())
            {
                return;
            }
            checkCapital();

            data_highestInternationalTension = 0;
            foreach (DipRel rel in getAllRelations())
            {
                if (!(rel.other(this) is Society) || rel.other(this).isGone())
                {
                    continue;
                }
                if (-rel.status > data_highestInternationalTension)
                {
                    data_highestInternationalTension = -rel.status;
                }
                if (rel.state == DipRel.dipState.none && rel.status > map.param.society_relationsForAllies)
                {
                    rel.state = DipRel.dipState.alliance;
                    map.addMessage(getName() + " and " + rel.other(this).getName() + " form a defensive alliance", 0.5, true, getCapitalHex());
                }
                else if (rel.state == DipRel.dipState.alliance && rel.status <= map.param.society_relationsForAllies)
                {
                    rel.state = rel.peaceState();
                }
            }

            populateActions();

            Person sovreign = getSovreign();
            if (sovreign == null)
            {
                return;
            }
            if (actionUnderway != null)
            {
                // Gridlock is imposed from outside and is never offered, so it is kept.
                if (!actions.Contains(actionUnderway) && !(actionUnderway is AN_Gridlock))
                {
                    actionUnderway = null;
                    actionProgress = 0;
                }
                else
                {
                    actionProgress++;
                    if (actionProgress >= actionUnderway.getTurnsRequired())
                    {
                        AN done = actionUnderway;
                        actionUnderway = null;
                        actionProgress = 0;
                        done.complete();
                    }
                }
            }

            if (actionUnderway == null && !isGone())
            {
                double bestUtility = 0;
                AN bestAction = null;
                foreach (AN action in actions)
                {
                    if (!action.valid(this, sovreign))
                    {
                        continue;
                    }
                    double util = action.getUtility(this, sovreign, null);
                    if (util > bestUtility)
                    {
                        bestUtility = util;
                        bestAction = action;
                    }
                }
                actionUnderway = bestAction;
                actionProgress = 0;
            }
        }
        /// <summary>
        /// A capital lost, or no longer a human settlement, moves to the most populous human
        /// settlement still held, cities first; its ruler becomes the sovereign.
        /// </summary>
        public void checkCapital()
        {
            if (capital != -1 && map.locations[capital].soc == this && map.locations[capital].settlement is SettlementHuman)
            {
                return;
            }
            Location best = null;
            foreach (Location l in lastTurnLocs)
            {
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh == null)
                {
                    continue;
                }
                if (best == null || (sh is Set_City && !(best.settlement is Set_City))
                    || ((sh is Set_City) == (best.settlement is Set_City) && sh.population > ((SettlementHuman)best.settlement).population))
                {
                    best = l;
                }
            }
            if (best == null)
            {
                capital = -1;
                return;
            }
            capital = best.index;
            map.addMessage(best.getName(true) + " becomes the capital of " + getName(), 0.5, true, best.hex);
        }
        /// <summary>
        /// The nation's own actions, those against every other group with normal diplomacy, and a
        /// raze order for the most menacing site at each location.
        /// </summary>
        public void populateActions()
        {
            if (an_taxNobles == null)
            {
                an_taxNobles = new AN_TaxNobles(this, map);
                an_quarantine = new AN_Quarantine(map, this);
                an_abdicate = new AN_Abdicate(map, this);
                an_appeaseNobles = new AN_AppeaseNobles(map, this);
                an_formAlliance = new AN_FormAlliance(map, this);
            }
            actions.Clear();
            actions.Add(an_taxNobles);
            actions.Add(an_quarantine);
            actions.Add(an_abdicate);
            actions.Add(an_appeaseNobles);
            actions.Add(an_formAlliance);

            foreach (SocialGroup sg in map.socialGroups)
            {
                if (sg == this || sg.isGone() || !sg.hasNormalDiplomacy())
                {
                    continue;
                }
                actions.AddRange(getRel(sg).getActions(this));
            }

            foreach (Location l in map.locations)
            {
                if (l.settlement == null)
                {
                    continue;
                }
                Subsettlement target = null;
                foreach (Subsettlement sub in l.settlement.subs)
                {
                    if (sub.menace > 0 && (target == null || sub.menace > target.menace))
                    {
                        target = sub;
                    }
                }
                if (target == null)
                {
                    razeActions.Remove(l.index);
                    continue;
                }
                if (!razeActions.ContainsKey(l.index) || razeActions[l.index].target != target)
                {
                    razeActions[l.index] = new AN_RazeSubsettlement(map, this, target);
                }
                actions.Add(razeActions[l.index]);
            }
        }
    }
}
