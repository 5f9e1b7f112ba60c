/*
 * Provides Ophanim powers that act on whole societies or single units. Crusade sends every
 * Ophanim-controlled society that is at peace into an invasion war on the target's social group.
 * Declare Heretic kills a commandable infamous agent after applying the Infamous effects, zeroing
 * nearby rulers' awareness and removing doubt, then halves temporary panic. Empower Slaves heals a
 * human army whose home settlement is marked ophanimTakeOver.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_Crusade : Power
    {
        public P_Opha_Crusade(Map map) : base(map)
        { }

        public override string getName()
        {
            return "Crusade";
        }

        public override string getDesc()
        {
            return "Causes all societies you have turned into Ophanim's Theocracies to begin a war against the target society if they are not already at war.";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.war;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // Ophanim-controlled societies cannot be targeted. Any other non-null social group is
            // accepted, including ones that are not a Society.
            Society soc = loc.soc as Society;
            if (soc != null)
            {
                if (soc.isOphanimControlled)
                    return false;
            }
            // anywhere is fine
            return (loc.soc != null);
        }

        public override int getCost()
        {
            return 0;
        }

        public override void cast(Location location)
        {
            base.cast(location);
            

            // The target group itself is skipped. Only Society instances that are
            // Ophanim-controlled and not at war with anyone join, so a theocracy already fighting
            // elsewhere stays out.
            foreach (SocialGroup soc in map.socialGroups)
            {
                if (soc == location.soc)
                    continue;
                Society society = soc as Society;
                if (society != null)
                {
                    if (society.isOphanimControlled)
                    {
                        if (soc.isAtWar() == false)
                        {
                            // Each joining society declares its own war, passed first with the
                            // target second, and that war's attacker objective is then set to
                            // INVASION.
                            War war = map.declareWar(soc, location.soc, true);
                            war.attackerObjective = War.warType.INVASION;
                        }
                    }
                }
            }
        }

        public override string getFlavour()
        {
            return "War is the holiest act of worship. Cleansing the world of the unfaithful and the imperfect.";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a society";
        }
    }

    public class P_Opha_DeclareHeretic : Power
    {
        public P_Opha_DeclareHeretic(Map map) : base(map)
        { }

        public override string getName()
        {
            return "Declare Heretic";
        }

        public override string getDesc()
        {
            return "Kill an agent with the `Infamous' trait to remove the awareness of the local ruler and all rulers of neighbouring locations, as well as all doubt in this location. (In addition to normal Infamous trait responses) Halves temporary world panic";
        }

        public override string getFlavour()
        {
            return "If the people begin to question the faith, the solution is as simple as declaring a high-placed individual to be a heretic. Their death will reassure the masses, and convince the nobles that the villain has been removed and the world is safe once again.";
        }

        public override string getRestrictionText()
        {
            return "Must target an agent with the `Infamous' trait in a location with a ruler with awareness > 0% either here or in a neighbouring location";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.ophanimDeclareHeretic;
        }

        public override bool validTarget(Unit unit)
        {
            // Only commandable UA agents qualify. They must carry T_Infamous, and a ruler with
            // awareness above 0 must be at their location or a neighbouring one.
            UA ua = unit as UA;
            if (ua != null)
            {
                if (ua.isCommandable())
                {
                    bool found = false;
                    foreach (Trait t in ua.person.traits)
                    {
                        if (t is T_Infamous)
                        {
                            found = true;
                        }
                    }
                    if (found == false)
                        return false;

                    if (ua.location.person() != null)
                    {
                        if (ua.location.person().awareness > 0)
                            return true;
                    }
                    foreach (Location l in ua.location.getNeighbours())
                    {
                        if (l.person() != null)
                        {
                            if (l.person().awareness > 0)
                                return true;
                        }
                    }
                }
                    
            }
            return false;
        }

        public override bool validTarget(Location loc)
        {
            return false;
        }

        public override int getCost()
        {
            return map.param.power_opha_declareHereticCost;
        }

        public override void cast(Unit u)
        {
            // The steps run in a fixed order: Infamous effects, awareness reset, doubt removal,
            // then death. Every read of u.location therefore happens before die is called.
            base.cast(u);
            UA ua = u as UA;
            if (ua != null)
            {
                T_Infamous.applyEffects(ua);
            }

            if (u.location.person() != null)
            {
                u.location.person().awareness = 0;
            }

            foreach (Location l in u.location.getNeighbours())
            {
                if (l.person() != null)
                {
                    l.person().awareness = 0;
                }
            }

            // If several Pr_Opha_Doubt properties exist, only the last one found is removed.
            // Removal waits until after the loop, so the list is not changed while it is being
            // enumerated.
            Property found = null;
            foreach(Property p in u.location.properties)
            {
                if(p is Pr_Opha_Doubt)
                {
                    found = p;
                }
            }
            if (found != null)
            {
                u.location.properties.Remove(found);
            }

            u.die(u.map, "Killed by Ophanim", null);

            // Halving moves temporary panic toward 0 from either side, so 30 becomes 15 and -30
            // becomes -15.
            u.map.overmind.panicTemporaryChange /= 2;


        }
    }

    public class P_Opha_Empower : Power
    {
        public P_Opha_Empower(Map map) : base(map)
        { }

        public override string getName()
        {
            return "Empower Slaves";
        }

        public override string getDesc()
        {
            return "Heals a human army from a city which Ophanim's Faith has perfected. Heals 50% of their missing HP";
        }

        public override string getFlavour()
        {
            return "The nightmarish creatures are unrelenting. Driven by more than just faith, the God now controls them as blind puppets, they cannot stop and cannot yield, their bodies reknitting as quickly as a sword can cut them.";
        }

        public override string getRestrictionText()
        {
            return "Must target an army from a perfected city.";
        }

        public override Sprite getIconFore()
        {
            return map.world.textureStore.unit_humanArmy_ophanim;
        }

        public override bool validTarget(Unit unit)
        {
            UM_HumanArmy army = unit as UM_HumanArmy;
            if (army != null)
            {
                // homeLocation is used as an index into map.locations. The army qualifies only if
                // that location's settlement is a SettlementHuman with ophanimTakeOver set.
                SettlementHuman sh = map.locations[army.homeLocation].settlement as SettlementHuman;
                if (sh != null)
                {
                    if (sh.ophanimTakeOver)
                    {
                        return true;
                    }
                }
                    
            }
            return false;
        }

        public override bool validTarget(Location loc)
        {
            return false;
        }

        public override int getCost()
        {
            return map.param.power_opha_empower;
        }

        public override void cast(Unit u)
        {
            base.cast(u);
            // Averaging hp with maxHp heals half of the missing HP: 20 of 100 becomes 60, and a
            // full army stays full.
            u.hp = (u.hp + u.maxHp) / 2;
        }
    }
}
