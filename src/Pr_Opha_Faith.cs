/*
 * Ophanim's faith on a location, advanced once per turn by turnTick. A charge above 299 is clamped
 * to 300 and, in a human settlement not yet taken over, raises the crisis event. Where a human
 * settlement has a ruler, the turn adds influences from society control, ruler awareness, doubt,
 * shadow and neighbouring faith. It can also copy the faith to unaware neighbours, burn off the
 * settlement's shadow, and spawn a Pr_Opha_Doubt when lagging a stronger neighbour. Elsewhere the
 * faith is zeroed and removed, except in a human settlement without a ruler, where it is left
 * untouched.
 */
namespace Assets.Code
{
    using UnityEngine;

    /// <summary>
    /// Represents the ophanim's faith property
    /// </summary>
    public class Pr_Opha_Faith : Property
    {
        /// <summary>
        /// An associated challenge
        /// </summary>
        public Challenge challenge;

        /// <summary>
        /// Challenge list
        /// </summary>
        public System.Collections.Generic.List<Challenge> challenges = new System.Collections.Generic.List<Challenge>();

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_Opha_Faith(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Ophanim's Faith";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
            location.map.hintSystem.popHint(HintSystem.hintType.OPHANIM_FAITH);

            // If we actually already are maxed out, and a human settlement
            // Trigger the cataclysm now
            if (this.charge > 299.0)
            {
                // The event only fires for a human settlement not already under ophanim takeover,
                // but the clamp below runs in every case, so 299.5 becomes 300 and the charge
                // cannot climb further.
                if (location.settlement is SettlementHuman)
                {
                    SettlementHuman s = (SettlementHuman)location.settlement;
                    if (!s.ophanimTakeOver)
                    {
                        string evKey = "anw.modifierOphanimCrisis";
                        // If the event key is not registered, no event is shown and the charge is
                        // still clamped.
                        if (EventManager.events.ContainsKey(evKey))
                        {
                            EventContext cont = EventContext.withLocation(location.map, location);
                            cont.map.world.prefabStore.popEvent(EventManager.events[evKey].data, cont, null, false);
                        }
                    }
                }

                this.charge = 300.0;
            }

            // Set only for an ophanim-controlled society; it suppresses the ruler-awareness
            // penalty below.
            bool faithfulNation = false;
            Society soc = location.soc as Society;
            if (soc != null && soc.isOphanimControlled)
            {
                faithfulNation = true;

                this.influences.Add(new ReasonMsg("Faithful Nation", 3.0));
            }

            SettlementHuman set = location.settlement as SettlementHuman;
            if (set != null && set.ruler != null)
            {
                if (!faithfulNation)
                {
                    // The penalty scales with awareness, so a ruler at awareness 0.4 costs -2.0
                    // per turn.
                    this.influences.Add(new ReasonMsg("Ruler Awareness", -set.ruler.awareness * 5.0));
                }

                bool hasDoubt = false;
                // Every doubt property present adds -charge/30; a doubt at 60 subtracts 2.0.
                // hasDoubt also blocks a second doubt from being spawned later this turn.
                foreach (Property pr in location.properties)
                {
                    if (pr is Pr_Opha_Doubt)
                    {
                        hasDoubt = true;
                        this.influences.Add(new ReasonMsg("Doubters", -pr.charge / 30.0));
                    }
                }

                bool nearbyShadow = false;
                bool neighbouringFaith = false;
                double maxNeighbourFaith = 0.0;
                // The neighbour scan gathers three things. It records whether any neighbour has
                // faith and the strongest neighbouring faith charge. It also notes whether a
                // denouncing neighbour carries shadow of at least 0.25.
                foreach (Location neighbour in location.getNeighbours())
                {
                    bool hasFaith = false;
                    foreach (Property pr in neighbour.properties)
                    {
                        if (pr is Pr_Opha_Faith)
                        {
                            neighbouringFaith = true;
                            hasFaith = true;
                            maxNeighbourFaith = System.Math.Max(pr.charge, maxNeighbourFaith);
                        }
                    }

                    Settlement neighbourSettlement = neighbour.settlement;
                    if (neighbourSettlement != null)
                    {
                        if (neighbourSettlement.shadowPolicy == Settlement.shadowResponse.DENOUNCE && neighbourSettlement.shadow >= 0.25)
                        {
                            nearbyShadow = true;
                        }

                        // Faith can spread to unaware neighbours
                        SettlementHuman neighbourHuman = neighbourSettlement as SettlementHuman;
                        // Spread needs a human neighbour with a ruler below 0.5 awareness, no
                        // faith there yet, and this faith above 100. In the roll, random * (1 -
                        // shadow) shrinks as the neighbour's shadow rises, so darker neighbours
                        // convert more easily. At shadow 1 the left side is 0, and the test passes
                        // whenever the parameter is positive.
                        if (neighbourHuman != null && !hasFaith && this.charge > 100.0 && neighbourHuman.ruler != null && neighbourHuman.ruler.awareness < 0.5)
                        {
                            if (Eleven.random.NextDouble() * (1.0 - neighbourHuman.shadow) < map.param.power_opha_pFaithSpread)
                            {
                                Pr_Opha_Faith faith = new Pr_Opha_Faith(neighbour);
                                // A spread faith starts at charge 1 and builds from its own
                                // influences.
                                faith.charge = 1.0;
                                neighbour.properties.Add(faith);
                                map.addUnifiedMessage(location, neighbour, "The Faith Spreads", "Ophanim's faith has spread from " + location.getName(true) + " to " + neighbour.getName(true), UnifiedMessage.messageType.FAITH_SPREAD, false);
                            }
                        }
                    }
                }

                // The shadow tiers are exclusive, and only the first that applies counts. The
                // settlement's own shadow gives 4, else a nearby denouncing shadow gives 2, else
                // the world average gives 1.
                if (set.shadow > map.param.prop_opha_faithWorldShadowReq)
                {
                    this.influences.Add(new ReasonMsg("Fear of Our Shadow", 4.0));
                }
                else if (nearbyShadow)
                {
                    this.influences.Add(new ReasonMsg("Fear of Nearby Shadow", 2.0));
                }
                else if (map.data_avrgEnshadowment > map.param.prop_opha_faithWorldShadowReq)
                {
                    this.influences.Add(new ReasonMsg("Fear of World Shadow", 1.0));
                }

                if (neighbouringFaith)
                {
                    this.influences.Add(new ReasonMsg("Neighbouring Faith", 1.0));
                }

                // The faith purges the shadow
                set.shadow -= this.charge / 500.0;
                // The purge removes charge/500 per turn, so a charge of 150 takes 0.3 shadow. The
                // result is floored at 0.
                if (set.shadow < 0.0)
                {
                    set.shadow = 0.0;
                }

                // Lagging behind a stronger neighbour can give rise to doubt
                if (!hasDoubt && maxNeighbourFaith > this.charge && this.charge < 295.0)
                {
                    // Only half the gap counts. With a neighbour at 250 and this at 50, diff is
                    // 100 and pDoubt is 0.01 * 1 * difficulty multiplier. The guard skips it when
                    // doubt already exists or the charge is 295 or more.
                    double diff = maxNeighbourFaith - this.charge;
                    diff /= 2.0;
                    double pDoubt = 0.01 * (diff / 100.0) * map.difficultyMult_growWithDifficulty;
                    if (Eleven.random.NextDouble() < pDoubt)
                    {
                        Pr_Opha_Doubt doubt = new Pr_Opha_Doubt(location);
                        doubt.charge = 1.0;
                        location.properties.Add(doubt);
                        map.addUnifiedMessage(location, null, "Doubt Arises", "Doubt has arisen in " + location.getName(true), UnifiedMessage.messageType.OPHANIM_DOUBT_ARISES, false);
                    }
                }
            }
            else
            {
                // A human settlement with no ruler keeps the faith unchanged this turn, with no
                // influences added. Anything else zeroes the charge and takes the property off the
                // location.
                if (location.settlement is SettlementHuman)
                {
                    return;
                }

                this.charge = 0.0;
                location.properties.Remove(this);
            }
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "The population of this location are slowly growing to worship Ophanim. Faith will grow faster if neighbouring another faith, or if there is shadow in this location or nearby";
        }

        /// <summary>
        /// Can trigger a crisis
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return true;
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
        /// Fading opha icon
        /// </summary>
        /// <returns></returns>
        public override Sprite hexViewSprite()
        {
            return World.staticMap.world.iconStore.ophanimLightFaded;
        }

        /// <summary>
        /// This returns the list of challenges
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.List<Challenge> getChallenges()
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
            return world.iconStore.ophanimLight;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override Property.standardProperties getPropType()
        {
            return Property.standardProperties.OTHER;
        }
    }
}
