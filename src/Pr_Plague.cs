/*
 * A plague on a location, with four challenges attached at construction. Each turn the charge
 * grows by a difficulty-scaled amount while it is at most 300. Reaching 300 with any settlement
 * ruins it outright. Otherwise the plague kills population through a fractional death accumulator,
 * unless the settlement is under ophanim takeover, where the plague is pushed down instead. The
 * same turn adds unrest, spreads plague to weaker human neighbours above a quarantine-dependent
 * threshold, and builds plague immunity.
 */
namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Stores an ongoing plague event
    /// </summary>
    public class Pr_Plague : Property
    {
        /// <summary>
        /// A list of possible challenges
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();

        /// <summary>
        /// Fractional dead
        /// </summary>
        public double dead = 0;

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_Plague(Location loc) : base(loc)
        {
            // Treat the disease
            Challenge challenge = new Ch_TreatDisease(loc);
            // These challenges, in this order, are the list getChallenges returns; the cultivate
            // and novel-strain challenges also receive this property.
            this.challenges.Add(challenge);

            // Cultivate the disease
            challenge = new Ch_CultivateDisease(loc, this);
            this.challenges.Add(challenge);

            // Spread panic
            challenge = new Ch_SpreadPanic(loc);
            this.challenges.Add(challenge);

            // Causes new strain
            challenge = new Ch_NovelStrain(loc, this);
            this.challenges.Add(challenge);
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Plague";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
            // The growth is (int)(200 * multiplier) / 100, so a multiplier of 0.75 gives 150 / 100
            // = 1.5 per turn. The cast truncates the gain to whole hundredths.
            if (charge <= 300)
            {
                // Constant increase, scaled by difficulty
                double increase = (int)(200.0 * map.difficultyMult_shrinkWithDifficulty);
                increase = increase / 100;
                this.influences.Add(new ReasonMsg("Constant Increase", increase));
            }

            // is there a settlement
            if (this.charge >= 300.0 && this.location.settlement != null)
            {
                // The charge resets before the ruin, and the else branch is skipped, so that turn
                // brings no deaths, unrest, spread or immunity. Without a settlement, a charge of
                // 300 or more falls through to the else branch.
                this.charge = 0.0;
                this.location.settlement.fallIntoRuin("Destroyed by plague", null);
            }
            else
            {
                // The rate is chosen by charge. Above 100, deaths accrue at charge/300 and the
                // death property gains 2. At 100 or below, the rate is charge/450 and the gain is
                // 1.
                if (this.charge > 100.0)
                {
                    if (this.location.settlement is SettlementHuman)
                    {
                        SettlementHuman humanSettlement = (SettlementHuman)this.location.settlement;

                        // A settlement under ophanim takeover suffers no deaths; the plague itself
                        // loses 10 per turn instead.
                        if (humanSettlement.ophanimTakeOver)
                        {
                            Property.addToProperty(
                                "Perfect Bodies",
                                standardProperties.PLAGUE,
                                -10.0,
                                this.location);
                        }
                        else
                        {
                            // Fractional deaths accumulate and only the whole part leaves the
                            // population. The remainder carries over, so a charge of 150 adds 0.5
                            // per turn and kills one person every second turn.
                            this.dead += this.charge / 300.0;
                            int deaths = (int)this.dead;
                            this.dead -= deaths;
                            humanSettlement.population -= deaths;
                            Property.addToProperty(
                                "Plague",
                                standardProperties.DEATH,
                                2.0,
                                this.location);

                            // Charge and the accumulator are both reset before the settlement is
                            // ruined by depopulation.
                            if (humanSettlement.population <= 0)
                            {
                                this.charge = 0.0;
                                this.dead = 0.0;
                                humanSettlement.fallIntoRuin("Destroyed by plague", null);
                            }
                        }
                    }
                }
                else if (this.location.settlement is SettlementHuman)
                {
                    SettlementHuman humanSettlement = (SettlementHuman)this.location.settlement;

                    if (humanSettlement.ophanimTakeOver)
                    {
                        Property.addToProperty(
                            "Perfect Bodies",
                            standardProperties.PLAGUE,
                            -10.0,
                            this.location);
                    }
                    else
                    {
                        // At this lower rate a charge of 90 adds 0.2 per turn, one death every
                        // five turns.
                        this.dead += this.charge / 450.0;
                        int deaths = (int)this.dead;
                        this.dead -= deaths;
                        humanSettlement.population -= deaths;
                        Property.addToProperty(
                            "Plague",
                            standardProperties.DEATH,
                            1.0,
                            this.location);

                        if (humanSettlement.population <= 0)
                        {
                            this.charge = 0.0;
                            this.dead = 0.0;
                            humanSettlement.fallIntoRuin("Destroyed by plague", null);
                        }
                    }
                }

                // Unrest is floor(charge/100) + 1, so a charge of 250 adds 3, and even a tiny
                // charge adds 1.
                int unrest = (int)(this.charge / 100.0) + 1;
                Property.addToProperty(
                    "Panic Over Plague",
                    standardProperties.UNREST,
                    unrest,
                    this.location);
                bool quarantined = false;
                // A quarantine only counts while its charge is above zero.
                foreach (Property property in this.location.properties)
                {
                    if (property is Pr_Quarantine && property.charge > 0.0)
                    {
                        quarantined = true;
                        break;
                    }
                }

                // Quarantine swaps in a separate threshold parameter, and the spread test compares
                // the charge to whichever one applies.
                int spreadReq = map.param.prop_plagueSpreadReq;
                if (quarantined)
                {
                    spreadReq = map.param.prop_plagueSpreadReqQuarantine;
                }

                if (this.charge > spreadReq)
                {
                    Location[] neighbours = this.location.getNeighbours();
                    for (int j = 0; j < neighbours.Length; j++)
                    {
                        Location neighbour = neighbours[j];
                        // Each human neighbour whose plague is below half of this charge gains 1.
                        // At a charge of 160, only neighbours under 80 are reached, so the spread
                        // cannot push a neighbour past half the source.
                        if (neighbour.settlement is SettlementHuman && neighbour.getStandardPropertyLevel(standardProperties.PLAGUE) < this.charge / 2.0)
                        {
                            Property.addToProperty(
                                "Spread from " + this.location.getName(true),
                                standardProperties.PLAGUE,
                                1.0,
                                neighbour);
                        }
                    }
                }

                // Immunity grows by 3 on every turn this branch runs, including turns where the
                // settlement was just ruined by depopulation.
                Property.addToProperty(
                    "Plague Exposure",
                    standardProperties.PLAGUE_IMMUNITY,
                    3.0,
                    this.location);
            }
        }

        /// <summary>
        /// Give it a background
        /// </summary>
        /// <returns></returns>
        public override bool hasHexView()
        {
            return true;
        }

        /// <summary>
        /// Fading plague icon
        /// </summary>
        /// <returns></returns>
        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.fadedPlague;
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "This location is suffering from a devastating plague. As this modifier gains strength, more and more citizens will die each turn, and prosperity will be decreased. This modifier also causes plague immunity to grow, which will then counter-act the plague. Plague can spread to nearby human settlements if it reaches " + map.param.prop_plagueSpreadReq + "%, but this spread is reduced if the location is under quarantine (needs " + map.param.prop_plagueSpreadReqQuarantine + "%.";
        }

        /// <summary>
        /// Crisis text
        /// </summary>
        /// <returns></returns>
        public override string getCrisis()
        {
            return "If the plague reaches 300% this location will be destroyed immediately, as the plague erupts suddenly into a terribly lethal strain.";
        }

        /// <summary>
        /// Turn this on
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return true;
        }

        /// <summary>
        /// Custom prosperity influence
        /// </summary>
        /// <returns></returns>
        public override double getProsperityInfluence()
        {
            // Prosperity falls linearly with charge, so a charge of 200 gives -0.6.
            return -0.003 * charge;
        }

        /// <summary>
        /// This returns the list of challenges
        /// </summary>
        /// <returns></returns>
        public override List<Challenge> getChallenges()
        {
            return this.challenges;
        }

        /// <summary>
        /// get the sprite
        /// </summary>
        /// <param name="world"></param>
        /// <returns></returns>
        public override Sprite getSprite(World world)
        {
            return world.iconStore.plague;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.PLAGUE;
        }
    }
}
