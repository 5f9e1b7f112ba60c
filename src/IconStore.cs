/*
 * Holds the sprites used as icons, as public Sprite fields on a Unity component, so their values
 * are assigned on the component in the editor rather than in code. Other code reaches them through
 * map.world.iconStore. In this document, Item.getIconBack reads standardBack and each item's
 * getIconFore reads one field, mostly those prefixed i_. Nothing here loads or checks a sprite, so
 * a field left unassigned stays null and whoever reads it gets null.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;
namespace Assets.Code
{
    /// <summary>
    /// As a MonoBehaviour it sits on a GameObject in a scene, and items reach it only as
    /// map.world.iconStore, so the world must hold this instance before any icon is read.
    /// </summary>
    public class IconStore : MonoBehaviour
    {
        /// <summary>
        /// General icons. Several come as a plain and faded pair (famine and fadedFamine, give and
        /// giveFaded), and the madness and tome sets add upside-down forms; which form is shown is
        /// decided by the code that reads them.
        /// </summary>
        public Sprite famine, fadedFamine, unrest, fadedUnrest, infiltrate, reduceUnrest,
            restAndRearm, banditry, ogre, idle, standardBack, ballAndChain, muster, humanArmy, orcishIndustry, war,
            cityCentre, village, farms, docks, fort, ancientRuins, sewers, plague, fadedPlague, cathedral, desecreatedCathedral, raid,
            fadedRaiding, death, levelUp, badDiplomacy, diplomacy, warnTheWorld, reforgeTheSeal, theProphecy, enshadow, orcDefences, preachSin, plagueImmunity, quarantine, coven, consacrate,
            driveBackShadow, wellOfShadows, fadedWellOfShadows, brutalAssassination, silentAssassin, agitate, politicalInstability, raze, crown, fleetingServant, volcano, layLow,
            spreadPanic, brutalJustice, deathsShadow, font, untamedDead, bringSnow, wrestleForControl, primalWaters, gridlock, deathIsland,
            skull, lootedIndustries, tax, exploreRuins, madness, fadedMadness, madnessUpsidedown, fadedMadnessUpsidedown, fadedTome, itemExchange, incoherentThoughts, fadedTomeUpsideDown, dice, accessVault, market, library, iastur, iasturFaded,
            bribe,
            devilMakesWork,
            darkEmpire,
            brokenWalls,
            give, giveFaded,
            take, takeFaded,
            mammonsInfluence, mammonsInfluenceFaded,
            greed, greedFaded,
            decadence, decadenceFaded,
            armouredPopulace,
            itemCache,
            dragon,
            dangerInTheMountain,
            allIsMine,
            giftAccepted;
        /// <summary>
        /// Icons whose names begin with vinerva, plus a few others; splitting fields across
        /// declarations has no effect, since all are plain public Sprite fields.
        /// </summary>
        public Sprite vinervaNectar, vinervaGold, vinervaSalvation, blackForest, vinervaPheromones, forest, neurotoxins, vinervaPeace, vinervaHealth, vinervaMight,
            vinervaSpiritOfWild, vinervaSerpentineVines, vinervaChokingSpores, vinervaManifestation, dangerInTheDark;
        /// <summary>
        /// Icons for the ophanim set, with faded variants beside light and doubt.
        /// </summary>
        public Sprite ophanimLight, ophanimDoubt,
            ophanimLightFaded, ophanimDoubtFaded,
            ophanimPerfectCity, ophanimTheocracy, ophanimCity,
            ophanimRootOutDissent, ophanimWait, ophanimSleeplessLabour, ophanimPerfectServant, ophanimSmite;
        /// <summary>
        /// A further mixed group that holds more ophanim icons and faded pairs, so finding an icon
        /// can mean searching every declaration.
        /// </summary>
        public Sprite harvest,
            alliance,
            crusade,
            malignCatch,
            blasphemousRituals,
            darkCrown,
            clues,
            vendetta,
            deepOnes,
            deepOneSanctum,
            deepOneCity,
            hideInAbyss,
            foreverDying,
            ophanimPeaceAndOrder,
            geomanticLocus,
            arcaneSecret,
            fadedDeepOnes,
            abdicate,
            ophanimDeclareHeretic,
            ophanimSwiftOfFoot,
            medicalExperimentation,
            secretsOfDeath,
            nurture,
            deathOfTheSun,
            arcaneFortress, fadedArcaneFortress,
            assaultChanneller,
            tremor,
            agony,
            wastingSoul,
            ravenousDead,
            possession,
            tauntingLure,
            theHunger,
            throughTheirEyes,
            fascinate,
            geomanticSupport,
            construction,
            manticore,
            web,
            murder_of_crows,
            humanColony, humanColonyFaded,
            wardFaded,
            mammonDistract,
            raidShipping,
            conclave,
            conclaveFaded,
            catacombs,
            raidPort;
        /// <summary>
        /// Item foreground icons read by Item subclasses, for example i_bagOfPoverty by
        /// I_BagOfPoverty and i_orcishBanner by I_HordeBanner; renaming one breaks that override
        /// and, in Unity, drops the value assigned in the editor.
        /// </summary>
        public Sprite i_shield,
            i_flintlock,
            i_laughingTome,
            i_laughingTomeBound,
            i_personalItem,
            i_laughingTomeUpsideDown,
            i_concealedDagger,
            i_basicAxe,
            i_exquisiteMask,
            i_forgettableRing,
            i_unassumingHood,
            i_poisonedDagger,
            i_potionOfLesserHealing,
            i_darkStone,
            i_studentManual,
            i_ruinousBlade,
            i_warAxe,
            i_reliableShield,
            i_bagOfPoverty,
            i_potionOfHealing,
            i_vinervaSeed,
            i_skeletonKey,
            i_deathstone, i_bootsOfGold, i_bootsOfXP, i_ruinedPotionOfHealing, i_orcishBanner;
    }

}
