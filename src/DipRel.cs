using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The relation between two groups, shared by both. Status runs from -1 to 1. Each side has
    /// its own nation actions against the other; a and b are the sides' indices and pick the side.
    /// </summary>
    public class DipRel
    {
        public enum dipState { war, hostile, alliance, none }
        public double status;
        public DipRel.dipState state;
        public War war;
        public int a;
        public int b;
        public SocialGroup groupA;
        public SocialGroup groupB;
        public AN a_decWar;
        public AN a_decWarThreat;
        public AN a_improve;
        public AN a_worsen;
        public AN a_crusade;
        public AN b_decWar;
        public AN b_decWarThreat;
        public AN b_improve;
        public AN b_worsen;
        public AN b_crusade;

        public DipRel(Map map, SocialGroup sgA, SocialGroup sgB)
        {
            groupA = sgA;
            groupB = sgB;
            a = sgA.index;
            b = sgB.index;
            state = peaceState();
            a_decWar = new AN_DeclareWar(map, sgA, sgB);
            a_decWarThreat = new AN_WarOnThreat(map, sgA, sgB);
            a_improve = new AN_ImproveRelations(map, sgA, sgB);
            a_worsen = new AN_WorsenRelationship(map, sgA, sgB);
            a_crusade = new AN_WarCrusade(map, sgA, sgB);
            b_decWar = new AN_DeclareWar(map, sgB, sgA);
            b_decWarThreat = new AN_WarOnThreat(map, sgB, sgA);
            b_improve = new AN_ImproveRelations(map, sgB, sgA);
            b_worsen = new AN_WorsenRelationship(map, sgB, sgA);
            b_crusade = new AN_WarCrusade(map, sgB, sgA);
        }
        public SocialGroup other(SocialGroup orcs)
        {
            if (orcs == groupA)
            {
                return groupB;
            }
            return groupA;
        }
        /// <summary>
        /// Out of war, dark groups and the rest are hostile to each other: their armies fight
        /// inside their own lands. Others stand at none.
        /// </summary>
        public DipRel.dipState peaceState()
        {
            if (groupA.isDark() != groupB.isDark())
            {
                return dipState.hostile;
            }
            return dipState.none;
        }
        /// <summary>
        /// The actions one side may take against the other: relations always, the wars when not
        /// already at war, the crusade only for The Alliance.
        /// </summary>
        public List<AN> getActions(Society us)
        {
            bool sideA = us.index == a;
            List<AN> result = new List<AN>();
            result.Add(sideA ? a_improve : b_improve);
            result.Add(sideA ? a_worsen : b_worsen);
            if (state != dipState.war)
            {
                result.Add(sideA ? a_decWar : b_decWar);
                result.Add(sideA ? a_decWarThreat : b_decWarThreat);
                if (us.isAlliance)
                {
                    result.Add(sideA ? a_crusade : b_crusade);
                }
            }
            return result;
        }
    }
}
