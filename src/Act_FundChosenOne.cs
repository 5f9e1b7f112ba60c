/*
 * A three-turn ruler action that sends a share of a noble's gold to the Chosen One. hero() looks
 * up the Chosen One's person through the awareness manager on every call, so each check and the
 * payment see the current Chosen One or null. valid needs awareness of at least 10, an existing
 * Chosen One and enough world panic. getUtility compares the ruler's gold with the hero's and
 * penalises shadow, and complete pays from the location's current person.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// This action transfers part of the ruler's gold to the Chosen One
    /// </summary>
    public class Act_FundChosenOne : Action
    {

        public Act_FundChosenOne(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        /// <summary>
        /// Returns null when no Chosen One exists; the icon, tag, utility and completion code all
        /// check for that.
        /// </summary>
        public Person hero() {
            if (map.awarenessManager.getChosenOne()==null) {
                return null;
            }
            return map.awarenessManager.getChosenOne().person;
        }

        public override string getName()
        {
            return "Fund Chosen One";
        }

        public override Sprite getIconFore()
        {
            if (hero()!=null)
            {
                return hero().getIconFore();
            } else
            {
                return map.world.iconStore.tax;
            }
            
        }

        public override Sprite getIconBack()
        {
            if (hero() != null)
            {
                return hero().getIconBack();
            }
            else
            {
                return map.world.iconStore.tax;
            }
        }

        public override int getTurnsRequired()
        {
            return 3;
        }

        public override string getShortDesc()
        {
            // The percentage shown is act_fundHeroPercentage times 100, truncated: 0.25 shows as
            // 25%.
            return "Transfers " + ((int)(100 * map.param.act_fundHeroPercentage))+ "% of the ruler's <b>gold</b> to the Chosen One to fund their activities. Can only be used by nobles at 100% awareness";
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double u = base.getUtility(hum, ruler, reasons);
            double s = 0;

            // Without a Chosen One this returns at once with -100 added, skipping the gold and
            // shadow terms.
            if (hero()==null)
            {
                s = -100f;
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("No Chosen One", s));
                return u;
            }

            //funding the hero is more important (higher utility) if i have funds, their funds are low, doesn't depend on their awareness at all
            if (ruler.gold > 1)
            {
                // The target holding is 20 plus twice the ruler's gold times
                // act_fundChosenOnePercentage, and delta is the hero's shortfall as a fraction of
                // it. heroValue 100 with hero gold 40 gives 0.6 times utility_soc_fundHero.
                double heroValue = 20 + (ruler.gold * map.param.act_fundChosenOnePercentage * 2);
                if (heroValue >= 1) {
                    double delta = (heroValue - hero().gold) / heroValue;
                    if (delta > 0)
                    {
                        delta *= map.param.utility_soc_fundHero;
                    } else
                    {
                        // A hero already above the target counts twice as strongly against
                        // funding: gold 150 against 100 gives -0.5 times twice
                        // utility_soc_fundHero.
                        delta *= map.param.utility_soc_fundHero * 2;
                    }

                    u += delta;
                    if (reasons != null)
                    {
                        if (delta > 0)
                        {
                            reasons.Add(new ReasonMsg("Hero lacks funds", delta));
                        } else
                        {
                            reasons.Add(new ReasonMsg("Hero already has funds", delta));
                        }
                    }
                }
            }
            if (ruler.shadow>0)
            {
                // Shadow lowers utility by 200 per unit, so shadow 0.5 costs 100.
                s = ruler.shadow * -200;
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Enshadowed ruler", s));
            }
            return u;
        }


        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            if (ruler.awareness < 10) return false;
            if (hero() == null) return false;
            if (map.worldPanic < map.param.panic_forFundHeroes) return false;

            return true;
        }

        /// <summary>
        /// With no Chosen One no tags are returned. With a Chosen One but no unit only COOPERATION
        /// is returned; otherwise COOPERATION is combined with the unit's positive tags.
        /// </summary>
        public override int[] getPositiveTags()
        {
            if (hero() == null)
            {
                return new int[] { };
            } else if (hero().unit==null)
                {
                return new int[] { Tags.COOPERATION };
            }

            return Eleven.splice(new int[] { Tags.COOPERATION }, hero().unit.getPositiveTags());
        }

        public override int[] getNegativeTags()
        {
            return new int[] { Tags.GOLD };
        }

        public override void complete()
        {
            // Pays from the location's current person. Nothing happens without one, without a
            // Chosen One, or when they hold under 10 gold.
            if (location.person()==null || hero()==null) {
                return;
            }
            if (location.person().gold < 10)
            {
                return;
            }
            // The share is truncated to an int, so 55 gold at a percentage of 0.1 sends 5.
            int amount = (int)(location.person().gold * map.param.act_fundHeroPercentage);
            location.person().gold -= amount;
            hero().gold += amount;
            map.addMessage(location.person().getName() + " sends funds to the Chosen One", 0.75d, false, location.hex);

            map.hintSystem.popHint(HintSystem.hintType.CHOSEN_ONE_FUNDING);

            map.addUnifiedMessage(location.person(), hero(), "Chosen One Funded", location.person().getName() + " has send funds to support " + hero().getName() + ", giving them " + amount + " <b>gold</b>", UnifiedMessage.messageType.CHOSEN_ONE_FUNDED, false);
        }
    }
}
