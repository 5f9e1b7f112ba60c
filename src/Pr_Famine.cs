/*
 * Tracks food shortage at a location. Each turn it adds unrest and, above 100 charge, kills
 * population in stages. How severe it gets is set only by charge bands: below 100 only unrest; 100
 * to below 200, two deaths per turn; 200 to 300, five percent of population per turn; above 300
 * the human settlement is ruined. When the refugee option is on, deaths create a refugee unit of
 * half their number. Tutorial mode doubles the unrest, holds charge at 200 and kills no one.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Famine : Property
    {

        public Pr_Famine(Location loc)
            : base(loc)
        {
        }

        public override string getName()
        {
            // The name switches at 100, where deaths begin.
            if (charge < 100)
            {
                return "Hunger";
            }
            else
            {
                return "Famine";
            }
        }

        public override void turnTick()
        {
            // Base unrest is added every turn whatever the charge. In the tutorial it is doubled.
            if (map.tutorial)
            {
                Property.addToProperty("Hunger", Property.standardProperties.UNREST, location.map.param.prop_instabilityFromFamine1*2, location);
            }
            else
            {
                Property.addToProperty("Hunger", Property.standardProperties.UNREST, location.map.param.prop_instabilityFromFamine1, location);
            }

            if (map.tutorial)
            {
                // The cap keeps the tutorial away from the 200 and 300 bands, which the tutorial
                // branch does not handle anyway.
                if(charge > 200)
                {
                    charge = 200;
                }
                if (charge > 100)
                {
                    Property.addToProperty("Famine", Property.standardProperties.UNREST, location.map.param.prop_instabilityFromFamine2*2, location);
                }
            }
            else
            {
                // Below 100 the settlement lives on stored food, so nothing beyond the base unrest
                // happens.
                if (charge < 100)
                {

                }
                else if (charge < 200)
                {
                    if (location.settlement is SettlementHuman)
                    {
                        SettlementHuman set = (SettlementHuman)location.settlement;

                        // In this band the loss is always 2, so a refugee unit of 2 / 2 = 1 is
                        // created when refugees are allowed and the owner is a Society.
                        int deaths = 2;
                        set.population -= deaths;
                        if (map.opt_allowRefugees && deaths>=2)
                        {
                            if (location.soc is Society)
                            {
                                UM_Refugees refugees = new UM_Refugees(location, (Society)location.soc, deaths / 2, set);
                                map.units.Add(refugees);
                                location.units.Add(refugees);
                            }
                        }
                        // Population never drops below 1. In this band DEATH is added only when
                        // the population was still positive after the loss.
                        if (set.population <= 0)
                        {
                            set.population = 1;
                        }
                        else
                        {
                            Property.addToProperty("Famine", Property.standardProperties.DEATH, deaths, location);

                        }
                    }

                    Property.addToProperty("Famine", Property.standardProperties.UNREST, location.map.param.prop_instabilityFromFamine2, location);

                }
                else if (charge > 300)
                {
                    if (location.settlement is SettlementHuman)
                    {
                        location.settlement.fallIntoRuin("Starved by famine", null);
                    }

                }
                else
                {

                    if (location.settlement is SettlementHuman)
                    {
                        SettlementHuman set = (SettlementHuman)location.settlement;

                        // Example: a population of 100 loses max(2, 5) = 5 people, and integer
                        // division gives a refugee unit of 2. A population of 30 loses the minimum
                        // of 2.
                        int deaths = (int)Math.Max(2, ((double)set.population) * 0.05);

                        set.population -= deaths;
                        if (map.opt_allowRefugees && deaths>=2)
                        {
                            if (location.soc is Society)
                            {
                                UM_Refugees refugees = new UM_Refugees(location, (Society)location.soc, deaths / 2, set);
                                map.units.Add(refugees);
                                location.units.Add(refugees);
                            }
                        }
                        // In this band DEATH is added before the floor of 1 is applied.
                        Property.addToProperty("Famine", Property.standardProperties.DEATH, deaths, location);
                        if (set.population <= 0)
                        {
                            set.population = 1;
                        }
                    }
                }
            }
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.fadedFamine;
        }

        public override double getProsperityInfluence()
        {
            // Example: charge 200 gives a prosperity influence of -1.
            return -(charge / 200);
        }

        public override string getDesc()
        {
            return "This location is not producing enough food to support itself. While this modifier remains below 100% the city will survive off the stored food, but after that, population will die. Unrest will rise as the people demand food, leading to food riots which can be quite useful for intrigue-based agents as unrest decreases security.";

        }

        public override string getCrisis()
        {
            return "Above 100%, the population of this location will decrease over time. Above 200% the population will decrease by 5% each turn. At 300% the settlement will be destroyed as all living citizens finally starve.";
        }

        public override bool canTriggerCrisis()
        {
            return true;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.famine;
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.FAMINE;
        }
    }

}
