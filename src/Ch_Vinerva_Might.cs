/*
 * Lets a hero eat from the Dragonflower for a combat buff tracked by a T_VinervaMight trait.
 * complete either creates that trait at level 1 or refreshes it and raises it by one level.
 * getUtility reads the same trait back: remaining buff turns push against eating again, and the
 * trait's level feeds an addiction term. Only when no buff is active does getUtility scan every
 * unit for a beatable foe to add motivation. Awareness and any pheromone properties at the
 * location add further utility. Several agents may use it at once, it is always valid, and the
 * chosen one is never eligible.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Vinerva_Might : Challenge
    {
        public Ch_Vinerva_Might(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Gift of Might";
        }

        public override string getDesc()
        {
            return "The Dragonflower grants <b>might</b> to any hero who consumes it, but causes them to begin to grow dependent on further doses, as they require a constant supply to maintain their strength once they have accepted this gift";
        }

        public override double getProfile()
        {
            return 40;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.vinervaSalvation;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            if (ua == map.awarenessManager.getChosenOne()) // Far too dangerous for chosen one
            {
                return false;
            }

            // complete reads u.person.traits, so agents without a person are excluded here.
            return ua.person != null;
        }

        public override bool valid()
        {
            return true;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }

            // Progress is a flat 1 per turn regardless of stats.
            return 1;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ret = base.getUtility(ua, msgs);

            if (ua.person == null)
            {
                return ret;
            }

            // Starts from a baseline opposition parameter, applied to every agent that has a
            // person.
            double mod = map.param.power_vinveraMightBaselineOpposition;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Dangerous Substance", mod));
            }
            ret += mod;

            bool anyBuffActive = false;
            foreach (Trait t in ua.person.traits)
            {
                T_VinervaMight vm = t as T_VinervaMight;
                if (vm != null) // So they won't eat again
                {
                    // Each remaining buff turn costs 7, so 3 turns left gives -21. At 0 turns
                    // nothing is added and nothing is reported.
                    mod = vm.buffTurns * -7; // They don't need to eat it again
                    if (mod != 0 && msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Already under influence", mod));
                    }
                    ret += mod;

                    // Addiction grows by 5 per level on top of a base addition, then is capped.
                    // With level 4, a base of 10 and a cap of 40 it is min(40, 30) = 30.
                    mod = vm.level * 5; // They owe it to their growing addiction
                    mod += map.param.power_vinervaGiftMightBaseAddition; // The want of more of the Flowers
                    mod = System.Math.Min(map.param.power_vinervaGiftMightMaxMotivation, mod);
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Addiction", mod));
                    }
                    ret += mod;

                    if (vm.buffTurns > 0)
                    {
                        anyBuffActive = true;
                    }
                }
            }

            // Reached both when the agent has no trait at all and when every trait's buff has run
            // out.
            if (!anyBuffActive)
            {
                // They owe it to being close to epic foes
                double hugeBuffFromEpicFoes = 0;
                // Dangerous units
                UA worstFoe = null; // And sufficient proximity to them

                foreach (Unit u in map.units)
                {
                    UA ourFoe = u as UA;
                    if (ourFoe != null)
                    {
                        {
                            double foeAttackThem = ua.getAttackUility(ourFoe, null, true);
                            double weAttackfoe = ua.getAttackUility(ourFoe, null, false);

                            // The motive is the gap between the two attack utilities, capped by a
                            // combat parameter. The best-so-far starts at 0, so only a positive
                            // gap can be chosen.
                            double thisMod = weAttackfoe - foeAttackThem;
                            thisMod = System.Math.Min(thisMod, map.param.power_vinervaGiftMightMaxMotivationCombat); // Cap this


                            // A candidate needs a positive weAttackfoe and must beat the best so
                            // far. It is then kept only if its danger estimate exceeds the agent's
                            // by no more than the allowed delta.
                            if (weAttackfoe > 0 && thisMod > hugeBuffFromEpicFoes)
                            {
                                if (!((ourFoe.getDangerEstimate() - ua.getDangerEstimate()) > (map.param.power_vinervaGiftMightMaxDangerDelta))) // Not TOO dangerous
                                {
                                    hugeBuffFromEpicFoes = thisMod;
                                    worstFoe = ourFoe;
                                }
                            }
                        }
                    }
                }

                // Only the single largest qualifying gap is added, not a sum over foes.
                if (worstFoe != null)
                {
                    mod = hugeBuffFromEpicFoes;
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Dangerous foes to defeat", mod));
                    }
                    ret += mod;
                }
            }

            mod = ua.person.awareness * map.param.ch_vinervaCleanseOwnSoulUtilityAwareness;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Awareness", mod));
            }
            ret += mod;


            double pheromones = 0;
            foreach (Property p in location.properties)
            {
                if (p is Pr_Vinerva_Pheromones)
                {
                    // Each pheromone property adds its charge as a percentage of the strength
                    // parameter: charge 50 with strength 20 gives 10.
                    pheromones += p.charge * 0.01 * map.param.power_vinervaPheromonesStrength;
                }
            }

            ret += pheromones;
            if (msgs != null && pheromones > 0)
            {
                msgs.Add(new ReasonMsg("Pheromones", pheromones));
            }

            return ret;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override bool allowMultipleUsers()
        {
            return true;
        }

        public override void complete(UA u)
        {
            bool foundBuff = false;
            foreach (Trait t in u.person.traits)
            {
                T_VinervaMight vm = t as T_VinervaMight;
                if (vm != null) // We already have this trait
                {
                    // A repeat dose resets the buff to the full duration rather than adding to
                    // what remains, and raises the level by one. The break stops at the first
                    // matching trait.
                    vm.buffTurns = map.param.power_vinervaGiftMightBuffDur;
                    t.level++;
                    foundBuff = true;
                    break;
                }
            }

            // The unified message is posted only on the first dose.
            if (!foundBuff) // First dose, grant the trait
            {
                T_VinervaMight vm = new T_VinervaMight();
                vm.buffTurns = map.param.power_vinervaGiftMightBuffDur;
                vm.level = 1;
                u.person.receiveTrait(vm);


                map.addUnifiedMessage(u, null, "Dragonfruit Eaten", u.getName() + " has eaten from Vinerva's Groven of Dragonflowers at " + u.location.getName(true) +
                    ", and has gained formidable combat prowess, but also begun their downward spiral, as they become obsessed with consuming more of the flowers. Each time they revisit the location their addiction will grow, until it consumes their every thought, and they seek it out obsessively, neglecting their other tasks."
                    , UnifiedMessage.messageType.DRAGONFRUIT_EATEN, false);
            }

        }

        public override int[] buildPositiveTags()
        {
            return new int[] { (Tags.COMBAT), (Tags.AMBITION) };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
