/*
 * Defines a Lore challenge at a Deep One sanctum that draws population out of neighbouring human
 * settlements. On completion it adds 10 menace to the sanctum subsettlement and takes a share of
 * each neighbour's population, scaled by that neighbour's infiltration. It then passes the total
 * taken to Set_DeepOneSanctum.throughputPopulation. Nothing happens if the sanctum's settlement is
 * not a Set_DeepOneSanctum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_DeepOnesPropagation : Challenge {
        /// <summary>
        /// Sanctum subsettlement that receives the added menace and whose settlement must be a
        /// Set_DeepOneSanctum for completion to take effect.
        /// </summary>
        public Sub_Deep_Sanctum deepOnes;
        public double populationStolen;
        public Ch_DeepOnesPropagation (Location loc, Sub_Deep_Sanctum cult) : base(loc) {
            deepOnes = cult;
        }

        public override double getMenace () {
            return 100;
        }

        public override string getName () {
            return "Propagation";
        }

        public override string getDesc () {
            return "Attracts 20% of the population of all neighbouring infiltrated human settlements, calling them to join the abyssal cities in the deep. Adds 10 <b>menace</b> to the Sanctum's temple, risking its destruction by human armies.";
        }

        public override string getCastFlavour () {
            return "The blasphemous structure the Deep Ones have erected in the fallen town square centres around a giant obsidian obelisk, dragged from the deep and carved with ghastly, alien runes and pictograms, and imbued with the powers of the fallen settlement to call the as-of-yet unchanged humans to join their changed countrymen.";
        }
        public override challengeStat getChallengeType () {
            return challengeStat.LORE;
        }
        public override double getProfile () {
            return 50;
        }
        public override int getCompletionProfile () {
            return 5;
        }
        public override double getProgressPerTurnInner (UA unit, List<ReasonMsg> msgs) {
            msgs?.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return Math.Max(1, unit.getStatLore());
        }
        public override double getComplexity () {
            return 35;
        }

        public override Sprite getSprite () {
            return map.world.iconStore.deepOnes;
        }

        public override int isGoodTernary () {
            return -1;
        }

        public override bool validFor (UA ua) {
            return true;
        }

        public override int getCompletionMenace () {
            return 10;
            
        }
        public override int getSimplificationLevel () {
            return 0;
        }
        public override void complete(UA u) {
            // The challenge has no effect when the settlement is not a sanctum: no menace is added
            // and no message is set.
            Set_DeepOneSanctum sanc = deepOnes.settlement as Set_DeepOneSanctum;
            if (sanc != null) {
                deepOnes.menace += 10;
                int popTaken = 0;
                // Neighbours are taken from the acting unit's location, not from this challenge's
                // location.
                foreach (Location l in u.location.getNeighbours()) {
                    SettlementHuman sub = l.settlement as SettlementHuman;
                    if (sub != null) {
                        // Settlements with a population of 1 or less are skipped entirely.
                        if (sub.population > 1) {
                            // The share is 20% scaled by infiltration and truncated. Population 20
                            // at infiltration 1 gives 4; population 10 at infiltration 0.5 gives
                            // 1.
                            int pop = (int)(sub.population * 0.2 * sub.infiltration);
                            // At least 1 is taken from any settlement that passed the check above,
                            // even at zero infiltration.
                            if (pop < 1) pop = 1;
                            sub.population -= pop;
                            popTaken += pop;
                        }
                    }
                }
                msgString = popTaken.ToString() + " thousand humans were drawn by the siren's call, to join the dwellers beneath the waves.";
                // The summed population is passed to the sanctum once, after every neighbour has
                // been drained.
                Set_DeepOneSanctum.throughputPopulation(popTaken, sanc);


            }
        }

        public override bool valid () {
            return true;
        }

        public override int[] buildPositiveTags () {
            return new int[] { Tags.DEEPONES };
        }

        public override int[] buildNegativeTags () {
            return new int[] { };
        }
    }
}
