/*
 * Models effects attached to map locations, each carrying a numeric charge, and provides static
 * helpers that create or adjust them in a location's property list. Each property stores its map
 * and an index into map.locations, and resolves its location through that pair on every access.
 * addProperty stacks by runtime type, addToProperty queues a ReasonMsg in the matching property's
 * influences, and addToPropertySingleShot edits charge at once. Subclass turnTick overrides mostly
 * queue decay or growth influences, but some also move themselves between locations, remove
 * themselves, or spawn units once charge passes a threshold. A conclave and its opportunities
 * share state: opportunities push influences into the conclave, and a failing conclave removes
 * linked opportunities across the map.
 */
using Assets.Code;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Assets.Code
{
    /// <summary>
    /// Base for all location effects: subclasses supply name, description, sprite and crisis flag,
    /// and override the virtual hooks, whose defaults here are neutral (no actions, no challenges,
    /// no prosperity or security change, food multiplier of 1).
    /// </summary>
    public abstract class Property
    {
        /// <summary>
        /// Places pr at location unless its stackStyle merges it into an existing property of
        /// exactly the same runtime type; subclasses do not match. With TO_MAX_CHARGE the existing
        /// charge is raised to at least 100 whatever pr's own charge is. With ADD_CHARGE pr's
        /// charge is added instead. In both cases the existing property is returned and pr is never
        /// added, so callers should use the return value rather than pr.
        /// </summary>
        public static Property addProperty(Map map, Location location, Property pr)
        {
            if (pr.stackStyle != stackStyleEnum.NONE)
            {
                foreach (Property property in location.properties)
                {
                    if (property.GetType() != pr.GetType())
                    {
                        continue;
                    }
                    else if (pr.stackStyle == stackStyleEnum.TO_MAX_CHARGE)
                    {
                        // Example: an existing charge of 40 becomes 100, while 150 stays 150;
                        // pr.charge plays no part in this branch.
                        property.charge = Math.Max(property.charge, 100);
                        return property;
                    }
                    else if (pr.stackStyle == stackStyleEnum.ADD_CHARGE)
                    {
                        // Example: existing charge 40 and pr.charge 30 give 70; no upper cap is
                        // applied here.
                        property.charge += pr.charge;
                        return property;
                    }
                    
                }
            }
            // Reached when stacking is off or no same-type property exists; the setter only
            // records location.index, so pr.map must already be the map this location belongs to,
            // as the constructor arranges.
            pr.location = location;
            location.properties.Add(pr);

            return pr; // return the added property to make things easier
        }

        public Map map;
        public int locIndex;
        /// <summary>
        /// Held as map plus locIndex rather than a reference: the getter indexes map.locations on
        /// each access and the setter copies only the index, so any Location assigned here must
        /// come from this property's own map.
        /// </summary>
        public Location location
        {
            get
            {
                return map.locations[locIndex];
            }
            set
            {
                locIndex = value.index;
            }
        }
        /// <summary>
        /// Starting charge for directly constructed properties; both add-to helpers overwrite it
        /// (0.0001, or the given amount).
        /// </summary>
        public double charge = 50;
        
        public double deltaCharge = 0;
        public bool decaysOverTime = true;
        /// <summary>
        /// Pending reasons with signed amounts; turnTick overrides and addToProperty append here
        /// rather than touching charge directly.
        /// </summary>
        public List<ReasonMsg> influences = new List<ReasonMsg>();
        public List<ReasonMsg> lastTurnInfluences = new List<ReasonMsg>();
        public bool isDisease;
        public GraphicalProperty outer;
        /// <summary>
        /// Defaults to NONE, the first enum member, so addProperty appends a new instance unless a
        /// subclass sets another style.
        /// </summary>
        public stackStyleEnum stackStyle;

        /// <summary>
        /// Rules addProperty uses when a property of the same runtime type is already present.
        /// </summary>
        public enum stackStyleEnum
        {
            NONE, TO_MAX_CHARGE, ADD_CHARGE
        }

        /// <summary>
        /// map is assigned before location because the location getter reads map.locations; the
        /// setter itself needs only value.index.
        /// </summary>
        public Property(Location loc)
        {
            map = loc.map;
            this.location = loc;
        }

        public virtual List<Action> getActions()
        {
            return null;
        }

        /// <summary>
        /// Together with removedOnRuin, this lets a subclass outlast the ruin of its settlement;
        /// Pr_Death overrides both.
        /// </summary>
        public virtual bool survivesRuin()
        {
            return false;
        }
        
        public virtual bool removedOnRuin()
        {
            return true;
        }

        public virtual void endProperty()
        {

        }

        /// <summary>
        /// Among the classes here, only Pr_Death answers true.
        /// </summary>
        public abstract bool canTriggerCrisis();

        /// <summary>
        /// No default behaviour; subclasses use it to queue influences, move, remove themselves or
        /// spawn units.
        /// </summary>
        public virtual void turnTick()
        {
            
        }

        public abstract string getName();
        /// <summary>
        /// Falls back to the display name unless overridden.
        /// </summary>
        public virtual string getInvariantName()
        {
            return getName();
        }

        public abstract string getDesc();

        /// <summary>
        /// Signed adjustment to the human settlement's security; Pr_BribedGuards returns a negative
        /// value.
        /// </summary>
        public virtual int getSecurityChange(SettlementHuman hum)
        {
            return 0;
        }

        /// <summary>
        /// These are hardcoded at this point. Make a new one if you want a new thing.
        /// </summary>

        public enum standardProperties
        {
            /// <summary>
            /// OTHER marks properties the two add-to helpers cannot build; passing it to either one
            /// throws.
            /// </summary>
            OTHER,
            UNREST, FAMINE, ORCISH_INDUSTRY, DEVASTATION, PLAGUE, PLAGUE_IMMUNITY, WARD, WELL_OF_SHADOWS, POLITICAL_AGITATION, POLITICAL_INSTABILITY, DEATH, MADNESS, GREED, DECADENCE, GEOMANCY, ARCANE_FORTRESS
        }

        /// <summary>
        /// Pairs with hexViewSprite, which supplies the sprite when this is true; the conclave
        /// classes and Pr_ArcaneFortress opt in.
        /// </summary>
        public virtual bool hasHexView()
        {
            return false;
        }
        public virtual Sprite hexViewSprite()
        {
            return null;
        }


        /// <summary>
        /// Pr_Conclave and Pr_Conclave_Opportunity return false and end themselves in their own
        /// turnTick.
        /// </summary>
        public virtual bool deleteOnZero()
        {
            return true;
        }

        public abstract Sprite getSprite(World world);

        /// <summary>
        /// Empty by default; Pr_Death also returns empty.
        /// </summary>
        public virtual string getCrisis()
        {
            return "";
        }

        public virtual List<Challenge> getChallenges()
        {
            return null;
        }

        /// <summary>
        /// Both add-to helpers match on this value and take the first property that matches, so a
        /// second property of the same standard type in a location is never reached by them.
        /// </summary>
        public virtual standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }

        // utility function for increment/decrement.
        public static void addToProperty(string cause, standardProperties propType, double amount, Location loc)
        {
            // Only the first match receives the influence; the amount is queued, not applied, so
            // charge is unchanged by this call.
            foreach (Property p in loc.properties)
            {
                if (p.getPropType() == propType)
                {
                    p.influences.Add(new ReasonMsg(cause, amount));
                    return;
                }
            }
            // A decrease or zero for an absent property creates nothing.
            if (amount <= 0)
            {
                return;
            }
            else
            {
                Property newProperty = null;
                if (propType == standardProperties.OTHER)
                {
                    // OTHER covers many unrelated classes, so there is no single class to
                    // construct.
                    throw new Exception("Can't add to other-type property using utility function");
                }

                if (propType == standardProperties.FAMINE)
                {
                    newProperty = new Pr_Famine(loc);
                }
                else if (propType == standardProperties.UNREST)
                {
                    newProperty = new Pr_Unrest(loc);
                }
                else if (propType == standardProperties.ORCISH_INDUSTRY)
                {
                    newProperty = new Pr_OrcishIndustry(loc);
                }
                else if (propType == standardProperties.DEVASTATION)
                {
                    newProperty = new Pr_Devastation(loc);
                }
                else if (propType == standardProperties.PLAGUE)
                {
                    newProperty = new Pr_Plague(loc);
                }
                else if (propType == standardProperties.PLAGUE_IMMUNITY)
                {
                    newProperty = new Pr_PlagueImmunity(loc);
                }
                else if (propType == standardProperties.WARD)
                {
                    newProperty = new Pr_Ward(loc);
                }
                else if (propType == standardProperties.WELL_OF_SHADOWS)
                {
                    newProperty = new Pr_WellOfShadows(loc);
                }
                else if (propType == standardProperties.POLITICAL_AGITATION)
                {
                    newProperty = new Pr_PoliticalAgitation(loc);
                }
                else if (propType == standardProperties.POLITICAL_INSTABILITY)
                {
                    newProperty = new Pr_PoliticalInstability(loc);
                }
                else if (propType == standardProperties.DEATH)
                {
                    newProperty = new Pr_Death(loc);
                }
                else if (propType == standardProperties.MADNESS)
                {
                    newProperty = new Pr_Madness(loc);
                }
                else if (propType == standardProperties.GREED)
                {
                    newProperty = new Pr_Mammon_Greed(loc);
                }
                else if (propType == standardProperties.DECADENCE)
                {
                    newProperty = new Pr_Mammon_Decadence(loc);
                } else if (propType == standardProperties.ARCANE_FORTRESS)
				{
                    newProperty = new Pr_ArcaneFortress(loc);
				}
                
                // Tiny positive start: the requested amount exists only in the influence queued
                // below, so the new property does not reach that size during this call.
                newProperty.charge = 0.0001;
                // The constructor already set this location; the assignment repeats it with the
                // same value.
                newProperty.location = loc;
                newProperty.influences.Add(new ReasonMsg(cause, amount));

                // Unlike addProperty, no stack-style check is made, and the new property is not
                // returned.
                loc.properties.Add(newProperty);
            }
        }

        /// <summary>
        /// Applies amount to charge immediately instead of queuing an influence, and returns the
        /// affected or created property, or null.
        /// </summary>
        public static Property addToPropertySingleShot(string cause, standardProperties propType, double amount, Location loc)
        {
            Property found = null;
            foreach (Property p in loc.properties)
            {
                if (p.getPropType() == propType)
                {
                    found = p;
                    break;
                }
            }
            if (found != null)
            {
                // Example: charge 280 plus 50 gives 330, clamped to 300 below; charge 10 minus 15
                // gives -5 and the property is removed.
                found.charge += amount;
                if (found.charge < 0)
                {
                    // Only a strictly negative result removes it, and the removed object is still
                    // returned, so callers may receive a property no longer in loc.properties; a
                    // result of exactly 0 stays in the list.
                    loc.properties.Remove(found);
                }
                if (found.charge > 300)
                {
                    found.charge = 300;
                }
                return found;
            }
            else if (amount <= 0)
            {
                // Nothing is created for a non-positive amount, and the caller receives null.
                return null;
            }
            else
            {
                Property newProperty = null;
                if (propType == standardProperties.OTHER)
                {
                    throw new Exception("Can't add to other-type property using utility function");
                }

                if (propType == standardProperties.FAMINE)
                {
                    newProperty = new Pr_Famine(loc);
                }
                else if (propType == standardProperties.UNREST)
                {
                    newProperty = new Pr_Unrest(loc);
                }
                else if (propType == standardProperties.ORCISH_INDUSTRY)
                {
                    newProperty = new Pr_OrcishIndustry(loc);
                }
                else if (propType == standardProperties.DEVASTATION)
                {
                    newProperty = new Pr_Devastation(loc);
                }
                else if (propType == standardProperties.PLAGUE)
                {
                    newProperty = new Pr_Plague(loc);
                }
                else if (propType == standardProperties.PLAGUE_IMMUNITY)
                {
                    newProperty = new Pr_PlagueImmunity(loc);
                }
                else if (propType == standardProperties.WARD)
                {
                    newProperty = new Pr_Ward(loc);
                }
                else if (propType == standardProperties.WELL_OF_SHADOWS)
                {
                    newProperty = new Pr_WellOfShadows(loc);
                }
                else if (propType == standardProperties.POLITICAL_AGITATION)
                {
                    newProperty = new Pr_PoliticalAgitation(loc);
                }
                else if (propType == standardProperties.POLITICAL_INSTABILITY)
                {
                    newProperty = new Pr_PoliticalInstability(loc);
                }
                else if (propType == standardProperties.DEATH)
                {
                    newProperty = new Pr_Death(loc);
                }
                else if (propType == standardProperties.MADNESS)
                {
                    newProperty = new Pr_Madness(loc);
                }
                else if (propType == standardProperties.GREED)
                {
                    newProperty = new Pr_Mammon_Greed(loc);
                }
                else if (propType == standardProperties.DECADENCE)
                {
                    newProperty = new Pr_Mammon_Decadence(loc);
                }
                else if (propType == standardProperties.ARCANE_FORTRESS)
                {
                    newProperty = new Pr_ArcaneFortress(loc);
                }
                // The 300 cap above applies only to existing properties; a new one starts at
                // whatever amount is given.
                newProperty.charge = amount;
                newProperty.location = loc;

                loc.properties.Add(newProperty);
                return newProperty;
            }
        }

        /// <summary>
        /// Signed prosperity adjustment; 0 leaves prosperity alone.
        /// </summary>
        public virtual double getProsperityInfluence()
        {
            return 0;
        }

        /// <summary>
        /// Multiplier on food generation; 1 is neutral.
        /// </summary>
        public virtual double foodGenMult()
        {
            return 1;
        }

        /// <summary>
        /// Flat food added; 0 is neutral.
        /// </summary>
        public virtual int getFoodGeneratedFlat()
        {
            return 0;
        }
        
        /// <summary>
        /// If this property interferes with a UA undertaking a challenge, this method will be called to see if it works as intended.
        /// </summary>
        public virtual bool interceptMenaceAssignment(UA ua, Challenge challenge, Task_PerformChallenge task_PerformChallenge)
		{
            // The base type never intercepts.
            return false;
		}
    }

    /// <summary>
    /// Roaming monster carrying a Ch_DefeatManticore challenge; while that challenge is unclaimed
    /// it may hop to a neighbouring land location, favouring warm habitable places without a
    /// society.
    /// </summary>
    public class PrWM_Manticore : Property
    {
        /// <summary>
        /// Its locationIndex is rewritten on every move so the challenge follows the manticore.
        /// </summary>
        public Challenge challenge;
        
        public List<Challenge> challenges = new List<Challenge>();
        public Ch_RecruitOgre ch_recruit;
        public PrWM_Manticore(Location loc) : base(loc)
        {
            this.challenge = new Ch_DefeatManticore(loc);
            challenges.Add(challenge);
        }

        public override string getName()
        {
            return "Wandering Manticore";
        }

        /// <summary>
        /// Stays in place while a unit has claimed the defeat challenge; otherwise moves with a 20%
        /// chance per call.
        /// </summary>
        public override void turnTick()
        {
            if (challenge.claimedBy != null)
            {
                return;
            }
            if (Eleven.random.NextDouble() < 0.2)
            {
                // count1, count2 and lc count the candidates seen so far in each tier, for
                // one-pass uniform sampling.
                int count1 = 0;
                int count2 = 0;
                int lc = 0;
                Location newLoc = null;
                Location fallbackLoc1 = null;
                Location fallbackLoc2 = null;
                foreach (Location l in location.getNeighbours())
                {
                    if (l.isOcean)
                    {
                        continue;
                    }
                    else
                    {
                        lc++;
                        // Reservoir sampling: the k-th candidate replaces the current pick with
                        // chance 1/k, so each of n candidates ends up chosen with chance 1/n.
                        // Example: with three land neighbours the first is always taken, survives
                        // the second with chance 1/2 and the third with chance 2/3, leaving 1/3.
                        if (Eleven.random.Next(lc) == 0)
                        {
                            // fallbackLoc2 tier: any non-ocean neighbour.
                            fallbackLoc2 = l;
                        }
                        // fallbackLoc1 tier: warm habitable land; newLoc additionally requires
                        // that no society be present.
                        if (l.hex.getHabilitability() > 0.05 && l.hex.getTemperature() > 0.5)
                        {
                            count1++;
                            if (Eleven.random.Next(count1) == 0)
                            {
                                fallbackLoc1 = l;
                            }

                            if (l.soc == null)
                            {
                                count2++;
                                if (Eleven.random.Next(count2) == 0)
                                {
                                    newLoc = l;
                                }
                            }
                        }
                    }
                }

                // One time in four the society check is dropped and any warm habitable neighbour
                // may be chosen, which is how the manticore can still end up inside a society.
                if (Eleven.random.Next(4) == 0 && fallbackLoc1 != null)
                {
                    newLoc = fallbackLoc1;
                }

                // Preference order: society-free warm habitable, then any warm habitable, then any
                // land; if every neighbour is ocean nothing moves.
                if (newLoc != null)
                {
                    // Removal must come before location is reassigned, since location resolves
                    // through locIndex and would otherwise already name the new place.
                    location.properties.Remove(this);
                    newLoc.properties.Add(this);
                    location = newLoc;
                    challenge.locationIndex = newLoc.index;
                } else if (fallbackLoc1 != null)
                {
                    location.properties.Remove(this);
                    fallbackLoc1.properties.Add(this);
                    location = fallbackLoc1;
                    challenge.locationIndex = fallbackLoc1.index;
                } else if (fallbackLoc2 != null)
                {
                    location.properties.Remove(this);
                    fallbackLoc2.properties.Add(this);
                    location = fallbackLoc2;
                    challenge.locationIndex = fallbackLoc2.index;
                }
            }
        }

        public override string getDesc()
        {
            return "A wandering manticore is in this location. It will periodically travel to a nearby location, trying to stick to desert locations. It prefers to move to habitable locations, and will avoid society most of the time. If it enters a human society its profile and menace will grow immensely, as heroes try to remove it from civilisation.";
        }

        public override double getProsperityInfluence()
        {
            // Fixed prosperity penalty wherever the manticore currently sits.
            return -0.15;
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.manticore;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }

        /// <summary>
        /// Overrides the base default of false.
        /// </summary>
        public override bool survivesRuin()
        {
            return true;
        }
    }

    /// <summary>
    /// Same roaming pattern as the manticore, but habitability above 0.1 is the only terrain test,
    /// with no temperature condition and no one-in-four override of the society check; it carries
    /// both a defeat challenge and a recruit challenge.
    /// </summary>
    public class PrWM_Ogre : Property
    {
        public Challenge challenge;

        public List<Challenge> challenges = new List<Challenge>();
        public Ch_RecruitOgre ch_recruit;
        public PrWM_Ogre(Location loc) : base(loc)
        {
            this.challenge = new Ch_DefeatOgre(loc);
            challenges.Add(challenge);
            // The recruit challenge receives a new M_Ogre built on this map plus a reference back
            // to this property.
            ch_recruit = new Ch_RecruitOgre(loc, new M_Ogre(loc.map), this);
            challenges.Add(ch_recruit);
        }

        public override string getName()
        {
            return "Wandering Ogre";
        }

        /// <summary>
        /// Stays put while either challenge is claimed.
        /// </summary>
        public override void turnTick()
        {
            if (challenge.claimedBy != null)
            {
                return;
            }
            if (ch_recruit.claimedBy != null)
            {
                return;
            }
            if (Eleven.random.NextDouble() < 0.2)
            {
                int count1 = 0;
                int count2 = 0;
                int lc = 0;
                Location newLoc = null;
                Location fallbackLoc1 = null;
                Location fallbackLoc2 = null;
                foreach (Location l in location.getNeighbours())
                {
                    if (l.isOcean)
                    {
                        continue;
                    }
                    else
                    {
                        lc++;
                        if (Eleven.random.Next(lc) == 0)
                        {
                            fallbackLoc2 = l;
                        }
                        // Here the habitability threshold is 0.1 and temperature is ignored.
                        if (l.hex.getHabilitability() > 0.1)
                        {
                            count1++;
                            if (Eleven.random.Next(count1) == 0)
                            {
                                fallbackLoc1 = l;
                            }

                            if (l.soc == null)
                            {
                                count2++;
                                if (Eleven.random.Next(count2) == 0)
                                {
                                    newLoc = l;
                                }
                            }
                        }
                    }
                }

                // Unlike the manticore, newLoc is never replaced by fallbackLoc1, so a
                // society-free habitable neighbour is taken whenever one exists.
                if (newLoc != null)
                {
                    location.properties.Remove(this);
                    newLoc.properties.Add(this);
                    location = newLoc;
                    // Both challenges are repointed so neither is left at the old location.
                    ch_recruit.locationIndex = newLoc.index;
                    challenge.locationIndex = newLoc.index;
                }
                else if (fallbackLoc1 != null)
                {
                    location.properties.Remove(this);
                    fallbackLoc1.properties.Add(this);
                    location = fallbackLoc1;
                    challenge.locationIndex = fallbackLoc1.index;
                    ch_recruit.locationIndex = fallbackLoc1.index;
                }
                else if (fallbackLoc2 != null)
                {
                    location.properties.Remove(this);
                    fallbackLoc2.properties.Add(this);
                    location = fallbackLoc2;
                    challenge.locationIndex = fallbackLoc2.index;
                    ch_recruit.locationIndex = fallbackLoc2.index;
                }
            }
        }

        public override string getDesc()
        {
            return "A wandering ogre is in this location. It will periodically travel to a nearby location. It prefers to move to habitable locations, and will avoid society if possible. If it enters a human society its profile and menace will grow immensely, as heroes try to remove it from civilisation.";
        }


        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.ogre;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }

    /// <summary>
    /// Built by the add-to helpers for ARCANE_FORTRESS; loses charge over time and has no
    /// challenges of its own.
    /// </summary>
    public class Pr_ArcaneFortress : Property
    {
        public List<Challenge> challenges = new List<Challenge>();
        public Pr_ArcaneFortress(Location loc) : base(loc)
        {

        }


        public override string getName()
        {
            return "Arcane Fortress";
        }

        public override void turnTick()
        {
            // Queues a decay of -2 on each call.
            influences.Add(new ReasonMsg("Decay", -2));
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override bool survivesRuin()
        {
            return true;
        }

        public override string getDesc()
        {
            return "This location has been fortified against magical assault, and will absorb some damage thrown at it by hostile mages";
        }


        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.arcaneFortress;
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            // Reads the sprite through World.self, since hexViewSprite takes no world argument.
            return World.self.iconStore.fadedArcaneFortress;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.ARCANE_FORTRESS;
        }
    }
    /// <summary>
    /// Ties a location's magical knowledge to two challenges built with a back-reference, and
    /// optionally to a library sub-settlement.
    /// </summary>
    public class Pr_ArcaneSecret : Property
    {
        public Sub_Library library;
        public List<Challenge> challenges = new List<Challenge>();
        public Pr_ArcaneSecret(Location loc) : base(loc)
        {
            // Both challenges receive this property, so they can reach its public fields.
            challenges.Add(new Ch_LearnSecret(loc, this));
            challenges.Add(new Ch_DangerousKnowledge(loc, this));
        }

        public int teamLocked = 0;
        public bool dangerousKnowledge = false;

        public override string getName()
        {
            return "Arcane Secret";
        }

        /// <summary>
        /// Drops the library link once the settlement's subs list no longer contains it; this
        /// assumes location.settlement is non-null while library is set.
        /// </summary>
        public override void turnTick()
        {
            if (library != null)
            {
                if (!location.settlement.subs.Contains(library))
                    library = null;
            }
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override bool survivesRuin()
        {
            return true;
        }

        public override string getDesc()
        {
            string basis = "This place has knowledge of ancient magics, which may allow those skilled in the magical arts to learn new capabilities. ";
            // Only appends the warning sentence; the base text is unchanged.
            if (dangerousKnowledge)
            {
                basis += "This knowledge is dangerous, and will cause sanity damage to any hero learning it.";
            }
            return basis;
        }


        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.arcaneSecret;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
    /// <summary>
    /// Grows each turn at a rate from map parameters and, once charge reaches 100, turns part of
    /// the population into a dark-society unit and removes itself.
    /// </summary>
    public class Pr_ArmouredPopulace : Property
    {
        public Challenge challenge;
        public List<Challenge> challenges = new List<Challenge>();
        public Pr_ArmouredPopulace(Location loc) : base(loc)
        {
            challenges.Add(new Ch_InvestigatePopulation(loc));
        }

        public override string getName()
        {
            return "Armoured Populace";
        }

        public override void turnTick()
        {
            // Growth is only queued as an influence; the check below reads charge as it stands,
            // which this line does not change.
            influences.Add(new ReasonMsg("Increasing until 100%", map.param.power_armouredPopulaceGrowthSpeed));
            if (charge >= 100)
            {
                location.properties.Remove(this);
                // Example: a human settlement of 9 gives up (int)(9 * 0.5) = 4 and keeps 5; a
                // non-human settlement, or one of 3 or fewer, loses nothing, yet the unit still
                // gets 10.
                int popToTake = 10;
                if (location.settlement is SettlementHuman shum && shum.population > 3)
                {
                    popToTake = (int)(shum.population * 0.5);
                    shum.population -= popToTake;
                }
                // The unit joins both the location's and the map's unit lists, as with the other
                // units spawned in this file.
                UM_ArmouredPopulace ump = new UM_ArmouredPopulace(location, map.soc_dark, popToTake);
                location.units.Add(ump);
                map.units.Add(ump);
            }
        }

        public override string getDesc()
        {
            return "Mammon's power has touched this place, granting wealth and plenty";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.armouredPopulace;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
    /// <summary>
    /// Temporary security reduction whose charge drains by 1 per turn.
    /// </summary>
    public class Pr_BribedGuards : Property
    {
        public Challenge challenge;
        public List<Challenge> challenges = new List<Challenge>();
        public List<Action> actions = new List<Action>();
        public Pr_BribedGuards(Location loc) : base(loc)
        {

        }

        public override string getName()
        {
            return "Bribed Guards";
        }

        public override void turnTick()
        {
            influences.Add(new ReasonMsg("Bribe Expires", -1));
        }

        public override string getDesc()
        {
            return "Some of the guards have been bribed to look the other way for a while, reducing <b>security</b>.";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override int getSecurityChange(SettlementHuman hum)
        {
            // Negated parameter, so a positive ch_bribeSecurityChange lowers security by that
            // much.
            return -map.param.ch_bribeSecurityChange;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        /// <summary>
        /// Returns its own list, which is empty as constructed.
        /// </summary>
        public override List<Action> getActions()
        {
            return actions;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.bribe;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
    /// <summary>
    /// Lowers prosperity by a map parameter and decays by 1 per turn.
    /// </summary>
    public class Pr_ChokingSporse : Property
    {
        public Challenge challenge;
        public List<Challenge> challenges = new List<Challenge>();
        public Pr_ChokingSporse(Location loc) : base(loc)
        {

        }

        public override string getName()
        {
            return "Choking Spores";
        }

        public override void turnTick()
        {
            influences.Add(new ReasonMsg("Slow Decay", -1));
        }

        public override string getDesc()
        {
            return "Horrific mushrooms, as tall as a man, belch toxic spores into the air, creating a choking miasma. While not lethal, they cripple the populace with fits of coughing and feelings on constant suffocation. Decreases this location's <b>prosperity</b>.";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override double getProsperityInfluence()
        {
            // Negated so that a positive parameter acts as a penalty.
            return -map.param.power_vinervaChokingSporesAmount;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.vinervaChokingSpores;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
    /// <summary>
    /// Exists only while its host agent is performing conclaveChallenge; opportunities elsewhere
    /// raise or lower its charge, and a charge under 1 makes it fail.
    /// </summary>
    public class Pr_Conclave : Property
    {
        public UA host;
        public List<Challenge> challenges = new List<Challenge>();
        public Challenge conclaveChallenge;
        public Pr_Conclave(Location loc, UA host, Challenge conclaveChallenge) : base(loc)
        {
            this.host = host;
            // The disrupt challenge is built from location, which the base constructor has already
            // set.
            challenges.Add(new Ch_DisruptConclave(location, this));
            this.conclaveChallenge = conclaveChallenge;
        }

        public override string getName()
        {
            return "Conclave";
        }

        public override void turnTick()
        {
            // If the host has moved to another task or challenge, the conclave ends without the
            // failure message; its opportunities notice because it has left its location's list.
            if (!(host.task is Task_PerformChallenge taskps && taskps.challenge == conclaveChallenge))
            {
                location.properties.Remove(this);
                return;
            }
            // Below 1 counts as failure; for example, a charge of 0.5 triggers the message and
            // conclaveFail.
            if (charge < 1)
            {
                map.addUnifiedMessage(host, location, "Conclave Failed", "The Conclave of " + location.getName(useArticle: true) + " has failed, undermined by the agents of the darker powers. Humanity will need time before it can attempt to conduct such as a large diplomatic event again, and has gained no advantage from this conclave.", UnifiedMessage.messageType.CONCLAVE_FAILS, true);
                conclaveFail();
            }
        }

        /// <summary>
        /// Shared failure path, called from here and from Pr_Conclave_Opportunity: clears the
        /// host's task, removes this conclave, and scans every location for opportunities linked to
        /// it.
        /// </summary>
        public void conclaveFail()
        {
            host.task = null;
            location.properties.Remove(this);
            foreach (Location l in map.locations)
            {
                foreach (Property prop in l.properties)
                {
                    if (prop is Pr_Conclave_Opportunity oo)
                    {
                        if (oo.conclave == this)
                        {
                            // Breaking right after removal avoids continuing a foreach over a list
                            // just modified, which a List<T> enumerator rejects; as a result, at
                            // most one linked opportunity per location is removed.
                            l.properties.Remove(prop);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reaching zero does not remove it; turnTick ends it through the host check and the
        /// below-1 failure.
        /// </summary>
        public override bool deleteOnZero()
        {
            return false;
        }

        public override string getDesc()
        {
            return "This place is hosting a meeting of nobles, to discuss a common threat to humanity. Disrupting it will prevent humanity taking powerful responses";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return World.staticMap.world.iconStore.conclaveFaded;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.conclave;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
    /// <summary>
    /// Per-location lever on one conclave, tied to the person who ruled there; its team decides
    /// whether it drains or feeds the conclave each turn.
    /// </summary>
    public class Pr_Conclave_Opportunity : Property
    {
        public List<Challenge> challenges = new List<Challenge>();
        public List<Action> actions = new List<Action>();

        public Person relevant;
        public Pr_Conclave conclave;
        /// <summary>
        /// -1 means ours, 0 unclaimed and 1 heroic, as getName shows; it starts at 0.
        /// </summary>
        public int team;

        public Pr_Conclave_Opportunity(Location loc, Pr_Conclave conclave, Person p) : base(loc)
        {
            this.conclave = conclave;
            relevant = p;
            challenges.Add(new Ch_UndermineConclave(location, this));
            challenges.Add(new Ch_SupportConclave(location, this));
            // The action, like the two challenges, receives this property as a back-reference.
            actions.Add(new Act_SupportConclave(loc, this));
        }

        public override string getName()
        {
            if (team == -1)
            {
                return "Conclave Opportunity [Ours]";
            }
            else if (team == 0)
            {
                return "Conclave Opportunity [Unclaimed]";
            }
            else if (team == 1)
            {
                return "Conclave Opportunity [Heroic]";
            }

            return "Conclave Opportunity";
        }

        public override void turnTick()
        {
            // If the ruler is no longer the relevant person and the opportunity is not already
            // ours, it flips to ours and the whole conclave fails at once; when team is already
            // -1, a ruler change has no effect here.
            if (team != -1 && location.person() != relevant)
            {
                team = -1;
                map.addUnifiedMessage(relevant, location, "Conclave Failed", "The Conclave of " + conclave.location.getName(useArticle: true) + " has failed, having lost the key support of " + relevant.getName()+ ", former ruler of " +location.getName(useArticle:true) + ". Humanity will need time before it can attempt to conduct such as a large diplomatic event again, and has gained no advantage from this conclave.", UnifiedMessage.messageType.CONCLAVE_FAILS, true);
                conclave.conclaveFail();

            }
            else
            {
                // Unclaimed (0) contributes nothing; ours queues damage and heroic queues gain,
                // both sized by map parameters.
                if (team == -1)
                {
                    conclave.influences.Add(new ReasonMsg(location.getName(true), -map.param.ch_conclave_damageFromUndermining));
                } else if (team == 1)
                {
                    conclave.influences.Add(new ReasonMsg(location.getName(true), map.param.ch_conclave_gainFromSupport));
                }
                // Removes itself once the conclave has left its own location, for instance after
                // its host stopped performing it.
                if (!conclave.location.properties.Contains(conclave))
				{
                    location.properties.Remove(this);
                }
            }
        }

        public override List<Action> getActions()
        {
            return actions;
        }

        public override bool deleteOnZero()
        {
            return false;
        }

        public override string getDesc()
        {
            string mt = "";
            if (team == -1)
            {
                mt += "This opportunity currently benefits you";
            }
            else if (team == 0)
            {
                mt += "This opportunity currently benefits no-one";
            }
            else
            {
                // Any team other than -1 or 0 reads as humanity's.
                mt += "This opportunity currently benefits humanity";
            }
            return "Actions here could have important outcome for an ongoing Conclave. Agents or heroes can sway the local ruler to their cause and use it to increase or decrease the conclave's charge. If the ruler of this place isn't "+this.relevant.getName()+" for any reason, this opportunity will advantage you. \n"+mt;
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return World.staticMap.world.iconStore.conclaveFaded;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.conclave;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
    /// <summary>
    /// Builds up at a location, decays slowly, and at 300 charge after map burn-in fires a one-off
    /// crisis; the challenges it exposes depend on whether magic is enabled.
    /// </summary>
    public class Pr_Death : Property
    {
        public List<Challenge> challenges = new List<Challenge>();
        public List<Action> actions = new List<Action>();
        public Challenge challenge;
        public Ch_DeathsShadow ch_deathShadow;
        public Ch_ReleasedFromDeath ch_releaseFromDeath;
        public Ch_ForeverDying ch_ForeverDying;

        public Mg_EnslaveTheDead m_enslaveDead;
        public Mg_MacabreFortress m_macabreFortress;

        public Mg_DeathsShadow m_deathsShadow;
        public Mg_RavenousDead m_ravenousDead;
        public Mg_SkeletalServitor m_skeletalServitor;
        public Mg_FacelessServitor m_facelessServitor;


        /// <summary>
        /// Every challenge is built once here and reused; getChallenges only chooses which ones to
        /// expose.
        /// </summary>
        public Pr_Death(Location loc) : base(loc)
        {
            ch_deathShadow = new Ch_DeathsShadow(loc, this);
            ch_releaseFromDeath = new Ch_ReleasedFromDeath(loc, this);
            ch_ForeverDying = new Ch_ForeverDying(loc, this);

            m_enslaveDead = new Mg_EnslaveTheDead(loc, this);
            m_macabreFortress = new Mg_MacabreFortress(loc, this);
            m_deathsShadow = new Mg_DeathsShadow(loc, this);
            m_ravenousDead = new Mg_RavenousDead(loc, this);
            m_skeletalServitor = new Mg_SkeletalServitor(loc, this);
            m_facelessServitor = new Mg_FacelessServitor(loc, this);
        }

        public override string getName()
        {
            return "Death";
        }

        public override void turnTick()
        {
            influences.Add(new ReasonMsg("Decay to nothing", -0.5));
            // Before burn-in, charge is clamped to 200, so the crisis at 300 cannot happen then.
            if (charge > 200 && !map.burnInComplete)
            {
                charge = 200;
            }
            // crisisTriggered makes this fire once per property; the event is popped only if it is
            // registered.
            if (charge >= 300 && !crisisTriggered)
            {
                if (map.burnInComplete)
                {
                    crisisTriggered = true;
                    if (EventManager.events.ContainsKey("anw.modifierDeathCrisis"))
                    {
                        EventContext ec = EventContext.withLocation(map,location);
                        ec.map.world.prefabStore.popEvent(EventManager.events["anw.modifierDeathCrisis"].data, ec, null, true);
                    }
                    // Two ghasts, each with a fresh person of the dark society, are added to the
                    // location's and the map's unit lists.
                    for (int i = 0; i < 2; i++)
                    {
                        Person ghastEmbryo = new Person(map.soc_dark, null);
                        UAEN_Ghast ghastUA = new UAEN_Ghast(location, map.soc_dark, ghastEmbryo);

                        ghastUA.location.units.Add(ghastUA);
                        this.map.units.Add(ghastUA);

                    }

                }
            }
        }

        public override string getDesc()
        {
            return "By the sword or by the plague, by famine or by fire, death has its dominion here, and the dead lie ready to serve the darker powers.";
        }

        public override string getCrisis()
        {
            return "";
        }

        /// <summary>
        /// Set at crisis time and never cleared in this class.
        /// </summary>
        public bool crisisTriggered = false;
        public override bool canTriggerCrisis()
        {
            return true;
        }

        public override bool survivesRuin()
        {
            return true;
        }

        /// <summary>
        /// Rebuilds the shared challenges list on every call, so a reference returned earlier
        /// changes on the next call. Without magic: death's shadow only in a human settlement, plus
        /// two others; with magic: the six Mg_ entries.
        /// </summary>
        public override List<Challenge> getChallenges()
        {
            challenges.Clear();
            if (!map.opt_enableMagic)
            {
                if (location.settlement is SettlementHuman)
                {
                    challenges.Add(ch_deathShadow);
                }
                challenges.Add(ch_ForeverDying);
                challenges.Add(ch_releaseFromDeath);
            }
            else
            {
                challenges.Add(m_macabreFortress);
                challenges.Add(m_enslaveDead);
                challenges.Add(m_deathsShadow);
                challenges.Add(m_ravenousDead);
                challenges.Add(m_skeletalServitor);
                challenges.Add(m_facelessServitor);
            }
            return challenges;
        }

        /// <summary>
        /// Combined with survivesRuin returning true, death stays through a ruin.
        /// </summary>
        public override bool removedOnRuin()
        {
            return false;
        }

        public override List<Action> getActions()
        {
            return actions;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.death;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.DEATH;
        }
    }
}
