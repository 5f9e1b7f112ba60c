/*
 * Scores how strongly a ruler wants to stir political agitation against their society's sovereign,
 * and adds 35 political agitation to the location when the action completes. getUtility starts
 * from the base tag utility and subtracts existing agitation. It then adds terms for likes and
 * hates the ruler and sovereign disagree on, for a sovereign more shadowed than an aware ruler,
 * for a greedy vassal facing a decadent capital, for Ophanim doubt and for Mammon. The negative
 * tags combine COOPERATION with the sovereign's own tags when a sovereign exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// This action increases political agitation in a location
    /// </summary>
    public class Act_AgitateAgainstSovereign : Action
    {

        public Act_AgitateAgainstSovereign(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Agitate Against Sovereign";
        }

        public override string getShortDesc()
        {
            return "Increases the political instability of the nation, potentially leading to sovereign replacement or even civil war.";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.agitate;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        /// <summary>
        /// Each term is added to u and, when reasons is non-null, also logged as a ReasonMsg, so
        /// the score can be shown broken down.
        /// </summary>
        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double u = base.getUtility(hum, ruler, reasons);
            double s = 0f;

            // Existing agitation lowers utility one-for-one: at agitation 20 this term is -20.
            s = location.getStandardPropertyLevel(Property.standardProperties.POLITICAL_AGITATION) * -1f;
            u += s;
            if (reasons!=null) reasons.Add(new ReasonMsg("Existing Agitation", s));

            if (ruler.society.getSovreign()!=null)
            {


                Person sov = ruler.society.getSovreign();

                // Flattens the sovereign's four preference sets into parallel lists: the tag goes
                // in likesSov and its strength in levels (+1 like, +2 extreme like, -1 hate, -2
                // extreme hate).
                List<int> likesSov = new List<int>();
                List<int> levels = new List<int>();

                List<int> likesCaste;
                List<int> levelsCaste;

                foreach (int t in sov.likes) {
                    likesSov.Add(t);
                    levels.Add(1);
                }
                foreach (int t in sov.extremeLikes)
                {
                    likesSov.Add(t);
                    levels.Add(2);
                }
                foreach (int t in sov.hates)
                {
                    likesSov.Add(t);
                    levels.Add(-1);
                }
                foreach (int t in sov.extremeHates)
                {
                    likesSov.Add(t);
                    levels.Add(-2);
                }

                // Flattens the ruler's preferences the same way, so both sides can be compared tag
                // by tag.
                likesCaste = new List<int>();
                levelsCaste = new List<int>();
                foreach (int t in ruler.likes)
                {
                    likesCaste.Add(t);
                    levelsCaste.Add(1);
                }
                foreach (int t in ruler.extremeLikes)
                {
                    likesCaste.Add(t);
                    levelsCaste.Add(2);
                }
                foreach (int t in ruler.hates)
                {
                    likesCaste.Add(t);
                    levelsCaste.Add(-1);
                }
                foreach (int t in ruler.extremeHates)
                {
                    likesCaste.Add(t);
                    levelsCaste.Add(-2);
                }


                // For each ruler preference, finds the sovereign's level for that tag and compares
                // it. The level is 0 if the sovereign has no opinion, and if the tag appears more
                // than once the last match wins.
                for (int casteLikeIndex = 0; casteLikeIndex < likesCaste.Count; casteLikeIndex++)
                {
                    int tag = likesCaste[casteLikeIndex];

                    int sovLevel = 0;

                    for (int sovLikeIndex = 0; sovLikeIndex < likesSov.Count; sovLikeIndex++)
                    {
                        if (likesSov[sovLikeIndex] == tag)
                        {
                            sovLevel = levels[sovLikeIndex];
                        }
                    }

                    if (sovLevel == levelsCaste[casteLikeIndex])
                    {

                    } else
                    {
                        // Only gaps larger than 1 count. Ruler extreme like (2) against sovereign
                        // hate (-1) gives delta 3 and adds act_agitate_disagreementWeight * 2.
                        // Ruler like (1) against no sovereign opinion (0) gives delta 1 and is
                        // ignored.
                        int delta = System.Math.Abs(sovLevel - levelsCaste[casteLikeIndex]);
                        if (delta>1)
                        {
                            if (tag>=10000 && tag < 20000 && delta<3)
                            {
                                //do nothing, its values and the society is allowed to have some disagreements on those.
                            } else
                            {
                                s = map.param.act_agitate_disagreementWeight * (delta - 1);
                                u += s;
                                if (reasons != null) reasons.Add(new ReasonMsg("Disagreements about " + Tags.getName(tag), s));

                            }

                        }
                    }
                }

                // Applies only when the sovereign is more shadowed than the ruler, and the gap is
                // scaled by the ruler's awareness. Shadow 0.8 against 0.2 with awareness 0.5 gives
                // 0.3 times act_agitate_awareVsShadow.
                if (ruler.shadow < sov.shadow)
                {
                    double delta = sov.shadow - ruler.shadow;
                    delta *= ruler.awareness;

                    if (delta > 0f)
                    {
                        s = map.param.act_agitate_awareVsShadow* delta;
                        u += s;
                        if (reasons != null) reasons.Add(new ReasonMsg("Aware ruler hates shadow", s));
                    }

                }
            }
            
            
            
            
            
            // The greed-versus-decadence term needs a society with a capital (index not -1) whose
            // location shares this settlement's society.
            if (ruler!=null && ruler.society.capital!=-1)
            {
                Location capital = map.locations[ruler.society.capital];

                if (capital.soc == hum.location.soc)
                {
                    //greed versus decadence
                    double greed = hum.location.getStandardPropertyLevel(Property.standardProperties.GREED)/100f;
                    double decadence = capital.getStandardPropertyLevel(Property.standardProperties.DECADENCE) / 100f;

                    // Both properties are divided by 100, so greed 50 and decadence 80 give 0.4
                    // times utility_soc_mammonCivilWar. The term is added only when it is
                    // positive.
                    s = greed * decadence * map.param.utility_soc_mammonCivilWar;

                    if (s>0f)
                    {
                        u += s;
                        if (reasons != null) reasons.Add(new ReasonMsg("Greedy vassal envies Decadence", s));
                    }
                }
            }

            // Each Pr_Opha_Doubt property at the ruler's location adds its charge times
            // utility_soc_ophanimDoubtAgitation, so several doubt properties stack.
            if (ruler.society.isOphanimControlled)
            {
                foreach(Property p in ruler.getLocation().properties)
                {
                    if (p is Pr_Opha_Doubt)
                    {
                        s = p.charge * map.param.utility_soc_ophanimDoubtAgitation;
                        if (reasons != null) reasons.Add(new ReasonMsg("Doubt in Ophanim", s));
                        u += s;
                    }
                }
            }

            if (map.overmind.god is God_Mammon)
            {
                // Under Mammon the term is minus utility_soc_mammon_awarenessUnity times the
                // ruler's awareness, and it is added whenever it is nonzero.
                s = -map.param.utility_soc_mammon_awarenessUnity*ruler.awareness;
                if(s!=0d)
                {
                    u += s;
                    if (reasons != null) reasons.Add(new ReasonMsg("We must resist Mammon", s));
                }
            }
            return u;
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.AMBITION };
        }

        public override int[] getNegativeTags()
        {
            // If the location's social group is not a Society, or the society has no sovereign,
            // only COOPERATION is returned.
            Society soc = location.soc as Society;

            if (soc!=null)
            {
                if (soc.getSovreign()!=null)
                {
                    return Eleven.splice(new int[] { Tags.COOPERATION }, soc.getSovreign().getTags());
                }
            }
            return new int[] { Tags.COOPERATION };
        }

        public override void complete()
        {
            // Applies the agitation as a one-shot property change labelled Ruler Actions.
            Property.addToPropertySingleShot("Ruler Actions", Property.standardProperties.POLITICAL_AGITATION, 35f, location);
        }
    }
}
