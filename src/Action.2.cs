using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class Act_Vinerva_Food : Action
    {
        public Act_Vinerva_Food(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Accept Gift of Nectar";
        }

        public override string getShortDesc()
        {
            return "Doubles food at this location, at the cost of letting Vinerva gain influence over the ruler by placing a Vinerva's Gift modifier here. Reduces the Grove of Nectar by 50%";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.vinervaNectar;
        }

        public override Sprite getIconBack()
        {
            return map.world.textureStore.clear;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return true;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);

            double added = -10;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Fear of Unknown", added));
            }

            //Util for effect it will have
            added = hum.location.getStandardPropertyLevel(Property.standardProperties.FAMINE) * map.param.power_vinervaGiftFoodUtility;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Hunger", added));
            }

            // getting any pretty much reduces awareness
            added = -ruler.awareness * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler Awareness", added));
            }

            added = -map.worldPanic * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("World Panic", added));
            }

            added = 0;
            foreach (Property p in hum.location.properties)
            {
                if (p is Pr_Vinerva_Pheromones pVinervaPheromones)
                {
                    // Pheromone charge is read as a percentage. Example: a charge of 50 with
                    // strength 40 adds 20, and several pheromone properties add together.
                    added += p.charge * 0.01 * map.param.power_vinervaPheromonesStrength;
                }
            }
            utility += added;
            if (reasons != null && added > 0)
            {
                reasons.Add(new ReasonMsg("Pheromones", added));
            }

            return utility;
        }

        public override int getTurnsRequired()
        {
            return 1;
        }

        public override int[] getNegativeTags()
        {
            return new int[0];
        }

        public override int[] getPositiveTags()
        {
            return new int[0];
        }

        public override void complete()
        {
            // Famine is set to a charge of 1 rather than removed, which leaves the property in
            // place at its lowest value.
            foreach(Property p in location.properties)
            {
                if(p is Pr_Famine)
                {
                    p.charge = 1;
                }
            }

            // A new temptation property is added every time the gift is accepted; any existing one
            // is not checked first.
            Pr_Vinverva_Tempt_Nectar special = new Pr_Vinverva_Tempt_Nectar(location);

            location.properties.Add(special);

            bool found = false;
            // The gift charge is capped at 300 when added to. A newly created gift is set straight
            // to the configured gain, with no cap.
            foreach(Property p in location.properties)
            {
                if(p is PR_Vinerva_GiftAccepted)
                {
                    found = true;
                    p.charge += map.param.power_vinervaGiftGainFood;
                    if(p.charge >= 300)
                    {
                        p.charge = 300;
                    }
                }
            }
            if (!found)
            {
                PR_Vinerva_GiftAccepted prop = new PR_Vinerva_GiftAccepted(location);
                prop.charge = map.param.power_vinervaGiftGainFood;

                location.properties.Add(prop);
            }
            // The grove is reduced by a flat 50 charge, not by half, and clamped at zero, so a
            // grove at 80 drops to 30.
            foreach (Property p in location.properties)
            {
                if(p is Pr_Vinverva_Food)
                {
                    p.charge -= 50;
                    if(p.charge < 0)
                    {
                        p.charge = 0;
                    }
                }
            }

            // The event fires only if it has been loaded, so a missing event definition cannot
            // cause a key lookup failure.
            if(EventManager.events.ContainsKey("anw.vinervaGiftAccepted"))
            {
                EventContext thisContext = EventContext.withLocation(map, location);
                thisContext.map.world.prefabStore.popEvent(EventManager.events["anw.vinervaGiftAccepted"].data, thisContext);
            }
        }
    }

    public class Act_Vinerva_Gold : Action
    {
        public Act_Vinerva_Gold(Location loc)  : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Accept Gift of Gold";
        }

        public override string getShortDesc()
        {
            return "Increases the ruler's <b>gold</b> at the cost of creating <b>lingering resentment</b> and Vinerva's Gift. Reduces the Grove strength by 50%";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.vinervaGold;
        }

        public override Sprite getIconBack()
        {
            return map.world.textureStore.clear;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return true;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);

            double added = map.param.utility_soc_taxCitizensBase + 15;
            utility += added;
            if(reasons != null)
            {
                reasons.Add(new ReasonMsg("Unlimited Wealth Beckons", added));
            }

            //Less likely to be accepted if unrest is significant
            added = -location.getStandardPropertyLevel(Property.standardProperties.UNREST) / 2;
            utility += added;
            if(reasons != null)
            {
                reasons.Add(new ReasonMsg("Level of Unrest", added));
            }

            // If poor, low gold, tons more useful
            added = hum.prosperity * hum.population - ruler.gold;
            added *= map.param.utility_soc_VinervaReserveMult;
            if(added > 0)
            {
                utility += added;
                if(reasons != null)
                {
                    reasons.Add(new ReasonMsg("Reserves are low", added));
                }
            }
            else
            {
                // Rulers who extremely like gold skip the holdings penalty, so their pile never
                // discourages them. Others lose a fifteenth of their gold, so 300 gold gives -20.
                if(!ruler.extremeLikes.Contains(Tags.GOLD))
                {
                    added = ruler.gold / 15;
                    added = -added; // don't want too much indeed!
                    utility += added;

                    if(reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Already Have Reserves", added));
                    }
                }
            }

            // getting any pretty much reduces awareness
            added = -ruler.awareness * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler Awareness", added));
            }

            added = 0;
            foreach (Property p in hum.location.properties)
            {
                if (p is Pr_Vinerva_Pheromones pVinervaPheromones)
                {
                    added += p.charge * 0.01 * map.param.power_vinervaPheromonesStrength;
                }
            }
            utility += added;
            if (reasons != null && added > 0)
            {
                reasons.Add(new ReasonMsg("Pheromones", added));
            }

            added = -map.worldPanic * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("World Panic", added));
            }

            return utility;
        }

        public override int getTurnsRequired()
        {
            return 5;
        }

        public override int[] getNegativeTags()
        {
            return new int[0];
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.GOLD, Tags.CRUEL };
        }

        public override void complete()
        {
            // Update Gift or add gift
            bool found = false;
            foreach (Property p in location.properties)
            {
                if (p is PR_Vinerva_GiftAccepted)
                {
                    found = true;
                    p.charge += map.param.power_vinervaGiftGainGold;
                    if (p.charge >= 300)
                    {
                        p.charge = 300;
                    }
                }
            }
            // In this gift of gold the acceptance event fires only when the gift is first created;
            // the other gifts fire it on every acceptance.
            if(!found)
            {
                PR_Vinerva_GiftAccepted prop = new PR_Vinerva_GiftAccepted(location);
                prop.charge = map.param.power_vinervaGiftGainGold;

                location.properties.Add(prop);

                if (EventManager.events.ContainsKey("anw.vinervaGiftAccepted"))
                {
                    EventContext thisContext = EventContext.withLocation(map, location);
                    thisContext.map.world.prefabStore.popEvent(EventManager.events["anw.vinervaGiftAccepted"].data, thisContext);
                }
            }

            foreach (Property p in location.properties)
            {
                if (p is Pr_Vinverva_Gold)
                {
                    p.charge -= 50;
                    if (p.charge < 0)
                    {
                        p.charge = 0;
                    }
                }
            }

            //Apply Resent
            Pr_LingeringResentment resent = new Pr_LingeringResentment(location);
            resent.charge = map.param.power_vinervaGoldResent;
            location.properties.Add(resent);

            //Actually give the gold to the person
            if(location.person() != null)
            {
                location.person().addGold(map.param.power_vinervaGoldAmount);
            }
        }
    }

    public class Act_Vinerva_Health : Action
    {
        public Act_Vinerva_Health(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Accept Gift of Health";
        }

        public override string getShortDesc()
        {
            return "Reduces the <b>disease</b> levels at the cost of letting Vinerva gain influence over the ruler by placing a Vinerva's Gift modifier here. Reduces the Temptation of Health modifier by 50%";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.vinervaHealth;
        }

        public override Sprite getIconBack()
        {
            return map.world.textureStore.clear;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return true;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);

            // Unknown base /dislikes
            double added = -10;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Fear of Unknown", added));
            }

            //Util for effect it will have
            added = hum.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) * map.param.power_vinervaGiftHealthUtility;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Plague", added));
            }

            // getting any pretty much reduces awareness
            added = -ruler.awareness * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler Awareness", added));
            }

            added = -map.worldPanic * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("World Panic", added));
            }

            added = 0;
            foreach (Property p in hum.location.properties)
            {
                if (p is Pr_Vinerva_Pheromones pVinervaPheromones)
                {
                    added += p.charge * 0.01 * map.param.power_vinervaPheromonesStrength;
                }
            }
            utility += added;
            if (reasons != null && added > 0)
            {
                reasons.Add(new ReasonMsg("Pheromones", added));
            }

            return utility;
        }

        public override int getTurnsRequired()
        {
            return 1;
        }

        public override int[] getNegativeTags()
        {
            return new int[] { Tags.DISEASE };
        }

        public override int[] getPositiveTags()
        {
            return new int[0];
        }

        public override void complete()
        {
            foreach (Property p in location.properties)
            {
                if (p is Pr_Plague)
                {
                    p.charge = 1;
                }
            }

            // Update Gift or add gift
            bool found = false;
            foreach (Property p in location.properties)
            {
                if (p is PR_Vinerva_GiftAccepted)
                {
                    found = true;
                    p.charge += map.param.power_vinervaGiftGainHealth;
                    if (p.charge >= 300)
                    {
                        p.charge = 300;
                    }
                }
            }
            if (!found)
            {
                PR_Vinerva_GiftAccepted prop = new PR_Vinerva_GiftAccepted(location);
                prop.charge = map.param.power_vinervaGiftGainHealth;

                location.properties.Add(prop);               
            }
            foreach (Property p in location.properties)
            {
                if (p is Pr_Vinverva_Health)
                {
                    p.charge -= 50;
                    if (p.charge < 0)
                    {
                        p.charge = 0;
                    }
                }
            }

            if (EventManager.events.ContainsKey("anw.vinervaGiftAccepted"))
            {
                EventContext thisContext = EventContext.withLocation(map, location);
                thisContext.map.world.prefabStore.popEvent(EventManager.events["anw.vinervaGiftAccepted"].data, thisContext);
            }
        }
    }

    public class Act_Vinerva_Peace : Action
    {
        public Act_Vinerva_Peace(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Accept Gift of Peace";
        }

        public override string getShortDesc()
        {
            return "Reduces the <b>unrest</b> levels at the cost of letting Vinerva gain influence over the ruler by placing a Vinerva's Gift modifier here. Reduces the temptation of peace modifier by 25%";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.vinervaPeace;
        }

        public override Sprite getIconBack()
        {
            return map.world.textureStore.clear;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return true;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);

            // Unknown base /dislikes
            double added = -10;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Fear of Unknown", added));
            }

            //Util for effect it will have
            added = hum.location.getStandardPropertyLevel(Property.standardProperties.UNREST) * map.param.power_vinervaGiftPeaceUtility;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Unrest", added));
            }

            // getting any pretty much reduces awareness
            added = -ruler.awareness * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler Awareness", added));
            }

            added = -map.worldPanic * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("World Panic", added));
            }

            added = 0;
            foreach (Property p in hum.location.properties)
            {
                if (p is Pr_Vinerva_Pheromones pVinervaPheromones)
                {
                    added += p.charge * 0.01 * map.param.power_vinervaPheromonesStrength;
                }
            }
            utility += added;
            if (reasons != null && added > 0)
            {
                reasons.Add(new ReasonMsg("Pheromones", added));
            }

            return utility;
        }

        public override int getTurnsRequired()
        {
            return 1;
        }

        public override int[] getNegativeTags()
        {
            return new int[] { Tags.DISCORD };
        }

        public override int[] getPositiveTags()
        {
            return new int[0];
        }

        public override void complete()
        {
            foreach (Property p in location.properties)
            {
                if (p is Pr_Unrest)
                {
                    p.charge = 1;
                }
            }

            // Update Gift or add gift
            bool found = false;
            foreach (Property p in location.properties)
            {
                if (p is PR_Vinerva_GiftAccepted)
                {
                    found = true;
                    p.charge += map.param.power_vinervaGiftGainPeace;
                    if (p.charge >= 300)
                    {
                        p.charge = 300;
                    }
                }
            }
            if (!found)
            {
                PR_Vinerva_GiftAccepted prop = new PR_Vinerva_GiftAccepted(location);
                prop.charge = map.param.power_vinervaGiftGainPeace;

                location.properties.Add(prop);
            }
            foreach (Property p in location.properties)
            {
                if (p is Pr_Vinverva_Peace)
                {
                    // Peace reduces its temptation by 25 charge, half the step used by the other
                    // gifts.
                    p.charge -= 25;
                    if (p.charge < 0)
                    {
                        p.charge = 0;
                    }
                }
            }

            if (EventManager.events.ContainsKey("anw.vinervaGiftAccepted"))
            {
                EventContext thisContext = EventContext.withLocation(map, location);
                thisContext.map.world.prefabStore.popEvent(EventManager.events["anw.vinervaGiftAccepted"].data, thisContext);
            }
        }
    }

    public class Act_WardAgainstShadow : Action
    {
        public Act_WardAgainstShadow(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Ward Against Shadow";
        }

        public override string getShortDesc()
        {
            return "Decreases rate at which shadow spreads to this location";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.driveBackShadow;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            // Warding is offered only once the map's average enshadowment rises above 0.01.
            return ruler.map.data_avrgEnshadowment > 0.01;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);

            // Don't redo if already warded
            double added = location.getStandardPropertyLevel(Property.standardProperties.WARD) * -.5;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Existing Wards", added));
            }

            // Higher if aware and nearby shadow
            double maxNearbyShadow = 0;
            foreach(Link li in hum.location.links)
            {
                // The shadow is measured relative to this settlement, so only neighbours darker
                // than here count; maxNearbyShadow starting at 0 keeps the lighter ones out.
                // Example: neighbour 0.6 and here 0.2 give 0.4, which at awareness 0.5 with no
                // shadow is 0.2 and adds 20.
                double nearbyShadow = li.other(hum.location).getShadow() - hum.shadow;
                if(nearbyShadow > maxNearbyShadow)
                {
                    maxNearbyShadow = nearbyShadow;
                }
            }
            maxNearbyShadow *= ruler.awareness * (1 - ruler.shadow);

            if(maxNearbyShadow > 0.01)
            {
                added = maxNearbyShadow * 100;
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Ruler Aware and Nearby Shadow", added));
                }
            }

            // The more world panic, the more aversive towards shadow they get
            added = ruler.awareness * map.worldPanic * (1 - ruler.shadow) * map.param.utility_soc_wardFromWorldPanic;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler Aware and World Panic", added));
            }

            return utility;
        }

        public override int[] getNegativeTags()
        {
            return new int[] { Tags.SHADOW };
        }

        public override void complete()
        {
            Property.addToPropertySingleShot("Ruler Actions", Property.standardProperties.WARD, 100, location);

            // Messages are skipped during burn-in and the first five turns, so setup wards stay
            // silent.
            if(map.burnInComplete && map.turn > 5)
            {
                Person ruler = location.person();
                if(ruler != null)
                {
                    map.addUnifiedMessage(ruler, null, "Wards Established",
                        ruler.getName() + " has ordered the creation of wards against shadow, to defend against the spread of shadow into " + location.getName(true) 
                        + ". " +
                        "These wards will slow the rate of shadow spread, both normal and from <b>Wells of Shadow</b>, entirely stopping it when the ward is at or above 100% strength"
                        + ".\n\n" +
                        "Rulers will create wards when they are aware and see shadow nearby, or if world panic rises enough, as well as if their personality has an aversion to <b>shadow</b> as a concept",
                        UnifiedMessage.messageType.WARD_CREATED, false);
                }
                else
                {
                    map.addUnifiedMessage(location, null, "Wards Established",
                        "The previous ruler of " + location.getName(true) + " has ordered the creation of wards against shadow, to defend against the spread of shadow into " + location.getName(true)
                        + ". " +
                        "These wards will slow the rate of shadow spread, both normal and from <b>Wells of Shadow</b>, entirely stopping it when the ward is at or above 100% strength"
                        + ".\n\n" +
                        "Rulers will create wards when they are aware and see shadow nearby, or if world panic rises enough, as well as if their personality has an aversion to <b>shadow</b> as a concept",
                        UnifiedMessage.messageType.WARD_CREATED, false);
                }
            }
        }
    }

    public abstract class AN
    {
        public Map map;
        public AN(Map map)
        {
            this.map = map;
        }
        public abstract string getName();
        public abstract string getShortDesc();
        public abstract Sprite getIconFore();
        public abstract Sprite getIconBack();
        public virtual bool valid(Society soc, Person ruler)
        {
            return true;
        }
        public abstract double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons);
        public abstract void complete();
        /// <summary>
        /// Actions take 7 turns unless they override this.
        /// </summary>
        public virtual int getTurnsRequired() { return 7; }
        public virtual int[] getTagsPositive() { return new int[0]; }
        public virtual int[] getTagsNegative() { return new int[0]; }
    }

    public class AN_Abdicate : AN
    {
        public Society society;
        public int lastPerformed = 0; // Turn

        public AN_Abdicate(Map map, Society us) : base(map)
        {
            society = us;
        }

        public override string getName()
        {
            return "Abdicate";
        }

        public override string getShortDesc()
        {
            return "Abdicate the throne, ending the sovereign's rule, and leaving it to their heir. "
                + "Reduces political instability by " + World.staticMap.param.act_abdicateReduction + "%. "
                + "The ruler's opinion of their heir will be taken into account, and they will be far more likely " +
                "to abdicate to a close family member than a person they hate. "
                + "Cowards who hate danger (dislike the danger tag) will flee if political instability " +
                "threatens, while gold-obsessed rules will hang on far longer than "
                + "wise.";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.abdicate;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override int[] getTagsNegative()
        {
            return new int[] { Tags.AMBITION, Tags.GOLD };
        }

        public override int getTurnsRequired()
        {
            return 1;
        }

        public override int[] getTagsPositive()
        {
            SettlementHuman capital;
            // The heir's own tags join the positive tags, so a ruler who likes what the heir
            // stands for abdicates more readily; without a human capital or an heir only
            // cooperation and danger remain.
            if(society.getCapital() != null && (capital = society.getCapital().settlement as SettlementHuman) != null && capital.heir != null)
            {
                return Eleven.splice(capital.heir.getTags(), new int[] { Tags.COOPERATION, Tags.DANGER });
            } else return new int[] { Tags.COOPERATION, Tags.DANGER };
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = 0;

            // Base reluctance
            double added = -map.param.utility_soc_abdicateBaseReluctance;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base reluctance", added));
            }

            // Modifier from tags
            utility += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);

            added = ruler.getLocation().getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY);
            if (added > 0)
            {
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Political Instability", added));
                }
            }

            return utility;
        }

        public override bool valid(Society soc, Person ruler)
        {
            // Abdication is blocked for 20 turns after the last one. lastPerformed starts at 0, so
            // it is also blocked during the first 20 turns of a game.
            if (map.turn - lastPerformed < 20) return false;

            // Abdication is only considered above 200 political instability, while getUtility adds
            // the full instability level. Example: at 250 the instability term is +250, set
            // against the base reluctance.
            return ruler.getLocation().getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY) > 200;

        }

        public override void complete()
        {
            SettlementHuman capitalS;
            // The effects apply only when the capital is a human settlement with a ruler;
            // otherwise the action completes silently and lastPerformed is not updated, so the
            // cooldown does not start.
            if (society.getCapital() != null && (capitalS = society.getCapital().settlement as SettlementHuman) != null && capitalS.ruler != null)
            {
                Property.addToPropertySingleShot("Abdication", Property.standardProperties.POLITICAL_INSTABILITY, -map.param.act_abdicateReduction, society.getCapitalHex().location);

                Person p = capitalS.ruler;
                // The outgoing ruler is given a warrior unit if they have none, and it is
                // registered both at the location and on the map so they stay present after losing
                // the throne.
                if (p.unit == null)
                {
                    p.unit = new UAG_Warrior(capitalS.location, society, p);
                    p.unit.location.units.Add(p.unit);
                    p.map.units.Add(p.unit);
                }

                map.addUnifiedMessage(capitalS.ruler, society, "Abdication", capitalS.ruler.getName() + " abdicates the throne, reducing the risk of civil war in "
                    + society.getName() + ", in a show of support for their heir and lack of ambitious nature on their part (or possibly just cowardice).",
                    UnifiedMessage.messageType.ABDICATION, true);

                // The ruler's rulerOf link and the settlement's ruler field are both cleared,
                // leaving the seat empty for succession.
                capitalS.ruler.rulerOf = -1;
                capitalS.ruler = null;
                lastPerformed = map.turn;
            }
        }
    }

    public class AN_AppeaseNobles : AN
    {
        public Society society;

        public AN_AppeaseNobles(Map map, Society us) : base(map)
        {
            society = us;
        }

        public override string getName()
        {
            return "Appease Nobles";
        }

        public override string getShortDesc()
        {
            return "Appease nobles, to reduce <b>political instability</b> at the cost of " + map.param.act_appeaseNoblesCost + " <b>gold</b>";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.crown;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override int[] getTagsNegative()
        {
            return new int[] { Tags.GOLD };
        }

        public override int[] getTagsPositive()
        {
            return new int[] { Tags.COOPERATION };
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = 0;

            //Base Reluctance
            double added = -20;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base reluctance", added));
            }

            // Personality modifier
            utility += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);

            //plus more for more instability
            added = Math.Pow(ruler.getLocation().getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY), map.param.utility_soc_appeaseNoblesStabExp) * map.param.utility_soc_appeaseNoblesStabMult;
            if (added > 0)
            {
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Political Instability", added));
                }
            }

            return utility;
        }

        public override bool valid(Society soc, Person ruler)
        {
            return ruler.gold >= map.param.act_appeaseNoblesCost;
        }

        public override void complete()
        {
            // Instability is reduced even when there is no sovereign, but gold is paid only when a
            // sovereign exists. valid() checks the gold of the ruler passed in, not of the
            // sovereign who pays.
            if (society.getCapitalHex() != null && society.getCapitalHex().location != null)
            {
                Property.addToPropertySingleShot("Appeasement", Property.standardProperties.POLITICAL_INSTABILITY, -map.param.act_appeaseNoblesAmount, society.getCapitalHex().location);
                if (society.getSovreign() != null)
                {
                    society.getSovreign().addGold(-map.param.act_appeaseNoblesCost);
                    map.addMessage(society.getSovreign().getName() + " appeases nobles in " + society.getName(), 0.5, false, society.getCapitalHex());
                }
            }
        }
    }

    public class AN_FormAlliance : AN
    {
        public Society society;

        public AN_FormAlliance(Map map, Society us) : base(map)
        {
            society = us;
        }

        public override string getName()
        {
            return "Form Alliance";
        }

        public override string getShortDesc()
        {
            return "Form or join The Alliance, dedicating the nation to the cause of defending against the Dark Gods";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.alliance;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override int getTurnsRequired()
        {
            return 3;
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = 0;

            //Base Reluctance
            double added = -265;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base reluctance", added));
            }

            // Personality modifier
            utility += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);

            //Union is better if worried about world panic
            added = ruler.map.worldPanic * (1 - ruler.shadow) * 150;
            if (added > 0)
            {
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("World Panic", added));
                }
            }

            //Union is better if highly aware
            added = ruler.awareness * (1 - ruler.shadow) * 150;
            if (added > 0)
            {
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Awareness", added));
                }
            }

            // If several alliance societies exist, the last one in map.socialGroups is used; gone
            // alliances are not filtered here, unlike in complete().
            Society AOMyFaction = null;
            foreach (SocialGroup sg in map.socialGroups)
            {
                if (sg is Society s)
                {
                    if (s.isAlliance)
                    {
                        AOMyFaction = s;
                    }
                }
            }
            if (AOMyFaction != null)
            {
                // Opinion of the AO ruler
                if (AOMyFaction.getSovreign() != null)
                {
                    utility += ruler.getTagUtility(AOMyFaction.getSovreign().getTags(), new int[0], reasons);
                }

                // Bad if they are on kill on sight
                foreach (KillOrder k in AOMyFaction.killOrders)
                {
                    // Every kill order naming this ruler adds -300, so duplicate orders stack.
                    if (k.person == ruler.index)
                    {
                        added = -300;
                        utility += added;
                        if (reasons != null)
                        {
                            reasons.Add(new ReasonMsg("Execution order against me", added));
                        }
                    }
                }
            }

            double total = 0;
            double totalShadow = 0;
            // The share counts only cities still owned by this society at scoring time. Example: 4
            // cities, 1 with a ruler over 0.5 shadow, gives 0.25 times the civil-war penalty.
            // total is never zero when totalShadow is positive, so the division is safe from a
            // zero divisor.
            foreach (Location loc in soc.lastTurnLocs)
            {
                if (loc.settlement is Set_City && loc.soc == soc)
                {
                    total++;
                    Set_City city = (Set_City)loc.settlement;
                    if (city.ruler != null && city.ruler.shadow > 0.5)
                    {
                        totalShadow++;
                    }
                }
            }
            if (totalShadow > 0)
            {
                added = totalShadow / total;
                added *= -map.param.utility_soc_avoidAllianceCivilWar;
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Risk of Civil War", added));
                }
            }

            return utility;
        }

        public override bool valid(Society soc, Person ruler)
        {
            return !soc.isAlliance && !soc.isDarkEmpire && !soc.isOphanimControlled;
        }

        public override int[] getTagsPositive()
        {
            // When a chosen one exists, their personality tags count as positive, so rulers who
            // share those traits favour the alliance.
            return (map.awarenessManager.getChosenOne() != null)
                ? Eleven.splice(map.awarenessManager.getChosenOne().person.getTags(), new int[] { Tags.COOPERATION })
                : new int[] { Tags.COOPERATION };
        }

        public override int[] getTagsNegative()
        {
            return new int[] { Tags.SHADOW };
        }

        public override void complete()
        {
            // Each early return leaves the world unchanged: no society, Ophanim control, dark
            // empire, no sovereign, or a sovereign over 0.5 shadow all cancel the action when it
            // completes, even though it passed valid() when chosen.
            if (society == null)
            {
                return;
            }
            else
            {
                if (society.isOphanimControlled)
                {
                    return;
                }
                else
                {
                    if (society.isDarkEmpire)
                    {
                        return;
                    }
                    else
                    {
                        if (society.getSovreign() == null)
                        {
                            return;
                        }
                        else
                        {
                            if (society.getSovreign().shadow > 0.5)
                            {
                                return;
                            }
                            else
                            {
                                // Shadowed rulers outside the capital break away in civil war
                                List <Location> nearbyShadowLocs = new List<Location>();
                                // Shadowed city rulers outside the capital are collected before
                                // the society changes hands, so the civil war splits them off
                                // first and they are not carried into the alliance by the
                                // reassignment loops below.
                                foreach (Location n in map.locations)
                                {
                                    // The capital is skipped because its ruler is the sovereign,
                                    // whose shadow was already checked above; a shadowed sovereign
                                    // returns before this point.
                                    if (n.index == society.capital) continue;
                                    if (n.soc == society)
                                    {
                                        if (n.settlement is Set_City)
                                        {
                                            Set_City city = (Set_City)n.settlement;
                                            if (city.ruler != null)
                                            {
                                                if (city.ruler.shadow > 0.5)
                                                {
                                                    nearbyShadowLocs.Add(n);
                                                }
                                            }
                                        }
                                    }
                                }
                                if (nearbyShadowLocs.Count > 0)
                                {
                                    society.triggerCivilWar(nearbyShadowLocs);
                                }

                                // Actually move over, unless a union already exists, in which case merge
                                foreach (SocialGroup sg in map.socialGroups)
                                {
                                    if (sg is Society s)
                                    {
                                        if (s.isAlliance && !s.checkIsGone() && !s.isDarkEmpire && !s.isOphanimControlled)
                                        {
                                            // Locations, persons and units are each reassigned by
                                            // scanning the whole map, so anything still pointing
                                            // at this society afterwards was not held in these
                                            // three lists.
                                            foreach (Location l in map.locations)
                                            {
                                                if (l.soc == society)
                                                {
                                                    l.soc = s;
                                                }
                                            }
                                            foreach (Person p in map.persons)
                                            {
                                                if (p.society == society)
                                                {
                                                    p.society = s;
                                                }
                                            }
                                            foreach (Unit u in map.units)
                                            {
                                                if (u.society == society)
                                                {
                                                    u.society = s;
                                                }
                                            }
                                            map.addUnifiedMessage(society, s, "Alliance Formation", society.getName() + " joins The Alliance, merging their forces into " + s.getName(), UnifiedMessage.messageType.ALLIANCE_EXPANDS, false);
                                            // The society is marked as alliance and as gone, so
                                            // valid() rejects it from now on and the emptied shell
                                            // is treated as removed.
                                            society.isAlliance = true;
                                            society.cachedGone = true;
                                            return;
                                        }
                                    }
                                }

                                // This is reached only when no live alliance exists, so this
                                // society itself becomes The Alliance.
                                map.world.prefabStore.popAlliance(true);

                                // getCapital() is used here without a null check; the sovereign
                                // check above is the only guard on the capital.
                                society.name = "Alliance of " + society.getCapital().shortName;
                                society.isAlliance = true;
                                // Pan so we know where it's been formed
                                GraphicalMap.panTo(society.getCapitalHex());
                                // Zero selects the weak-alliance hint; every other value of the
                                // option selects the strong one.
                                if (map.opt_allianceState == 0)
                                {
                                    map.hintSystem.popHint(HintSystem.hintType.ALLIANCE_WEAK);
                                }
                                else
                                {
                                    map.hintSystem.popHint(HintSystem.hintType.ALLIANCE_STRONG);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public class AN_Gridlock : AN
    {
        /// <summary>
        /// The base constructor already stores map; the repeat assignment changes nothing.
        /// </summary>
        public AN_Gridlock(Map map) : base(map)
        {
            this.map = map;
        }

        public override string getName()
        {
            return "Political Gridlock";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.gridlock;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override int getTurnsRequired()
        {
            return 10;
        }

        public override string getShortDesc()
        {
            return "Does nothing of consequence";
        }

        public override void complete()
        {
            // Do nothing.
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons)
        {
            return 0;
        }

    }
}
