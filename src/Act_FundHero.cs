/*
 * Defines a ruler action that, after three turns, moves a share of the ruling person's gold to a
 * chosen hero. The hero is kept as an index into map.persons and looked up again on every call
 * through hero(), so the name, icons and tags follow whoever is at that index now. getUtility adds
 * up weighted terms and logs each one as a ReasonMsg when a list is given. valid gates on world
 * panic and on the hero still having a living unit. complete repeats those checks before moving
 * the gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_FundHero : Action
    {
        public int heroIndex;

        public Act_FundHero(Location loc, Person hero) : base (loc) {
            heroIndex = hero.index;
            // The map has to be set here, because hero() reads map.persons.
            map = loc.map;
            locationIndex = loc.index;
        }

        public Person hero()
        {
            return map.persons[heroIndex];
        }

        public override string getName()
        {
            return "Fund " + hero().getFullName();
        }

        public override Sprite getIconFore()
        {
            return hero().getIconFore();
        }

        public override Sprite getIconBack()
        {
            return hero().getIconBack();
        }

        public override int getTurnsRequired() {
            return 3;
        }

        public override string getShortDesc()
        {
            return "Transfers " + ((int)(100.0 * map.param.act_fundHeroPercentage)).ToString() + "% of the ruler's <b>gold</b> to " + hero().getName() + " to fund their activities";
        }

        /// <summary>
        /// Utility is the base score plus a baseline, −100 when the hero is already richer than the
        /// ruler, a funding-need term, shadow and menace penalties softened by local faith, and
        /// −100 when the share that could be paid is under 10.
        /// </summary>
        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);
            double val = map.param.utility_soc_fundHeroBaseline;
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base Motivation", val));
            }
            if (hero().gold > ruler.gold)
            {
                val = -100;
                utility += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Hero has more gold than ruler", val));
                }
            }
            if (ruler.gold > 1)
            {
                // Expected hero wealth is 20 plus twice the share on offer: with ruler gold 200
                // and a 0.1 share that is 20 + 200 × 0.1 × 2 = 60.
                double heroPossible = 20.0 + ruler.gold * map.param.act_fundHeroPercentage * 2.0;
                if (heroPossible >= 1)
                {
                    // Fraction of that expectation the hero lacks: hero gold 15 gives (60 − 15) /
                    // 60 = 0.75, and hero gold 90 gives −0.5, which the else branch weights at
                    // double the rate.
                    double heroFundDeficit = (heroPossible - hero().gold) / heroPossible;
                    if (heroFundDeficit > 0)
                    {
                        heroFundDeficit *= map.param.utility_soc_fundHero;
                        utility += heroFundDeficit;
                        if (reasons != null)
                        {
                            reasons.Add(new ReasonMsg("Hero lacks funds", heroFundDeficit));
                        }
                    }
                    else
                    {
                        heroFundDeficit *= map.param.utility_soc_fundHero * 2.0;
                        utility += heroFundDeficit;
                        if (reasons != null)
                        {
                            reasons.Add(new ReasonMsg("Hero already has funds", heroFundDeficit));
                        }
                    }
                }
            }
            // Multiplier for the shadow and menace penalties. A faith charge of 150 gives 1 −
            // 150/300 = 0.5, and when several faith properties exist the last one seen wins.
            double ch = 1;
            foreach (Property t in hum.location.properties)
            {
                Pr_Opha_Faith trait = t as Pr_Opha_Faith;
                if (trait != null)
                {
                    ch = 1.0 - trait.charge / 300.0;
                }
            }
            double shadowDiff = hero().shadow - ruler.shadow;
            if (shadowDiff > 0)
            {
                // Each point of shadow the hero has above the ruler costs 200, so a gap of 0.2
                // gives −40 before the faith multiplier.
                val = shadowDiff * -200;
                val *= ch;
                utility += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Ruler sees shadow in hero", val));
                }
            }
            // Menace 10 with ruler shadow 0 gives −20; as the ruler's own shadow approaches 1 the
            // penalty fades to nothing.
            val = hero().unit.menace * -2.0 * (1.0 - ruler.shadow);
            val *= ch;
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler sees menace of hero", val));
            }

            // The share is computed from the location's current ruler rather than the ruler
            // argument, and truncated to an int.
            int availableFunds = (int)(location.person().gold * map.param.act_fundHeroPercentage);
            if (availableFunds < 10)
            {
                val = -100;
                utility += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("No gold to give", val));
                }
            }
            return utility;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            if (map.worldPanic < map.param.panic_forFundHeroes)
            {
                return false;
            }

            return !hero().isDead && hero().unit != null;
        }

        public override int[] getPositiveTags()
        {
            if (hero().unit == null)
            {
                return new int[1] { Tags.COOPERATION };
            }
            return Eleven.splice(new int[1] { Tags.COOPERATION }, hero().unit.getPositiveTags());
        }

        public override int[] getNegativeTags()
        {
            return new int[1] { Tags.GOLD };
        }

        /// <summary>
        /// These guards check the ruler, the gold and the hero again, since any of them can change
        /// during the turns the action takes; if any fails, no gold moves.
        /// </summary>
        public override void complete()
        {
            if (location.person() == null)
            {
                return;
            }
            if (location.person().gold < 1)
            {
                return;
            }

            if (hero().isDead || hero().unit == null)
            {
                return;
            }

            // The truncating cast leaves the fraction with the ruler: 55 gold at 0.1 sends 5.
            int availableFunds = (int)(location.person().gold * map.param.act_fundHeroPercentage);
            location.person().gold -= availableFunds;
            hero().gold += availableFunds;

            map.hintSystem.popHint(HintSystem.hintType.INCOME);

            // The player is notified only when the hero's unit is commandable.
            if (hero().unit.isCommandable())
            {
                map.addUnifiedMessage(location.person(), hero(), "Hero Funded", location.person().getName() + " has send funds to support " + hero().getName() + ", giving them " + availableFunds.ToString() + " <b>gold</b>", UnifiedMessage.messageType.HERO_FUNDED, false);
            }
        }
    }

}
