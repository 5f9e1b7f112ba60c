/*
 * Holds a large set of tuning values as public int and double fields, each with a default
 * initializer, and can write them to a plain text file and read them back by reflection.
 * saveToFile lists the public fields of the runtime type and writes one "name: value" line per
 * field to params.txt in the working directory. loadFromFile reads that file, splits each line at
 * the colon, finds the field by its exact name and parses the text according to the field's type.
 * A file written by saveToFile can therefore be read by loadFromFile. Malformed lines, unknown
 * names and unparsable values are skipped, and the affected fields keep their current values.
 */
using System.IO;
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Every tuning value is a public, non-static, mutable field with an initializer, so a new
    /// instance starts with these defaults and both file methods can reach each field through
    /// reflection. A value kept in a property or in a non-public field would be neither written nor
    /// read.
    /// </summary>
    public class Params
    {
        /// <summary>
        /// Writes every public field of the runtime type, not only those a previous load changed,
        /// so calling it after loadFromFile gives a complete file. It has no try block, so an
        /// exception from opening or writing the file reaches the caller. Because it uses
        /// this.GetType(), an instance of a derived class would also write that class's public
        /// fields.
        /// </summary>
        public void saveToFile()
        {

            // The relative name resolves against the process's current working directory.
            // loadFromFile opens the same name, so the two methods see the same file only when
            // that directory is the same.
            StreamWriter sw = new StreamWriter("params.txt");// append to false
            // GetFields() without binding flags returns public fields only, static and instance
            // alike. All fields declared in this class are public instance fields, so each of them
            // is written.
            FieldInfo[] fields = this.GetType().GetFields();

            for (int i=0; i<fields.Length; i++)
            {
                // The name is written exactly as declared, which is what GetField needs when
                // loadFromFile looks it up again. The colon and space after it become the split
                // point and the trimmed padding on the way back.
                sw.Write(fields[i].Name);
                sw.Write(": ");
                // WriteLine(object) formats the boxed value with its ToString under the current
                // culture, the same culture that int.Parse and double.Parse use when reading. For
                // example, mapGen_sizeX holding 42 becomes the line "mapGen_sizeX: 42".
                sw.WriteLine(fields[i].GetValue(this));
            
            }
            // Close flushes the writer's buffer and releases the file; without it the text could
            // stay in memory and the file could be left empty or cut short.
            sw.Close();
        }

        /// <summary>
        /// Sets only the fields named in params.txt; every other field keeps the value it had
        /// before the call. It reports nothing for a missing file or a bad line, so a caller can't
        /// tell from the call how many fields changed. Each line sets an absolute value, so loading
        /// the same file twice gives the same result as loading it once.
        /// </summary>
        public void loadFromFile()
        {
            string[] lines;
            try
            {
                // ReadAllLines reads the whole file before any field is touched, so a missing,
                // locked or unreadable file leaves every field as it was. Only the exception's
                // type, not its message, is passed to World.log.
                lines = File.ReadAllLines("params.txt");
            }
            catch (Exception e)
            {
                World.log("Exception thrown in params loading. Type: " + e.GetType());
                return;
            }


            // Each line runs in its own try block, so one bad line can't stop later lines from
            // being applied. Lines are applied top to bottom, so if a name appears twice, the
            // later value wins.
            for (int i = 0; i < lines.Length; i++)
            {
                try
                {
                    // With StringSplitOptions.None, empty parts are kept. So "mapGen_nWitches:"
                    // gives two parts, a name and an empty value, and the empty value then fails
                    // to parse and is dropped by the catch.
                    string [] p = lines[i].Split(':', StringSplitOptions.None);
                    // Exactly two parts are required. A blank line or a line without a colon gives
                    // one part, and "mapGen_sizeX: 4:2" gives three, so all of these are skipped
                    // and a value can never contain a colon.
                    if (p.Length != 2) continue;
                    // GetField matches a public field by exact, case-sensitive name after the
                    // surrounding spaces are trimmed, so "MapGen_sizeX" finds nothing.
                    FieldInfo fieldInfo = this.GetType().GetField(p[0].Trim());
                    // Unknown names are dropped silently, so the file may carry lines that match
                    // no field without causing an error.
                    if (fieldInfo == null) continue;
                    // The type test is exact equality, so only int, bool and double fields can be
                    // set; a field of any other type falls through all three branches and is left
                    // alone. None of the fields declared in this class is bool.
                    if (fieldInfo.FieldType == typeof(int))
                    {
                        // int.Parse rejects fractions and values outside the int range, so "12.5"
                        // or "3000000000" throws, the empty catch swallows it, and the field keeps
                        // its old value. A leading minus is accepted, so "-5" loads as -5, but "-
                        // 5", with a space after the sign, fails and is skipped.
                        int v = int.Parse(p[1].Trim());
                        fieldInfo.SetValue(this, v);
                    }
                    else if (fieldInfo.FieldType == typeof(bool))
                    {
                        // bool.Parse accepts "True" or "False" in any letter case, which covers
                        // the text ToString writes for a bool.
                        bool v = bool.Parse(p[1].Trim());
                        fieldInfo.SetValue(this, v);
                    }
                    else if (fieldInfo.FieldType == typeof(double))
                    {
                        // double.Parse accepts whole numbers and exponent notation as well as
                        // decimals, so "2", "0.35" and "1E-05" all load into a double field. The
                        // decimal separator it expects is the current culture's, as in saveToFile.
                        double v = double.Parse(p[1].Trim());
                        fieldInfo.SetValue(this, v);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Declared apart from the other prop_ fields near the end, but reflection ignores where a
        /// field is declared, so it is saved and loaded like them. Its default 0 is written as "0"
        /// and reads back as 0.0.
        /// </summary>
        public double prop_sanityLossFromMadnessPerDeepOneChargeAbove100 = 0;

        // Map generation stuff
        //map Params
        public int mapGen_sizeX = 42;
        /// <summary>
        /// The X and Y sizes are separate fields, so a file can change one without the other. With
        /// the defaults the grid is 42 by 42, 1764 cells, and the simple grid 32 by 32, 1024 cells.
        /// </summary>
        public int mapGen_sizeY = 42;
        public int mapGen_simpleSizeX = 32;
        public int mapGen_simpleSizeY = 32;

        /// <summary>
        /// Double fields such as these two may be given in the file as decimals, for example "0.6".
        /// The int fields around them may not, since int.Parse fails on a decimal point.
        /// </summary>
        public double mapGen_proportionOfMapForHumans = 0.6;
        public double mapGen_minHabitabilityForHumans = 0.15;


        public int mapGen_stepsPerIsland = 12;
        public int mapGen_maxBrushSize = 5;
        /// <summary>
        /// mapGen_burnInSteps is an int, so its file value must be a whole number; a line giving
        /// "150.0" would be skipped and the current value kept.
        /// </summary>
        public int mapGen_burnInSteps = 150;
        /// <summary>
        /// 0.001f is a float literal widened to double, so the stored value is the float nearest to
        /// 0.001, about 0.0010000000475, not the double 0.001. That widened value is what
        /// saveToFile writes. Of the f-suffixed literals in this class, this is the only one whose
        /// float value differs from the decimal written.
        /// </summary>
        public double map_tempTemperatureReversion = 0.001f;
        public double map_coastalHabBonus = 0.1;
        public double mapGen_societyMergeProportion = 0.6; // what composition of a nation must be from another for merger

        public int mapGen_nWitches = 3;
        public double map_heroesPerMajorLoc = 0.35;
        public double map_magesPerMajorLoc = 0.07;

        // Awareness
        public double awareness_targetMaxAwareness = 0.75;
        /// <summary>
        /// Holds the whole number 2 in a double. saveToFile writes it as "2", and double.Parse
        /// reads that back as 2.0, so no decimal point is needed in the file.
        /// </summary>
        public double awareness_exponent = 2;

        /// <summary>
        /// Every act_ field is an int except act_fundHeroPercentage, act_fundChosenOnePercentage
        /// and act_outpostFundPercentage, which are doubles. The declared type decides which parser
        /// loadFromFile uses for each line.
        /// </summary>
        public int act_musterAmount = 25;
        public int act_musterGoldCost = 10;
        public int act_reduceUnrestAmount = 25;
        public int act_reduceUnrestCost = 10;
        public int act_brutalCrackdownAmount = 40;
        public int act_brutalCrackdownResentmentAmount = 30;
        public int act_brutalCrackdownDeath = 5;
        public int act_innoculateEffect = 15;
        public int act_agitate_disagreementWeight = 15;
        public int act_agitate_awareVsShadow = 150;
        public int act_tax_citizens_resentment = 20;
        public int act_tax_citizens_goldPerProsperity = 45;
        public int act_quarantineGoldCost = 25;
        public double act_fundHeroPercentage = 0.25;
        public double act_fundChosenOnePercentage = 1.0f;
        public int act_appeaseNoblesAmount = 20;
        public int act_appeaseNoblesCost = 45;
        public int act_abdicateReduction = 150;
        public int act_fundArmyGold = 25;
        public double act_outpostFundPercentage = 0.5;
        public int act_supportConclaveGain = 25;
        /// <summary>
        /// The prefix here has an upper-case U, and GetField is case-sensitive, so a file line must
        /// spell it the same way to reach this field. 100.0f widens to exactly 100.0.
        /// </summary>
        public double actU_musterDefences = 100.0f;
        public double city_foodPerHabilitability = 75.0f;
        /// <summary>
        /// The two per-habilitability maxima are doubles, while city_popMaxMinor is an int, so
        /// fractional text works for the first two but not for the third.
        /// </summary>
        public double city_popMaxPerHabilitability = 200;
        public double city_popMaxPerHabilitabilityMinor = 100;
        public int city_popMaxMinor = 40;
        public double city_infraDmg = 5;
        /// <summary>
        /// With the defaults the four level thresholds descend from 45 to 18, and city_popMin below
        /// them is 12. Each is loaded on its own, and loadFromFile checks no relation between them.
        /// </summary>
        public int city_level_metropole = 45;
        public int city_level_city = 35;
        public int city_level_town = 25;
        public int city_level_village = 18;
        public int city_popMin = 12; // smallest that settlements can get



        // Char actions
        public int ch_chosenOneCooldown = 40;
        /// <summary>
        /// Two separate ints with defaults of 40 and 27; nothing in this class ties one to the
        /// other.
        /// </summary>
        public int ch_chosenOneAttemptCooldown = 27;

        public int ch_plagueIncreaseAmount = 40;
        public int ch_startPlagueCharge = 100;
        public int ch_darkWorshipMenaceGain = 20;
        /// <summary>
        /// 1.5f widens to exactly 1.5, because 1.5 is a binary fraction that a float holds exactly.
        /// </summary>
        public double ch_darkWorshipShadowAmount = 1.5f;
        public double ch_wellOfShadowGain = 0.015;
        public int ch_purgeFleetingServantProfile = 30;
        public int ch_purgeFleetingServantMenace = 50;
        public int ch_fuelFireGain = 10;
        public int ch_spreadPanic = 3; // wide spread of panic

        // for vision action
        public double ch_desecreateShadowReq = 0.66;
        /// <summary>
        /// Names are matched on their spelling as declared, including ch_desecreate here, so a
        /// params.txt line must use that same spelling to reach the field.
        /// </summary>
        public double ch_desecreateShadowGainPerTurn = 0.01;

        public double ch_releaseFromDeathMax = 50;
        public int ch_primalWatersDur = 40;
        public int ch_poisonHeroDisruptDur = 5;
        public int ch_poisonHeroPoisonDur = 25;
        public int ch_cleanseOwnSoul_Menace = 200;
        public int ch_exploreRuinsBaseMotivation = 30;

        // lay low
        public int ch_layLowProfileReduction = 15;
        public int ch_layLowMenaceReduction = 10;
        public double ch_layLowProfileReductionPerTurn = 1.0f;
        public double ch_layLowMenaceReductionPerTurn = 0.75;
        /// <summary>
        /// The initializer 2 * 1.0f is folded at compile time to 2.0 and stored as a plain number.
        /// It does not follow ch_layLowProfileReductionPerTurn, so loading a new value for that
        /// field leaves this one at 2 unless the file sets it too.
        /// </summary>
        public double ch_layLowProfileReductionPerTurnNonhuman = 2 * 1.0f;
        /// <summary>
        /// 2 * 0.75 likewise becomes the fixed value 1.5 at compile time and stays independent of
        /// ch_layLowMenaceReductionPerTurn after any load.
        /// </summary>
        public double ch_layLowMenaceReductionPerTurnNonhuman = 2 * 0.75;

        public int ch_bindIasturMenaceGain = 5;
        public int ch_bindIasturProfileGain = 5;

        public int ch_strengthenIasturDelta = 50;
        public int ch_strengthenIasturMenace = 40;
        public int ch_strengthenIasturProfile = 40;
        public int ch_strengthenIasturComplexity = 50;
        public int ch_bribeSecurityChange = 2;
        public int ch_bribeCost = 25;
        public int ch_bribeDuration = 25;

        public int ch_saveCrowdMenace = 50;
        public int ch_saveCrowdProfile = 60;
        public double ch_saveCrowdSuccessMultiplier = 2.0f;
        public int ch_driveWordOfMouth = 25;
        public int ch_forceRestockCost = 15;

        public int ch_exploreRuinsTime = 7;
        public int ch_weakenIasturComplexity = 5;
        public double ch_inflameTensionsAmount = 0.35;

        public int ch_mammon_raidMountainChargeLoss = 10;
        public int ch_mammon_raidMountainMenaceLoss = 10;
        public int ch_mammon_raidMountainGoldGained = 100;

        public int ch_spreadInfluenceGoldCost = 50;
        public int ch_wellOfShadowsMenaceGain = 10;
        public int ch_wellOfShadowsComplexity = 40;

        public int ch_exploreRuinsAIOutcomeDMG = 6;
        public int ch_exploreRuinsAIOutcomeGoldMax = 100;

        public int ch_vinervaCleanseOwnSoulUtility = 200;

        /// <summary>
        /// Negative defaults are written with a leading minus, such as "-100" and "-75", and
        /// int.Parse reads them back unchanged.
        /// </summary>
        public int ch_vinervaCleanseOwnSoulUtilityAwareness = -100;
        public int ch_vinervaCleanseOwnSoulUtilityWorldPanic = -75;

        public int ch_raidPeripheryMenaceGain = 25;
        public int ch_raidPeripheryProfileGain = 10;

        public int ch_accessVaultCooldown = 100;
        public int ch_ransackCooldown = 100;
        public int ch_rootOutDoubtersAmount = 60;
        public int ch_sectarianViolenceAmount = 40;

        public int ch_harvestHowlDur = 27;
        public int ch_blasphemousRitualsGain = 2;
        public int ch_blasphemousRitualsComplexity = 35;
        public int ch_blasphemousRitualsMenace = 3;
        public int ch_blasphemousRitualsProfile = 3;
        public int ch_blasphemousRitualsSubMenace = 15;
        public double ch_malignCatchShadow = 0.0015;
        public int ch_smirkmishResponseDamage = 10;

        public int ch_orcsRecruitRaidersIndustryToll = 25;
        public double ch_orcsRecruitRaidersConversion = 0.25f;

        public double ch_redeemSovereignBase = 40;
        public double ch_redeemSovereignUPerLoc = 8.0f;
        public double ch_redeemSovereignUPerLowShadowLoc = 15.0f;
        public int ch_darkCoronationCost = 200;
        

        public int ch_monkeyPickpocketAmount = 15;
        public int ch_monkeyPickpocketCooldown =10;
        public int ch_snakeOilGoldCost = 15;

        public int ch_redressCrimesReduction = 10;
        public int ch_redressCrimesGoldCost = 25;
        public int ch_redressCrimesMax = 20;

        public int ch_foreverDyingDeathCost = 50;

        public int ch_complexityPerSecurityPoint = 25;
        public int ch_infiltrateComplexityBase = 50;

        public int ch_researchCost = 120;
        public int ch_studyMagicAversion = -30;
        public int ch_studyMagicFromArmsRace = 80;

        public double ch_arcaneFotressUtility = 200;
        public int ch_reforgeTheSealsCooldown = 40;

        public double ch_deepOneAcceleratedMaturationGain = 3;
        /// <summary>
        /// Both turn counts are ints, unlike ch_deepOneAcceleratedMaturationGain just above, which
        /// is a double holding 3.
        /// </summary>
        public int ch_deepOneAcceleratedMaturationTurnsFromGold = 30;
        public int ch_deepOneAcceleratedMaturationCost = 100;
        public int ch_deepOneAcceleratedMaturationTurnsFromPower = 20;

        public int ch_orcishRaidingMenaceGain = 2;
        public double ch_orcRaidingGoldGain = 0.2;

        public int ch_orc_buildFortressCostPerNeighbour = 35;
        public int ch_devastateOrcIndustryDanger = 3;


        public double ch_ghastShadowPerTurnPerLore = 0.0025;
        public double ch_ghastMenacePerTurn = 1.25f;
        public double ch_ghastProfilePerTurn = 0.50f;

        public int ch_accessVaultMinorLimit = 35;

        public int ch_fundOutpostBaseMotivation = 35;

        public int ch_armBanditsDangerGain = 7;
        public int ch_armBanditsGoldCost = 20;
        public int ch_armBanditsProfile = 3;
        public int ch_armBanditsMenace = 10;
        public int ch_armBanditsComplexity = 8;

        public int ch_raidShippingCooldown = 32;
        /// <summary>
        /// A double holding the whole number 50, so the file may give it either as "50" or with a
        /// fraction.
        /// </summary>
        public double ch_raidShippingMult = 50;

        public int ch_raidOutpostDmg = 100;
        public int ch_raidOutposeProfile = 5;
        public int ch_raidOutposeMenace = 10;

        public int ch_summonFirstDaughter_HPPerDaughter = 60;

        public double ch_raidMountainAwarenessBonusMotivation = 30;

        public int ch_conclave_nOpportunities = 6;
        public int ch_conclave_damageFromUndermining = 5;
        public int ch_conclave_gainFromSupport = 2;
        public int ch_conclaveSupport_lowChargeUtility = 30;
        public int ch_conclave_damageFromDisruption = 25;
        public int ch_conclaveOfPeace_baseMotivation = 80;
        public int ch_conclaveOfRemedy_multAtFullPlague = 500;
        public double ch_conclaveGrandArmyUtilityMult = 300;

        public int ch_dangerousKnowledgeSanityDamage = 10;
        public int ch_dangerousKnowledgeProfileGain = 2;
        public int ch_dangerousKnowledgeMenaceGain = 8;
        public int ch_dangerousKnowledgeComplexity = 30;

        public int ch_fullfillProphecyMotivation = 400;

        public double ch_orcRazeGoldGain = 0.33;
        public double ch_orcRazeGoldGainArmy = 0.1;
        public double ch_stealOrcPlunderUtilityMult = 0.45;
        public int ch_stealOrcPlunderDanger = 4;

        public double god_mammonTurnsOfExpansionPerAmountEaten = 0.1;
        public double god_mammonMaxPowerPerProsperity = 0.125;
        public double god_mammonMaxHealPerEat = 0.333; // percentage
        public int god_mammonMenaceGainPerCrowd = 5;
        public double god_mammonMenaceGainPerCrowdPoint = 2f;
        public double god_mammonProfileGainPerCrowdPoint = 0.6;
        public int god_mammonProfilePerStep = 7;
        public int god_mammonProfileMenaceDecayPeriod = 7;

        // all is mine
        public double god_mammonPopEatDuringAllIsMine = 0.3;
        public double god_mammonMenaceGainDuringAllIsMine = 1;
        public double god_mammonProfileGainDuringAllIsMine = 1;
        public double god_mammonSealBreakagePerPopEatenDuringAllIsMine = 0.15;
        public double god_mammonWealthMenaceDecayMult = 0.03; // wealth reduces profile AND menace gain/decay by this mult of pop size
        public double god_mammonWealthProfileDecayMult = 0.03; // wealth reduces profile AND menace gain/decay by this mult of pop size

        public double god_snake_hpGrowth = 3f;

        public int item_laughingKingTomeMadnessToLocation = 3;
        public int item_laughingKingTomeMadnessToNeighbouring = 1;
        public int item_pool1GoldCost = 35;
        /// <summary>
        /// Both item defaults are -5 and survive a save and load, because the minus sign is written
        /// directly before the digits.
        /// </summary>
        public int item_forgettableRing = -5;
        public int item_unassumingHood = -5;
        public double item_exquisiteMaskProfile = 0.33;
        public double item_exquisiteMaskMenace = 1.25f;

        public int item_poisonedDaggerDur = 5;
        public int item_potionOfLesserHealingEffect = 3;
        public int item_ruinedPotionOfHealingEffect = 2;
        public int item_potionOfHealingEffect = 5;
        public double item_studentsManualGain = 0.2;
        public double item_ruinousBladeShadowPerTurn = 0.02;
        public int item_ruinousBladeCharges = 2;
        public int item_deathstone = 5;
        public int item_bootsOfXP = 3;

        public int item_outpostFlagCost = 300;

       public int mg_volcanoGeomancyReq = 2;
       public int mg_bountifulGeomancyReq = 2;
        public double mg_bountifulHarvestUtility = 200;
        public double mg_nurtureUtility = 300;
        public int mg_NurtureReq = 1;
        public int mg_deathOfTheSunyReq = 3;
        public int mg_bringTheSnowReq = 2;
        public int mg_arcaneFortressReq = 1;

        public double mg_deathOfTheSunIncrement = 0.18;
        public double mg_bringTheSnowIncrement = 0.2;
        public double mg_bringTheSnow_perTurnMenace = 0.75;
        public int mg_deathOfTheSunMenace = 35;
        /// <summary>
        /// With the defaults the three channelling danger levels rise from 50 to 120 to 160. They
        /// are independent doubles, so a file that changes one neither reorders nor checks the
        /// others.
        /// </summary>
        public double mg_channellingDanger_level1 = 50;
        public double mg_channellingDanger_level2 = 120;
        public double mg_channellingDanger_level3 = 160;
        public double mg_assaultChannellerDamageMult = 0.15;

        public int mg_tremorReq = 1;
        public double mg_tremorDefenceDMG = 50;
        public double mg_tremorDefenceDevasation = 50;
        public int mg_tremorLocusDrain = 4;
        public int mg_tremorRange = 4;

        public int mg_enslaveDeadReq = 2;
        public int mg_ravenousDeadReq = 3;
        public double mg_deathShadowMax = 100;
        public int mg_deathsShadowDeadReq = 1;
        public int mg_ravenousDeadHealPerTurn = 7;
        public double mg_ravenousDeadMax = 150;

        public int mg_skeletalServitorCost = 20;
        public int mg_skeletalServitorReq = 1;
        public int mg_facelessServitorCost = 30;
        public int mg_facelessServitorReq = 2;

        public int mg_wastingSoulXPDrain = 5;
        public int mg_wastingSoulMasteryReq = 2;

        public int mg_possessionDuration = 25;
        public int mg_possessionComplexity = 70;
        public int mg_possessionReq = 3;
        public int mg_possessionMenace = 20;
        public int mg_possessionProfile = 5;

        public int mg_purgeTauntingLureProfile = 30;
        public int mg_purgeTauntingLureMenace = 60;
        public int mg_purgeTauntingLureMenaceBonus = 15;
        public int mg_tauntingLureComplexity = 30;

        /// <summary>
        /// The Hunger settings mix types. The gain, resistance, shadow gains and menace are
        /// doubles; the complexity, requirement, caster menace, profile and unrest are ints. So
        /// mg_theHungerMenace accepts a fraction from the file, but mg_theHungerMenaceCaster does
        /// not.
        /// </summary>
        public double mg_theHungerGainPerTurn = 3;
        public double mg_theHungerNonShadowResistance = 50;
        public double mg_theHungerPersonalShadowGain = 0.25f;
        public double mg_theHungerLocationShadowGain = 0.25f;
        public double mg_theHungerMenace = 7;
        public int mg_theHungerComplexity = 50;
        public int mg_theHungerReq = 3;
        public int mg_theHungerMenaceCaster = 13;
        public int mg_theHungerProfile = 5;
        public int mg_theHungerUnrestAmount = 50;

        /// <summary>
        /// This name starts with mg_seeThroughTheirEyes, while its neighbours start with
        /// mg_throughTheirEyes. Each must be written in the file exactly as declared.
        /// </summary>
        public int mg_seeThroughTheirEyesSecurityChange = -2;
        public int mg_throughTheirEyesReq = 2;
        public int mg_throughTheirEyesComplexity = 50;
        public int mg_throughTheirEyesMenace = 10;
        public int mg_throughTheirEyesProfile = 3;

        public double mg_geomanticSupportBuffPercent = 0.2;
        public int mg_geomanticSupportDrainPerTurn = 4;
        public int mg_geomanticSupportReq = 2;
        public int mg_geomanticSupportUtility = 450;

        public int mg_volcanicBaseEffect = 65;
        public int mg_volcanicBaseRand = 25;
        public int mg_volcanicBaseDist = 5;


        public int minion_sellswordCost = 15;
        public int minion_knightCost = 40;
        public int minion_orcWarriorCost = 30;
        public int minion_paladinCost = 120;

        public int minion_webspinnerPeriod = 17;
        public int minion_webspinnerDisruption = 5;
        public int minion_hazardousPeriod = 10;
        public int minion_hazardousDangerIncrease = 1;

        public double minion_wiseGain = 1.5f;

        public double minion_murderOfCrowsDebuff = -0.2;

        public double minor_orcMilitaryScaling = 0.35;
        public double overmind_powerRegen = 0.035;
        public int overmind_enthrallmentUseRegainPeriod = 45;
        public int overmind_maxBankedEnthrallments = 3;

        public int orc_maxCampDefence = 50;

        public double panic_panicAtFullExtinction = 2.5f;
        public double panic_panicAtFullShadow = 1.2;

        /// <summary>
        /// All the panic_ fields are doubles, so any of them can be given a fractional value in the
        /// file.
        /// </summary>
        public double panic_forExploreRuins = 0.1;
        public double panic_forFundHeroes = 0.15;
        public double panic_forConclave = 0.2;
        public double panic_forProphecyStep = 0.25f;
        public double panic_heroMinion = 0.35;
        public double panic_forReforgeSeal = 0.75f;
        public double panic_forChosenOneVictory = 0.8;
        public double panic_temporaryChangeDecay = 0.002;
        public double panic_fallenHero = 0.05;
        public double panic_armsRaceSecretUncovered = 0.4;

        public int person_maxSanity = 14;
        public int person_sanityRegenPeriod = 7;
        public double person_defaultPrestige = 5.0f;
        public double person_prestigeDeltaPerTurn = 0.5f;
        public int person_sanityCapDecreaseOnInsanity = 4;
        public int person_maxMadnessLevels = 5;


        public double person_pRulerStartsWithArtefact = 0.05;
        public double person_insanityTriggerProbability = 0.035;
        public double person_insanityUnrestCaused = 25;
        public double person_pMakeFriendAutomatically = 1.0f;

        public int person_maxAge = 90;

        public double person_pFamilialLiking = 0.75f;
        public double person_pFamilialLove = 0.75f;
        public int person_maxFamilialLikings = 5;
        public double person_pSpawnMarried = 1.0; // prob

        public double person_pHomosexuality = 0.1;
        public double person_pAcceptJustification = 1.0; // if a character has a justification, do they accept that or westerm sense (0.9 without action calculations)

        public int person_mourningPeriod = 16;

        public double person_pDieOfOldAgePerTurn = 0.01;

        public double person_curse_pForeverDyingProcUnit = 0.05;
        public double person_curse_pForeverDyingProcRuler = 0.01;
        public double person_curse_foreverDyingDur = 5.0f;

        public int person_insanityOutburstMenace = 10;

        /// <summary>
        /// Most power_ fields are ints. The percentages, utilities, strengths, multipliers and the
        /// opha order and faith values among them are doubles, and only those accept fractional
        /// text.
        /// </summary>
        public int power_everyoneShallPlayFromItem = 3;
        public int power_cloudSenseHit = 10;
        public int power_everyoneShallPlayLevel = 5;
        /// <summary>
        /// Like person_maxSanity, this defaults to 14, but the two are separate fields; a file can
        /// change one and leave the other.
        /// </summary>
        public int power_itsAllAGameSanityHit = 14;
        public int power_itsAllAGameCost = 3;
        public int power_itsAllAGameUnlock = 3;

        public int power_devilMakesWorkCost = 1;
        public int power_IdleHandsCost = 1;

        public int power_devilMakesWorkUnlock = 2;
        public int power_IdleHandsUnlock = 3;

        public int power_storiesInDreamsAmount = 50;
        public int power_storiesInDreamsCost = 3;
        public int power_storiesInDreamsUnlock = 4;

        public int power_fascinateCost = 3;
        public int power_fascinateReq = 4;
        public double power_callOfTheMountainPercentage = 0.25f;
        public double power_callOfWealthPercentage = 0.33;
        public double power_callOfTheMountainPercentageSecondaryMax = 0.25;
        public double power_mountainCallProgress = 1f;

        public int power_snake_DangerinDarkDangerAdd = 7;
        public int power_dangerInTheDarkCost = 2;
        public int power_dangerInTheDarkReq = 3;


        public int power_takeCost = 1;
        public int power_giveCost = 1;

        public int power_giveReq = 2;
        public int power_takeReq = 2;
        public int power_plutomaniaCost = 3;
        public int power_plutomaniaReq = 4;
        public int power_callOfTheMountainCost = 1;

        public int power_callOfWealthCost = 2;
        public int power_callOfWealthReq = 3;
        public int power_mammonGrowInfluenceCost = 0;
        public int power_mammonGrowInfluenceReq = 0;
            
        public int power_giftFromTheMountainWealthHit = 10;
        public int power_giftFromTheMountain = 150;
        public int power_giftFromTheMountainReq = 3;
        public int power_dangerInMountainGain = 5;
        public int power_dangerInMountainMax = 15;
        public int power_dangerInMountainCost = 3;
        public int power_dangerInMountainReq = 5;
        public int power_armouredPopulaceCost = 5;
        public int power_armouredPopulaceReq = 5;
        public int power_armouredPopulaceGrowthSpeed = 2;
        public int power_mammonGrowAbroadCost = 4;
        public int power_mammonGrowAbroadReq = 3;
        public int power_allIsMineCost = 5;
        public int power_allIsMineReq = 6;



        public int power_vinervaGiftGainFood = 125;
        public int power_vinervaGiftGainPeace = 75;
        public int power_vinervaGiftGainHealth = 45;
        public int power_vinervaGiftGainGold = 50;

        public int power_vinervaGoldAmount = 75;
        public int power_vinervaGoldResent = 25;


        public int power_vinervaGiftSalvationSanityHit = 8;
        /// <summary>
        /// The vinverva spelling in these names differs from the vinerva spelling of nearby fields.
        /// loadFromFile matches names exactly, so each line in the file must copy its field's
        /// spelling.
        /// </summary>
        public int power_vinvervaNectarReq = 2;
        public int power_vinvervaNectarCost = 1;
        public int power_vinvervaSalvationCost = 2;
        public int power_vinvervaSalvationReq = 1;
        public int power_vinvervaGoldCost = 1;
        public int power_vinvervaGoldReq = 0;
        public int power_vinvervaBlackForestReq = 1;
        public int power_vinerva_growthMaxDist = 3;
        public int power_vinervaBlackForestMenace = 15;
        public int power_vinerva_serpentineVinesDangerAdd = 8;
        public int power_vinerva_serpentineVinesMenaceAdd = 7;
        /// <summary>
        /// These three gift utilities are doubles; 1f widens to exactly 1.0.
        /// </summary>
        public double power_vinervaGiftFoodUtility = 1.3;
        public double power_vinervaGiftPeaceUtility = 1f;
        public double power_vinervaGiftHealthUtility = 1f;

        public double power_vinverva_neurotoxinsMult = 2;
        public int power_vinvervaNeurotoxinsReq = 5;
        public int power_vinvervaNeurotoxinsCost = 1;
        public int power_vinvervaNeurotoxinsMenace = 15;
        public int power_vinvervaManifestationCost = 1;
        public int power_vinvervaManifestationReq = 7;

        public double power_vinervaPheromonesStrength = 25f;
        public int power_vinvervaPheromonesCost = 3;
        public int power_vinvervaPheromonesReq = 5;

        public int power_vinvervaPeaceReq = 2;
        public int power_vinvervaPeaceCost = 2;
        public int power_vinvervaHealthCost = 2;
        public int power_vinvervaHealthReq = 3;

        // mighty tree
        public int power_vinervaGiftMightBuffDur = 22;
        public int power_vinvervaMightCost = 1;
        public int power_vinvervaMightReq = 4;
        public int power_vinervaGiftMightMaxMotivation = 250;
        public int power_vinveraMightBaselineOpposition = -25;
        public int power_vinervaGiftMightMaxMotivationCombat = 150;
        public int power_vinervaGiftMightMaxDangerDelta = 5;
        public int power_vinervaGiftMightBaseAddition = 40;


        // spirit of wilderness
        public int power_vinervaSpiritOfTheWildernessHP = 50;
        public int power_vinervaSpiritOfTheWildernessCost = 3;
        public int power_vinervaSpiritOfTheWildernessReq = 9;
        public int power_vinervaSpiritOfTheWildernessMenace = 30;

        public int power_vinervaSerpentineVinesCost = 3;
        public int power_vinervaSerpentineVinesReq = 6;
        public int power_vinervaSerpentineVinesMenace = 10;

        public int power_vinervaChokingSpiresMinGift = 50;
        public double power_vinervaChokingSporesAmount = 0.25f;
        public int power_vinervaManifestationReqGift = 125;

        public int power_vinvervaChokingSporesCost = 3;
        public int power_vinvervaChokingSporesReq = 3;
        public int power_vinvervaChokingSporesMenace = 15;

        public int power_opha_faithCost = 0;
        public double power_opha_pFaithSpread = 0.1; // used to grow based on danger, world shadow, extinction and shade
        public double power_opha_orderFaithGrow = 50;
        public double power_opha_orderDevastationReq = 20;
        public double power_opha_orderDevastationHeal = 40;

        public int power_opha_orderCost = 2;
        public int power_opha_orderReq = 1;
        public int power_opha_exciseDoubtCost = 0;
        public int power_opha_smiteCost = 7;
        public int power_opha_empower = 2;
        public int power_opha_empowerReq = 5;


        public int power_opha_sleeplessLabour = 20;
        public int power_opha_sleeplessLabourCost = 1;
        public int power_opha_perfectServantCost = 4;
        public int power_opha_perfectServantReq = 6;
        public int power_opha_declareHereticCost = 1;
        public int power_opha_declareHereticReq = 2;
        public double power_opha_takeControlTemporaryPanic = 20f;
        public int power_opha_swiftOfFootCost = 1;
        public int power_opha_swiftOfFootReq = 1;

        public int power_iasturWarpRealityDefenceGain = 25;
        public int power_iasturWarpRealityCost = 1;

        public int power_mammonDevourSinGain = 100;
        public int power_devourSinMenace = 25;
        public int power_devourSinProfile = 30;

        public int power_mammonDistractGoldCost = 40;
        public int power_mammonDistractReq = 1;

        public int power_armouredPopulaceEatAmount = 2;

        public double prop_instabilityFromFamine1 = 4f;
        public double prop_instabilityFromFamine2 = 12f;

        public double prop_sanityLossFromMadnessPerMalignCatchChargeAbove100 = 0.0075;

        public double prop_greedDecadenceDivide = 1f;
        public double prop_greedDecadenceGrowthMult = 5f;
        public double prop_deepOneCultMenaceGainPerTurnPerNeighbour = 0.25f;
        public double prop_deepOneCultProfileGainPerTurnPerNeighbour = 0.1;
        public double prop_deepOneCultMenaceGainPerTurn = 0.2;
        public double prop_deepOneCultProfileGainPerTurn = 0.1;
        /// <summary>
        /// The literal 0.0030 is the same double as 0.003. ToString drops the trailing zero, so the
        /// saved line reads "prop_deepOneShadow: 0.003".
        /// </summary>
        public double prop_deepOneShadow = 0.0030;
        public double prop_opha_faithWorldShadowReq = 0.1;
        public double prop_opha_faithOwnShadowReq = 0.1;
        /// <summary>
        /// The raided-port settings mix types: prosperity and food are doubles, and security is an
        /// int. So "-2.5" would load into prosperity but be skipped for security.
        /// </summary>
        public double prop_raidedPortProsperity = -0.3;
        public int prop_raidedPortSecurity = -2;
        public double prop_raidedPortFood = 0.6;
        /// <summary>
        /// Two separate ints, 60 and 100 by default; loadFromFile does not check that the
        /// quarantine value stays above the other.
        /// </summary>
        public int prop_plagueSpreadReq = 60;
        public int prop_plagueSpreadReqQuarantine = 100;

        public int rt_newOutbreakStartStrength = 100;

        public double set_shadowSpreadSpeed = 0.004;
        public int set_fortDefenceBonus = 200;
        // getting to 100 shadow
        public double set_shadowToRuler = 0.02;
        public double set_shadowSpreadToAgents = 0.2; // mult
        public double set_goldDecay = 0.995;

        public double socialGroup_menaceDecay = 0.99;
        public int socialGroup_orc_upstartPeriod = 32;
        public int socialGroup_orc_upstartXPPerTurn = 3;
        public int socialGroup_orc_suppressionAmountFromDeath = 40;
        public int socialGroup_orc_suppressionDecayPerTurn = 2;

        public int socialGroup_orc_armyRebuildTimer = 24;
        public double socialGroup_orc_orcMagicCombatBuff = 0.2;

        public double society_humanPopGrowthPerTurnNormal = 0.025;
        public double society_humanPopGrowthPerTurnMapGen = 0.2;
        public int society_mapGenStartingGold = 40;
        public double society_relationsForAllies = 0.75;
        public double society_darkEmpirePassiveShadow = 0.02;
        public double society_menaceGainFromRaze = 8f;
        public int society_allianceSecurityBoost = 2;
        public double society_allianceMaxPermissableShadowForCapturedRuler = 0.5; // permissable shadow for a captured ruler before surrender
        public double society_allianceHPBoost = 0.25f;
        public double society_OphanimHPBoost = 0.25f;
        public int society_outputBuildPeriod = 32;
        public int society_outpostFundingRename = 50;

        /// <summary>
        /// threat_temporaryDreadDecay is a double and threat_FearDecayPerTurn an int, so only the
        /// first accepts a fraction from the file.
        /// </summary>
        public double threat_temporaryDreadDecay = 0.98;
        public int threat_FearDecayPerTurn = 2;

        // traits

        public int trait_challengeBooster = 3;

        public int trait_poweredByDeathIncrements = 25;
        public int trait_manOfMeansAmount = 150;

        public int trait_nobleConnectionsSecDecrease = 1;
        public int trait_familiarFaceSecDecrease = 3;
        public int trait_defenderOfTomeGain = 2;

        public double trait_settingSunShadowPerTurn = 0.02;
        public double trait_theyWillObeyShadowPerTurn = 0.06;
        public int trait_paralyzedEffect = 2;
        public int trait_paralyzedDur = 2;
        public int trait_wealthCreatorGain = 3;
        public int trait_wealthBegetsWealthAmount = 200;
        public double trait_howlSinShadow = 0.05;
        public double trait_howlSinMenace = 0.66;
        public double trait_howlMadnessMenace = 0.5f;
        public int trait_howlMadnessXPLoss = 15;
        public int trait_howlSinXPLoss = 15;
        public double trait_stealthyProfilePerIntriguePoint = 0.1;

        public int trait_preacherCharge = 20;
        public int trait_dualityShadowCharge = 30;

        public int trait_terrorOfTheSeasBonus = 2;

        public int trait_commandOfVerminPeriod = 5;

        /// <summary>
        /// Both thresholds default to 20 and are loaded independently of each other.
        /// </summary>
        public int trait_infamousMenaceThreshold = 20;
        public int trait_infamousProfileThreshold = 20;


        public int ua_disrupt_profileGain = 4;
        public int ua_disrupt_menaceGain = 4;
        public int ua_skirmishDmgReduction = 2;

        public int ua_robMenaceGain = 15;
        public int ua_robProfileGain = 5;
        public int ua_disruptLoss = 25;

        public int ua_armyBlockMenace = 40;
        public int ua_armyBlockProfile = 30;
        public int ua_flatTimeCostUtility = 10; // everything is about 10

        /// <summary>
        /// Hp and max hp every unit is built with; armies and creatures set their own after.
        /// </summary>
        public int unit_startingHP = 10;

        public int um_untamedDeadHPLossPerTurn = 2;

        public double um_firstDaughterTempShift = 0.03;
        public double um_firstDaughterMenaceGain = 1.5f;

        public int um_menaceFromDriveBack = 5;

        public int um_menaceGainFromRaze = 10;
        public int um_menaceLostFromRaze = 25;

        public int um_orcRaidersHPPerCommandStat = 7;

        public int utility_person_FromLiking = 20;
        public int utility_person_FromExtremeLiking = 60;
        public int utility_person_closeFamily = 30;
        public int utility_person_otherFamily = 20;

        public int utility_ua_fillItemSlotUtility = 40;
        public int utility_ua_saveCrowdFromOwnNation = 50;
        public int utility_ua_saveCrowdFromForeign = 40;
        public int utility_ua_disruptSoftTimeoutTimer = 40;
        public int utility_ua_sabotageSoftTimeoutTimer = 40;
        /// <summary>
        /// The two soft-timeout multipliers are doubles set from exactly representable float
        /// literals, 1.0 and 2.0, while the two timers above them are ints.
        /// </summary>
        public double utility_ua_disruptSoftTimeoutMult = 1.0f;
        public double utility_ua_sabotageSoftTimeoutMult = 2.0f;
        public double utility_ua_disruptDislikedPerson = 40;

        public int utility_soc_razeSubsettlementExternal = 35;
        public int utility_soc_fillProvinces = 32;

        /// <summary>
        /// At the default of -12 per step, nine steps already sum to -108, past the default cap of
        /// -100. Both are ints and can be changed separately in the file.
        /// </summary>
        public int utility_soc_warDistancePenaltyPerStep = -12;
        public int utility_soc_warDistancePenaltyCap = -100;
        public int utility_soc_warMilitaryDanger = 250;
        public int utility_soc_warMilitaryThreat = 60;
        public int utility_soc_badDiplomacyHasRival = -30;

        public int utility_soc_relationshipStatus = 75;
        public int utility_soc_relationshipStatusNeutralityBiasPos = 100;
        public int utility_soc_relationshipStatusNeutralityBiasNeg = 50;

        public int utility_soc_needAlliesDueToThreat = 500;
        public int utility_soc_avoidQuarantineForMilitaryReasons = 50;
        public int utility_soc_applyQuarantine = 130;
        public int utility_soc_alreadyHaveQuarantine = -1;

        public int utility_soc_taxCitizensBase = 20;
        public int utility_soc_taxNoblesBase = 30;
        public double utility_taxCitizensReserveMult = 0.75;

        public int utility_soc_fundHeroBaseline = -20;
        public double utility_soc_fundHero = 50;
        public double utility_soc_awareHateDarkEmpire = 150;
        public double utility_soc_mammonCivilWar = 100;
        public double utility_soc_mammonWorsenRelations = 100;
        public double utility_soc_mammonWarInvade = 100;
        public double utility_soc_wardFromWorldPanic = 20;


        public double utility_soc_VinervaReserveMult = 1;


        public double utility_soc_ophanimDoubtAgitation = 0.025;

        public int utility_soc_huntHeroReluctance = 75;
        public double utility_soc_allianceHatesShadow = 50;
        public double utility_soc_avoidAllianceCivilWar = 150;

        public int utility_soc_abdicateBaseReluctance = 220;
        public int utility_soc_deployCavDistancePenalty = -8;
        public double utility_soc_ophanimRaidAversion = -40;

        public double utility_soc_appeaseNoblesStabExp = 0.4; // exponent for stability increase
        public double utility_soc_appeaseNoblesStabMult = 9;

        public double utility_soc_mammon_awarenessUnity = 40;

        public double utility_soc_threatOtherSubsettlementMenaceWarRaid = 1;

        public int utility_ua_disruptMenaceCap = 100;
        public int utility_ua_attackMenaceCap = 100; // cap, does not actually reduce attacks. Actually, let's dial it down to 100

        public int utility_ua_attackDangerReluctanceMultiplier = -15;
        public int utility_ua_attackDangerReluctanceOffset = 20;

        /// <summary>
        /// These use an upper-case UA after utility_, while the fields around them use ua. GetField
        /// is case-sensitive, so a file line must match each field's own case.
        /// </summary>
        public int utility_UA_attackReluctance = -30;
        public int utility_UA_disruptReluctance = -10;
        public double utility_UA_heal = 100;
        public int utility_UA_recruitPerPoint = 15;

        public double utility_ua_challengeDangerAversion = 35;


        public double utility_ua_restDesire = 15;
        public double utility_ua_chosenOneWarningCapitals = 40;
        public double utility_ua_buildAllianceMult = 2;

        /// <summary>
        /// The victory_ values are all doubles; the int literal 2 here converts to 2.0, and a file
        /// can give any of them a fraction.
        /// </summary>
        public double victory_destroyed =2 ;
        public double victory_insane = 1.75;
        public double victory_insaneAndShadow = 2;
        public double victory_shadow = 1.0f;
        public double victory_DarkEmpire = 2f;
        public double victory_Vinerva = 3f;

        public double victory_pointsNeededPerStartingHumanSettlement = 1f;
        public double victory_targetDevastation = 0.75f;
        public double victory_deepOnePerPop = 0.075;

        public double war_humanArmyEquipmentDecay = 0.98;

        public double war_commandContributionToBattle = 0.075;
        public double war_battleLethalityBaseline = 0.1; // +1 quantity leads to leth^1 increase to effect for leth = 1.1, more wild at higher number. 0.25 maybe inspired?
        /// <summary>
        /// Like every other field, this one is picked up by reflection. A new public field added
        /// anywhere in the class is therefore saved by saveToFile without changes to either method,
        /// and it is also loaded if it is an int, bool or double.
        /// </summary>
        public int war_defaultWarLength = 30;
    }

    
}
