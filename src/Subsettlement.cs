/*
 * Defines the features that can sit inside a Settlement, meaning a settlement part that supplies
 * challenges, icons, names and sprites and reacts each turn. The abstract base gives neutral
 * defaults for every hook, and each subclass overrides only what it changes. Ruins build a fixed
 * challenge list once. Catacombs, cathedrals and cities instead clear and refill a single reused
 * list on every getChallenges call, so the returned list is only valid until the next call.
 * Catacombs pull death from neighbouring locations. Cathedrals switch between holy and desecrated
 * according to the controlling society. Cities choose from many prebuilt challenges according to
 * infiltration, the ruler, capital status and map options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public abstract class Subsettlement
    {
        public Settlement settlement;
        /// <summary>
        /// Shown by getIconText and used by the infiltrate challenges to decide whether
        /// Ch_Infiltrate is still offered.
        /// </summary>
        public bool infiltrated = false;
        public int menace = 0;
        /// <summary>
        /// Drawn once at construction from Eleven.random.NextDouble(), so it lies in [0, 1) and
        /// stays fixed for this instance.
        /// </summary>
        public double randID = 0.0;

        public Subsettlement(Settlement set)
        {
            this.settlement = set;
            this.randID = Eleven.random.NextDouble();
        }

        public virtual double getProsperityInfluence() { return 0.0; }

        public virtual string getHoverOverText() { return ""; }

        public virtual List<Challenge> getChallenges() { return new List<Challenge>(); }

        public virtual void turnTick() { }

        public virtual bool canBeInfiltrated() { return true; }

        public virtual bool definesName() { return false; }

        /// <summary>
        /// Throws by default, so any subclass whose definesName returns true must also override
        /// this.
        /// </summary>
        public virtual string generateParentName() { throw new NotImplementedException(); }

        public virtual double getFoodGenMult() { return 1.0; }

        public virtual double getDefenceBonus() { return 0.0; }

        public virtual int getSecurityBoost() { return 0; }

        public virtual bool definesSprite() { return false; }

        public virtual int[] getTags() { return new int[0]; }

        /// <summary>
        /// Throws by default, so any subclass whose definesSprite returns true must also override
        /// this.
        /// </summary>
        public virtual Sprite getLocationSprite(World world) { throw new NotImplementedException(); }

        public virtual bool survivesRuin() { return false; }

        public abstract Sprite getIcon();

        public abstract string getName();

        /// <summary>
        /// Joins the two flags with a space. Infiltrated with menace 3 gives "Infiltrated Menace
        /// 3", menace 3 alone gives "Menace 3", and neither gives an empty string.
        /// </summary>
        public virtual string getIconText()
        {
            string s = "";
            if (infiltrated)
            {
                s += "Infiltrated";
            }
            if(menace > 0)
            {
                if(s.Length > 0) { s += " "; }
                s += "Menace " + menace.ToString();
            }
            return s;
        }
    }

    /// <summary>
    /// Uses a fixed challenge list built once in the constructor, holding the prophecy step,
    /// exploration and lay-low challenges in that order; getChallenges returns that same list every
    /// time.
    /// </summary>
    public class Sub_AncientRuins : Subsettlement
    {
        public Ch_ProphecyStep prophecyStep;
        public Ch_ExploreRuins explore;
        /// <summary>
        /// Progress counter read against maxExploration for the percentage in getIconText.
        /// </summary>
        public int exploration = 0;
        public int maxExploration = 5;
        public List<Challenge> challenges;

        public Sub_AncientRuins(Settlement set)
            : base(set)
        {
            this.challenges = new List<Challenge>();
            prophecyStep = new Ch_ProphecyStep(set.location);
            challenges.Add(prophecyStep);
            // Receives this subsettlement so the exploration challenge can reach its progress
            // fields.
            explore = new Ch_ExploreRuins(set.location, this);
            challenges.Add(explore);
            challenges.Add(new Ch_LayLowWilderness(set.location));
        }

        public override string getName()
        {
            return "Ancient Ruins";
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override bool definesName()
        {
            return true;
        }

        public override bool definesSprite()
        {
            return true;
        }

        public override Sprite getLocationSprite(World world)
        {
            return world.textureStore.loc_minor_ancient_ruins;
        }

        public override string generateParentName()
        {
            return "Ruins at " + this.settlement.location.shortName;
        }

        public override string getIconText()
        {
            // Multiplying by 1.0 forces floating division, and the int cast truncates. Exploration
            // 2 of 5 gives 0.4, then 40, then "Explored: 40%". The base infiltration and menace
            // text is not shown here.
            return "Explored: " + ((int)(100.0 * ((this.exploration * 1.0) / (this.maxExploration)))).ToString() + "%";
        }

        public override string getHoverOverText()
        {
            return "Ancient ruins predate this age of humanity, cities built by unknown, possibly inhuman civilisations. They contain both danger and riches, letting bold heroes and agents delve the depths to recover items and gold at the risk of damage or death.";
        }

        public override Sprite getIcon()
        {
            return settlement.map.world.iconStore.ancientRuins;
        }

        /// <summary>
        /// Returning false marks the ruins as not infiltratable, and survivesRuin below returns
        /// true, so they are treated differently from the other subsettlements here.
        /// </summary>
        public override bool canBeInfiltrated()
        {
            return false;
        }

        public override bool survivesRuin()
        {
            return true;
        }
    }

    /// <summary>
    /// Offers only an infiltration challenge and, each turn, draws death from its neighbours into
    /// its own location.
    /// </summary>
    public class Sub_Catacombs : Subsettlement
    {
        public Ch_Infiltrate ch_infiltrate;
        public List<Challenge> challenges;


        public Sub_Catacombs(Settlement set)
            : base(set)
        {
            this.challenges = new List<Challenge>();
            ch_infiltrate = new Ch_Infiltrate(set.location, this);
        }

        public override string getName()
        {
            return "Catacombs";
        }

        public override string getHoverOverText()
        {
            return "A focal point of <b>death</b>. All <b>death</b> generated in neighbouring locations will be absorbed into these vast underground tombs, for use by mages skilled in the arts of necromancy to exploit. (Max accumulation 200%)";
        }

        /// <summary>
        /// Runs only while this location's death is below 200. It takes up to 5 from each neighbour
        /// that has any death and adds the sum here. For example, neighbours at 3 and 12 give up 3
        /// and 5, and this location gains 8. The amount removed always equals the amount added.
        /// </summary>
        public override void turnTick()
        {
            base.turnTick();

            if(settlement.location.getStandardPropertyLevel(Property.standardProperties.DEATH) < 200.0)
            {
                double val = 0.0;

                foreach (Location loc in settlement.location.getNeighbours())
                {
                    if(loc.getStandardPropertyLevel(Property.standardProperties.DEATH) > 0.0)
                    {
                        double quantity = Math.Min(5.0, loc.getStandardPropertyLevel(Property.standardProperties.DEATH));
                        Property.addToProperty("Catacombs", Property.standardProperties.DEATH, -quantity, loc);
                        val += quantity;
                    }
                }

                if(val > 0.0)
                {
                    Property.addToProperty("Catacombs", Property.standardProperties.DEATH, val, settlement.location);
                }
            }
        }

        /// <summary>
        /// The same list is cleared and refilled each call; the infiltrate challenge disappears
        /// once infiltrated is set.
        /// </summary>
        public override List<Challenge> getChallenges()
        {
            challenges.Clear();

            if (infiltrated == false) { challenges.Add(ch_infiltrate); }

            return challenges;
        }

        public override Sprite getIcon()
        {
            return settlement.map.world.iconStore.catacombs;
        }
    }

    public class Sub_Cathedral : Subsettlement
    {
        public Ch_Infiltrate ch_infiltrate;
        public Ch_Consacrate ch_Consacrate;
        public Ch_Desecrate ch_desecreate;
        public Ch_BlasphemousRituals ch_blasphemousRituals;
        public Ch_CleanseOwnSoul ch_cleanseOwnSoul;
        public List<Challenge> challenges;
        /// <summary>
        /// Drawn from 0 to 3 at construction and used only by generateParentName to choose the name
        /// form.
        /// </summary>
        public int nameIndex;

        /// <summary>
        /// Changed each turn by turnTick from the owning society; it controls the name, icon,
        /// sprite, challenges and shadow gain.
        /// </summary>
        public bool desecrated = false;


        public Sub_Cathedral(Settlement set)
            : base(set)
        {
            this.challenges = new List<Challenge>();
            ch_infiltrate = new Ch_Infiltrate(set.location, this);
            ch_Consacrate = new Ch_Consacrate(set.location);
            ch_desecreate = new Ch_Desecrate(set.location, this);
            ch_blasphemousRituals = new Ch_BlasphemousRituals(set.location, this);
            ch_cleanseOwnSoul = new Ch_CleanseOwnSoul(set.location);

            this.nameIndex = Eleven.random.Next(4);
        }

        public override string getName()
        {
            if (desecrated == true) { return "Desecrated Holy Site"; }
            return "Holy Site";
        }

        public override string getHoverOverText()
        {
            return "Holy Sites are fortresses against the shadow. They grant a set of quests to the heroes which allow them to more easily be defended against the spread of shadow, and to cleanse themselves of shadow if they are becoming corrupted.";
        }

        /// <summary>
        /// Blasphemous rituals are offered whenever that challenge exists. Consecrate, desecrate
        /// and cleanse are withdrawn while the site is desecrated.
        /// </summary>
        public override List<Challenge> getChallenges()
        {
            challenges.Clear();

            if(ch_blasphemousRituals != null) { challenges.Add(ch_blasphemousRituals); }

            if (infiltrated == false) { challenges.Add(ch_infiltrate); }

            if(desecrated == false)
            {
                challenges.Add(ch_Consacrate);
                challenges.Add(ch_desecreate);
                challenges.Add(ch_cleanseOwnSoul);
            }

            return challenges;
        }

        public override Sprite getIcon()
        {
            if (desecrated) { return settlement.map.world.iconStore.desecreatedCathedral; }
            return settlement.map.world.iconStore.cathedral;
        }

        /// <summary>
        /// Checks are ordered, so a dark empire always desecrates, Ophanim control restores the
        /// site, and an alliance holding a desecrated site gains 2 menace per turn. Locations
        /// without a Society leave the state unchanged.
        /// </summary>
        public override void turnTick()
        {
            if(settlement.location.soc as Society is Society society)
            {
                if(society.isDarkEmpire)
                {
                    desecrated = true;
                }
                else if (society.isOphanimControlled)
                {
                    desecrated = false;
                }
                else if (society.isAlliance == true && desecrated == true)
                {
                    this.menace += 2;
                }
            }
            
            // A desecrated site raises the settlement's shadow by a map parameter each turn,
            // clamped at 1.0.
            if(desecrated == true)
            {
                settlement.shadow += settlement.map.param.ch_desecreateShadowGainPerTurn;
                if(settlement.shadow > 1.0) { settlement.shadow = 1.0; }
            }
        }

        public override bool definesName()
        {
            return true;
        }

        /// <summary>
        /// The prefix or suffix is chosen by nameIndex around the location's shortName.
        /// </summary>
        public override string generateParentName()
        {
            if (nameIndex == 0) { return this.settlement.location.shortName + " Cathedral"; }
            if (nameIndex == 1) { return "Abbey of " + this.settlement.location.shortName; }
            if (nameIndex == 2) { return this.settlement.location.shortName + " Convent"; }
            if (nameIndex == 3) { return this.settlement.location.shortName + " Convent"; }
            return "Church of " + this.settlement.location.shortName;
        }

        public override bool definesSprite()
        {
            return true;
        }

        public override Sprite getLocationSprite(World world)
        {
            if(this.desecrated == true)
            {
                return world.textureStore.loc_evil_desecratedCathedral;
            }
            return world.textureStore.loc_minor_church;
        }
    }

    /// <summary>
    /// Builds every possible challenge once in the constructor, then getChallenges chooses which
    /// ones to offer on each call.
    /// </summary>
    public class Sub_City : Subsettlement
    {
        public Ch_Infiltrate ch_infiltrate;
        public Ch_RecruitMinion ch_recruitSellsword;
        public Ch_RecruitMinion ch_recruitKnight;
        public Ch_RecruitMinion ch_recruitPaladin;
        public Ch_LevelUp ch_LevelUp;
        public Ch_ReduceTensions ch_reduceTensions;
        public Ch_InflameTensions ch_InflameTensions;
        public Ch_Enshadow ch_enshadow;
        public Ch_PoliticalGridlock ch_gridlock;
        public Ch_MediatePolitics ch_MediatePolitics;
        public Ch_InfiltrateSimplified ch_simpleInf;
        public Ch_DarkCoronation ch_darkCoronation;

        public Ch_RedressCrimes ch_redressCrimes;

        public Ch_CO_BuildAlliance ch_buildAlliance;
        public Ch_CO_Conclave_Peace ch_conclavePeace;
        public Ch_CO_Conclave_Remedy ch_conclaveRemedy;
        public Ch_CO_Conclave_GrandArmy ch_conclaveGrandArmy;
        public Ch_BuyOutpostFlag ch_buyOutpost;

        public List<Challenge> challenges;

        public Sub_City(Settlement set)
            : base(set)
        {
            this.challenges = new List<Challenge>();
            ch_infiltrate = new Ch_Infiltrate(set.location, this);
            // The third argument is 0 for sellswords and 1 for knights and paladins; its meaning
            // lies in Ch_RecruitMinion.
            ch_recruitSellsword = new Ch_RecruitMinion(set.location, new M_Sellsword(set.map), 0, null, null);
            ch_recruitKnight = new Ch_RecruitMinion(set.location, new M_Knight(set.map), 1, null, null);
            ch_recruitPaladin = new Ch_RecruitMinion(set.location, new M_Paladin(set.map), 1, null, null);
            ch_LevelUp = new Ch_LevelUp(set.location);
            ch_reduceTensions = new Ch_ReduceTensions(set.location);
            ch_InflameTensions = new Ch_InflameTensions(set.location, this);
            ch_enshadow = new Ch_Enshadow(set.location);
            ch_gridlock = new Ch_PoliticalGridlock(set.location);
            ch_MediatePolitics = new Ch_MediatePolitics(set.location);
            ch_simpleInf = new Ch_InfiltrateSimplified(set.location, this);
            ch_darkCoronation = new Ch_DarkCoronation(set.location);

            ch_redressCrimes = new Ch_RedressCrimes(set.location);

            ch_buildAlliance = new Ch_CO_BuildAlliance(set.location);
            ch_conclavePeace = new Ch_CO_Conclave_Peace(set.location);
            ch_conclaveRemedy = new Ch_CO_Conclave_Remedy(set.location);
            ch_conclaveGrandArmy = new Ch_CO_Conclave_GrandArmy(set.location);
            ch_buyOutpost = new Ch_BuyOutpostFlag(set.location);
        }

        public override string getName()
        {
            return "City Palace";
        }

        public override string getHoverOverText()
        {
            return "Cities are the largest human settlements, and control the smaller settlements around them. If they are the capital, infiltrating them grants access to the nation's ruling body, allowing you to sabotage their international efforts. They can be enshadowed to begin the spread of darkness from this location.";
        }

        /// <summary>
        /// Rebuilds the shared list in a fixed order. Infiltrate appears only until infiltrated,
        /// sellsword and knight recruitment always appear, and paladins appear only under a ruler
        /// with shadow below 0.5 and awareness above 0.9.
        /// </summary>
        public override List<Challenge> getChallenges()
        {
            challenges.Clear();

            if (infiltrated == false) { challenges.Add(ch_infiltrate); }
            challenges.Add(ch_recruitSellsword);
            challenges.Add(ch_recruitKnight);
            if (settlement.location.soc as Society is Society soc)
            {
                // The tern value is written onto the knight challenge object itself, and nothing
                // in this method sets it back, so it carries over to later calls.
                if (soc.isDarkEmpire == true || soc.isOphanimControlled == true) { ch_recruitKnight.tern = -1; }
            }

            if(this.settlement as SettlementHuman is SettlementHuman humSet)
            {
                if (humSet.ruler != null)
                {
                    if (humSet.ruler.shadow < 0.5 && humSet.ruler.awareness > 0.9)
                    {
                        challenges.Add(ch_recruitPaladin);
                    }
                }
            }
            challenges.Add(ch_LevelUp);

            // The simplified infiltration appears only on tutorial maps.
            if (settlement.map.tutorial == true) { challenges.Add(ch_simpleInf); }

            // Enshadow is withdrawn once the settlement's shadow reaches 1.0.
            if (settlement.shadow < 1.0)
            {
                challenges.Add(ch_enshadow);
            }

            // Capital-only diplomacy challenges are added only when this settlement's
            // locationIndex equals the society's capital; gridlock and dark coronation are offered
            // at any location owned by a Society.
            if (settlement.location.soc as Society is Society soc2)
            {
                if (settlement.locationIndex == soc2.capital)
                {
                    // Reducing tensions is offered only when the highest recorded international
                    // tension exceeds 0.1, while inflaming is always available at the capital.
                    if (soc2.data_highestInternationalTension > 0.1)
                    {
                        challenges.Add(ch_reduceTensions);
                    }

                    challenges.Add(ch_InflameTensions);

                    challenges.Add(this.ch_redressCrimes);

                    challenges.Add(this.ch_buildAlliance);

                    // Conclaves depend on the map option, and the grand army conclave also
                    // requires the society to be an alliance.
                    if (settlement.map.opt_allowConclaves == true)
                    {
                        challenges.Add(this.ch_conclavePeace);
                        challenges.Add(this.ch_conclaveRemedy);
                        if(soc2.isAlliance == true)
                        {
                            challenges.Add(this.ch_conclaveGrandArmy);
                        }
                    }

                    challenges.Add(this.ch_buyOutpost);

                }

                challenges.Add(this.ch_gridlock);

                challenges.Add(ch_darkCoronation);
            }

            // Mediation appears only while the location has some political instability.
            if (settlement.location.getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY) > 0.0)
            {
                challenges.Add(this.ch_MediatePolitics);
            }

            return challenges;
        }

        /// <summary>
        /// An Ophanim takeover on a human settlement replaces the normal city icon.
        /// </summary>
        public override Sprite getIcon()
        {
            if(this.settlement as SettlementHuman is SettlementHuman sHu)
            {
                if(sHu.ophanimTakeOver == true) { return settlement.map.world.iconStore.ophanimCity; }
            }
            return settlement.map.world.iconStore.cityCentre;
        }
    }
}
