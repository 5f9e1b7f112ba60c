/*
 * Defines the Ophanim god: its powers with the seal count each needs, its texts, seal thresholds,
 * agent caps and supplicant starting traits. setup fills powers and powerLevelReqs in step, and
 * getPowers relies on that pairing to return only powers whose requirement is at most
 * map.overmind.sealsBroken. Selection is refused in demo builds and otherwise depends on
 * World.victory_snake, and lockMessage gives the text for each case.
 */
using Assets.Code;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class God_Ophanim : God
    {
        public God_Ophanim()
        {

        }

        /// <summary>
        /// Each requirement is added just before its power, so powerLevelReqs[i] belongs to
        /// powers[i]. Some requirements come from map.param and others are fixed seal counts.
        /// Inserting a power without its requirement would shift every later pairing that getPowers
        /// reads.
        /// </summary>
        public override void setup(Map map)
        {
            base.setup(map);
            {
                powerLevelReqs.Add(0);
                powers.Add(new P_Opha_StartFaith(map));
                powerLevelReqs.Add(0);
                powers.Add(new P_Opha_SleeplessLabour(map));
                powerLevelReqs.Add(map.param.power_opha_orderReq);
                powers.Add(new P_Opha_PeaceAndOrder(map));
                powerLevelReqs.Add(map.param.power_opha_swiftOfFootReq);
                powers.Add(new P_Opha_SwiftOfFoot(map));
                powerLevelReqs.Add(2);
                powers.Add(new P_Opha_TakeControl(map));
                powerLevelReqs.Add(map.param.power_opha_declareHereticReq);
                powers.Add(new P_Opha_DeclareHeretic(map));
                powerLevelReqs.Add(3);
                powers.Add(new P_Opha_ExciseDoubt(map));
                powerLevelReqs.Add(4);
                powers.Add(new P_Opha_Crusade(map));
                powerLevelReqs.Add(map.param.power_opha_empowerReq);
                powers.Add(new P_Opha_Empower(map));
                powerLevelReqs.Add(map.param.power_opha_perfectServantReq);
                powers.Add(new P_Opha_PerfectServant(map));
                powerLevelReqs.Add(7);
                powers.Add(new P_Opha_Smite(map));
            }
        }

        public override string getDescFlavour()
        {
            return "“Holy holy holy is the The Lord of Hosts, Shroud of Heaven, for in His blessed presence alone are we able to grasp a glimpse of what divinity is. GIfted are those who die in his name, sacred his altars, glorious is his sight which is always upon us. Holy holy holy...”\n\n - The last recorded words of Stygmatius Silcor, right before he sacrificed the King of Valice in his altar. Neither him nor his disciples were ever seen again after this event.";
        }

        public override string getDescMechanics()
        {
            return "Ophanim's mechanics revolve around taking over human nations by spreading influence. In the light, Ophanim's Faith drives back the shadow, and people flock to His protection out of fear when shadow is near, shadow which ironically is created by your own agents, creating two neighbouring nations, one enslaved in the light by the Faith, one enslaved in the darkness by The Dark Empire. Both are to be used as military tools against humanity's remaining forces. Doubt will arise when humans who are low in faith see what happens in areas which are high in faith, and Ophanim must take care to silence these doubters before they warn enough of their kin to prevent your Faith from spreading.";
        }
        public override string getDetailedMechanics()
        {
            string str = "";
            str += "Ophanim's mechanics revolve around the Faith, and its opposite, the Doubt";
            str += "\n\n" + "<b>" + "The Faith" + "</b>";
            str += "\nFaith in Ophanim comes as the people seek salvation from the terrors they see in the world. Nations which are partially enshadowed or near enshadowed locations will allow your Faith to grow quickly, and it will be strengthened by neighbouring locations sharing the Faith. It is often wise to start large amounts of shadow in order to trick humanity into joining your Faith. When the Faith reaches 300%, Ophanim converts the city into perfection, eradicating all traces of free will in humanity, preventing unrest and making the society perfect for crusades to kill the unbelievers.";
            str += "\n\n" + "<b>" + "The Doubt" + "</b>";
            str += "\nHumans will feel Doubt as they watch their neighbours slowly lose their free will and be transformed into cold unfeeling killing machines enslaved to Ophanim's will. Doubt will increase fastest in locations which have low Faith and border those with high Faith, as they can witness what fate will befall them, or the locations with an aware ruler. These apostates must be eradicated, your agents can seek them out and eradicate them, the general populace could be rallied against them, or, in the worst case, the army could be deployed to kill the entire city, to avoid Doubt from spreading.";

            return str;
        }

        /// <summary>
        /// Checks the same conditions in the same order as selectable: demo first, then the victory
        /// requirement.
        /// </summary>
        public override string lockMessage()
        {
            if (World.demo)
            {
                return "Unavailable in demo";
            }

            return "Win a victory with She Who Will Feast to unlock";
        }

        public override string getName()
        {
            return "Ophanim, The Divine Beyond";
        }

        public override string getCredits()
        {
            return "Contributing Designer: Quillmarrow";
        }

        /// <summary>
        /// In a non-demo build the result is exactly World.victory_snake.
        /// </summary>
        public override bool selectable()
        {
            if (World.demo)
            {
                return false;
            }
            return World.victory_snake;
        }

        /// <summary>
        /// Has seven thresholds; getAgentCaps has eight entries, one more.
        /// </summary>
        public override int[] getSealLevels()
        {
            return new int[] { 35, 70, 105, 140, 210, 280, 400 };
        }

        public override int[] getAgentCaps()
        {
            return new int[] { 1, 2, 2, 3, 4, 5, 5, 5 };
        }

        public override Sprite getSupplicant()
        {
            return map.world.textureStore.agent_supplicantOphanim;
        }

        public override int getMaxTurns()
        {
            return 500;
        }

        public override bool hasSupplicantStartingTraits()
        {
            return true;
        }

        /// <summary>
        /// Returns a new list with new trait instances on each call.
        /// </summary>
        public override List<Trait> getSupplicantStartingTraits()
        {
            List<Trait> t = new List<Trait>();
            t.Add(new T_Ophanim_Duality());
            t.Add(new T_Ophanim_LeaderOfTheFaith());
            t.Add(new T_Ophanim_Inquisitor());
            return t;
        }

        public override Sprite getGodPortrait(World world)
        {
            return world.textureStore.god_ophanim_portrait;
        }

        public override Sprite getGodBackground(World world)
        {
            return world.textureStore.god_ophanim;
        }
        /// <summary>
        /// Filters by seals broken and keeps registration order. With 2 seals broken, powers
        /// requiring 0 or 2 are returned, those requiring 3, 4 or 7 are not, and a param-based
        /// requirement is included only if it is 2 or less. A new list is built on each call.
        /// </summary>
        public override List<Power> getPowers()
        {
            List<Power> powersReal = new List<Power>();
            for (int i = 0; i < powers.Count; i++)
            {
                if (powerLevelReqs[i] <= map.overmind.sealsBroken)
                {
                    powersReal.Add(powers[i]);
                }
            }
            return powersReal;
        }
        public override double getWorldPanicOnAwake()
        {
            return 0.75;
        }

        /// <summary>
        /// Adds nothing to the base awaken.
        /// </summary>
        public override void awaken()
        {
            base.awaken();
        }

        public override string getAwakenMessage()
        {
            return "The skies open, and Ophanim's rage pours down. The malign light of the Elder Being shrieks and howls with uncontained rage at the imperfections it sees and at the unwillingness of humanity to yield to his nightmarish vision of perfection";
        }
    }
}
