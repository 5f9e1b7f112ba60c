/*
 * Defines Vinerva, a god unlocked only outside the demo after a She Who Will Feast victory. Setup
 * registers fourteen powers, each paired with a seals-broken requirement read from map.param,
 * except the first, which needs 0. Each turn, hearts is rebuilt with the index of every location
 * holding a Sub_Vinerva_HeartOfForest. The static addMenaceToNearestTree puts menace on the heart
 * closest by step distance to a given location. At the start the player gets three enthrallments,
 * and the total maxHp of human armies is recorded.
 */
using Assets.Code;
using UnityEngine;
namespace Assets.Code
{
    public class God_Vinerva : God
    {
        /// <summary>
        /// Location indices of hearts, rebuilt each turnTick; it starts empty, and a location with
        /// two heart subsettlements is listed twice.
        /// </summary>
        public System.Collections.Generic.List<int> hearts = new System.Collections.Generic.List<int>();
        /// <summary>
        /// Sum of maxHp over UM_HumanArmy units, filled in onStart by adding to this field rather
        /// than resetting it.
        /// </summary>
        public double humanMilitaryAtGameStart = 0;
        public God_Vinerva() : base() { }
        public override void setup(Map map)
        {
            base.setup(map);
            // Heart of the Forest needs 0 seals, so it is offered from the start; the paired Adds
            // keep powers and powerLevelReqs aligned by index.
            powers.Add((Power)new P_Vinerva_HeartOfForest(map)); powerLevelReqs.Add(0);
            // Each later power takes its unlock count from map.param, so changing when a power
            // becomes available is done there, not here.
            powers.Add((Power)new P_Vinerva_Tempt_Gold(map)); powerLevelReqs.Add(map.param.power_vinvervaGoldReq);
            powers.Add((Power)new P_Vinerva_Tempt_Salvation(map)); powerLevelReqs.Add(map.param.power_vinvervaSalvationReq);
            powers.Add((Power)new P_Vinerva_BlackForest(map)); powerLevelReqs.Add(map.param.power_vinvervaBlackForestReq);
            powers.Add((Power)new P_Vinerva_Tempt_Nectar(map)); powerLevelReqs.Add(map.param.power_vinvervaNectarReq);
            powers.Add((Power)new P_Vinerva_Tempt_PeaceLily(map)); powerLevelReqs.Add(map.param.power_vinvervaPeaceReq);
            powers.Add((Power)new P_Vinerva_ChokingSpores(map)); powerLevelReqs.Add(map.param.power_vinvervaChokingSporesReq);
            powers.Add((Power)new P_Vinerva_Tempt_Health(map)); powerLevelReqs.Add(map.param.power_vinvervaHealthReq);
            powers.Add((Power)new P_Vinerva_Tempt_Might(map)); powerLevelReqs.Add(map.param.power_vinvervaMightReq);
            powers.Add((Power)new P_Vinerva_Neurotoxins(map)); powerLevelReqs.Add(map.param.power_vinvervaNeurotoxinsReq);
            powers.Add((Power)new P_Vinerva_SerpentineVines(map)); powerLevelReqs.Add(map.param.power_vinervaSerpentineVinesReq);
            powers.Add((Power)new P_Vinerva_Pheromones(map)); powerLevelReqs.Add(map.param.power_vinvervaPheromonesReq);
            powers.Add((Power)new P_Vinerva_Manifestation(map)); powerLevelReqs.Add(map.param.power_vinvervaManifestationReq);
            powers.Add((Power)new P_Vinerva_WildernessSpirits(map)); powerLevelReqs.Add(map.param.power_vinervaSpiritOfTheWildernessReq);
        }
        public override string getDescFlavour()
        {
            return "Behold her bloom!\nRecall her name!\nThe fruit you eat\nEats you the same.\nThough the branch holds you, \nyou hang!";
        }
        public override string getDescMechanics() { return "Vinerva's strategy revolves around humanity welcoming her in, for the fruits and boons she grants, then betraying them. Caution must be used to avoid making humanity too powerful and prosperous for you to defeat, or being too visible and obvious for them to trust your poisoned fruits."; }
        public override string getName() { return "Vinerva"; }
        public override string getDetailedMechanics() {
            string s = "<b>Hearts of the Forest</b>";
            s += "\nVinerva's powers only act within range of Hearts of the Forest, points of interest you can generate using the appropriate power. They can exist in isolation, or grow around existing settlements as points of interest. Once the first is planted, new ones must be grown within range of each other, or by having an agent take a seed from an existing Heart, and move it to a new location and the power used upon them.";
            s += "\n\n<b>Temptation and Ruination</b>";
            s += "\nVinerva operates by providing gifts to humanity. These are solutions to problems they may have, such as famine or unrest (although you yourself may well be the cause of these issues). Once a ruler accepts the gift, these create Vinerva's Gift, a modifier on a location which can be transformed into deadly effects. Heroes suffer effects immediately, losing their sanity as they accept your gifts.";
            s += "\n\n<b>Menace</b>";
            s += "\nAs you use your harmful powers, your Hearts of the Forest will gain menace, which can lead to human nations sending their armies to destroy your Hearts. Some losses are to be expected, but you must be prepared to replant losses if you wish to continue your work in that region.";
            s += "\n\n<b>End Game</b>";
            s += "\nAs she approaches her last seal she can convert human settlements into Manifestations which add to your victory score considerably. When her last seal breaks, Vinerva can call upon the spirits of the Wilderness, who despise human encroachment upon the world. These swarming armies can overrun lesser nations, and remove the last pockets of humanity's resistance.";
            return s;
        }
        public override Sprite getSupplicant()
        {
            return map.world.textureStore.agent_supplicantVinerva;
        }
        /// <summary>
        /// Returns false in the demo whatever World.victory_snake holds; otherwise it returns that
        /// flag.
        /// </summary>
        public override bool selectable()
        {
            if (World.demo) return false;
            else return World.victory_snake;
        }
        /// <summary>
        /// Checks the same two conditions in the same order as selectable, so the message matches
        /// the reason the god is locked.
        /// </summary>
        public override string lockMessage()
        {
            if (World.demo) return "Unavailable in demo";
            else return "Win a victory with She Who Will Feast to unlock";
        }
        public override string getCredits()
        {
            return "Contributing Designer: Morgan Hale";
        }
        /// <summary>
        /// Nine seal thresholds, ending at 420.
        /// </summary>
        public override int[] getSealLevels() { return new int[] { 12, 24, 44, 72, 110, 150, 200, 300, 420 }; }
        /// <summary>
        /// Ten agent caps, one more than the seal thresholds, ending at 5.
        /// </summary>
        public override int[] getAgentCaps() { return new int[] { 2, 2, 3, 3, 4, 4, 4, 5, 5, 5 }; }
        public override int getMaxTurns() { return 500; }

        /// <summary>
        /// Runs the base tick first, then rebuilds hearts from scratch by scanning every
        /// settlement's subsettlements.
        /// </summary>
        public override void turnTick()
        {
            base.turnTick();
            // Cleared before the rescan, so a heart destroyed since the last turn drops out of the
            // list.
            hearts.Clear();
            foreach (Location l in map.locations)
            {
                if (l.settlement != null)
                {
                    foreach (Subsettlement sub in l.settlement.subs)
                    {
                        if (sub is Sub_Vinerva_HeartOfForest)
                        {
                            hearts.Add(l.index);
                        }
                    }
                }
            }
        }
        public override Sprite getGodBackground(World world) { return world.textureStore.god_vinerva; }
        public override Sprite getGodPortrait(World world) { return world.textureStore.god_vinerva_portrait; }

        /// <summary>
        /// Finds the heart nearest to centre by step distance and adds amount to its menace.
        /// Returns without effect when the current god is not God_Vinerva. When no heart exists, no
        /// menace is added, but the hint is still raised.
        /// </summary>
        public static void addMenaceToNearestTree(Location centre, int amount)
        {
            // The as cast yields null for any other god, which the following check uses to skip
            // all work.
            God_Vinerva vinerva = centre.map.overmind.god as God_Vinerva;
            if (vinerva != null)
            {
                Sub_Vinerva_HeartOfForest nearest = null;
                // -1 marks that no heart has been seen yet, so the first heart found is always
                // taken.
                int nearestDist = -1;
                foreach (Location l in centre.map.locations)
                {
                    if (l.settlement != null)
                    {

                        foreach (Subsettlement sub in l.settlement.subs)
                        {

                            if (sub is Sub_Vinerva_HeartOfForest)
                            {
                                // Only a strictly smaller distance replaces the current pick, so
                                // on ties the heart found first in map.locations order wins;
                                // hearts at steps 3 then 2 end with the one at 2.
                                if (nearestDist == -1 || l.map.getStepDist(l, centre) < nearestDist)
                                {
                                    nearestDist = l.map.getStepDist(l, centre);
                                    nearest = sub as Sub_Vinerva_HeartOfForest;
                                }
                            }
                        }
                    }
                }
                if (nearest != null)
                    nearest.menace += amount;
                centre.map.hintSystem.popHint(HintSystem.hintType.VINERVA_MENACE);
            }
        }
        public override void onStart(Map map)
        {
            // Sets the player's enthrallments to 3 rather than adding to any earlier value.
            map.overmind.availableEnthrallments = 3;
            foreach (Unit u in map.units)
            {
                // Only UM_HumanArmy units are counted, each by maxHp rather than current hp.
                if (u is UM_HumanArmy)
                    humanMilitaryAtGameStart += u.maxHp;
            }
            World.log("Human army strength on start " + humanMilitaryAtGameStart.ToString());
        }
        public override System.Collections.Generic.List<Power> getPowers()
        {
            System.Collections.Generic.List<Power> enabledPowers = new System.Collections.Generic.List<Power>();
            for (int c = 0; c < powers.Count; c++)
                if (!(powerLevelReqs[c] > map.overmind.sealsBroken))
                    enabledPowers.Add(powers[c]);
            return enabledPowers;
        }
        public override double getWorldPanicOnAwake() { return 0.5; }
        /// <summary>
        /// Awakening only runs the base behaviour; no unit is spawned and no terrain is changed
        /// here.
        /// </summary>
        public override void awaken()
        {
            base.awaken();
        }
        public override string getAwakenMessage() { return "Every few million years, the world shifts profoundly, and the ecosphere is changed forever. Mass extinctions, and the rise of new dominant species sweep away the old to replace it with the new. Vinerva's awakening may now trigger such an event, as she grows powerful enough to direct the entire natural world to her inhuman will. The spirits of nature, for millenia driven back by humanity's slow replacement of nature by the articial, rally to her floral banner. Together they will build a new ecosystem, one with no place for humanity."; }
    }
}
