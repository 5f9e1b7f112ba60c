/*
 * Shows one foreign social group from the point of view of our society: its name, the relation
 * percentage, the diplomatic state, its flag, and how each side's sovereign feels about the other
 * side's sovereign and nation. The background colour is blended from the relation status unless a
 * war, alliance or hostile state overrides it. Two text blocks are built the same way in opposite
 * directions: first our sovereign's opinions of them, then their sovereign's opinions of us. Each
 * block is coloured green, red or grey by the sign of its summed utilities.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_InternationalRelation : MonoBehaviour
    {
        public Text title;
        public Text tRelDesc;
        public Text tRelStat;
        public Text tRelLeader;
        public Text tRelLeaderThem;
        public Text tDanger;
        public Text tDangerFixed;
        public Image portraitFore;
        public Image portraitBack;
        public Image icon;
        public Image banner;
        public Image backColour;
        public Image backColour2;
        public Button button;
        public SocialGroup them;
        public int special = 0;

        public void setTo(World world, Society us, SocialGroup sg)
        {
            them = sg;
            title.text = sg.getName();

            DipRel rel = us.getRel(sg);

            // The status is shown as a truncated percentage: 0.5 gives 50%, and -0.333 gives -33%.
            tRelStat.text = ((int)(rel.status * 100)).ToString() + "%";



            // Maps the status onto a red-to-green blend, with each channel scaled by 0.8 and
            // raised by 0.1. Status 0.5 gives r 0.3 and g 0.7, status -1 gives r 0.9 and g 0.1,
            // and status 0 gives 0.5 for both.
            double r = (1f - rel.status) / 2f;
            double g = (1f + rel.status) / 2f;
            r *= 0.8;
            g *= 0.8;
            r += 0.1;
            g += 0.1;
            float b = 0.1f;

            tRelDesc.text = "";
            // Each diplomatic state below replaces the blended colour with a fixed one and sets
            // the description; any other state keeps the blend and an empty description.
            if( rel.state == DipRel.dipState.war)
            {
                tRelDesc.text = "War (until turn " + rel.war.turnOfEnd().ToString() + ")";
                r = 0.8;
                g = 0;
                b = 0f;
            }

            if( rel.state == DipRel.dipState.alliance)
            {
                tRelDesc.text = "Defensive Alliance";
                r = 0;
                g = 0.8;
                b = 0f;
            }

            if( rel.state == DipRel.dipState.hostile)
            {
                tRelDesc.text = "Hostile";
                r = 0.5;
                g = 0;
                b = 0f;
            }


            backColour.color = new Color( (float) r, (float)g, b);

            icon.sprite = world.textureStore.flagSigils[sg.flagSigil];
            icon.color = sg.color2;
            banner.color = sg.color;

            string relLeader = "";

            // Without our sovereign, the first block's text is empty and its colour is left
            // unchanged.
            if (us.getSovreign() != null)
            {
                string s1 = "";
                string s2 = "";
                double uitlity;
                double tot = 0;
                // The leader line needs the other group to be a society with a sovereign.
                // Otherwise s1 stays empty, and only the nation line follows the newline.
                if (sg is Society && ((Society)sg).getSovreign() != null)
                {
                    uitlity = us.getSovreign().getTagUtility(((Society)sg).getSovreign().getTags(), new int[0], null);

                    // tot sums the leader and nation utilities, so a liked leader can outweigh a
                    // disliked nation: utilities of 3 and -1 give 2 and green text.
                    tot += uitlity;
                    if (uitlity > 0)
                    {
                        s1 = us.getSovreign().getName() + " likes their leader";
                    }
                    else if (uitlity < 0)
                    {
                        s1 = us.getSovreign().getName() + " dislikes their leader";
                    }
                    else
                    {
                        s1 = us.getSovreign().getName() + " is neutral towards their leader";
                    }
                }

                uitlity = us.getSovreign().getTagUtility(sg.getTags(), new int[0], null);

                if (uitlity > 0)
                {
                    s2 = us.getSovreign().getName() + " likes their nation";
                }
                else if (uitlity < 0)
                {
                    s2 = us.getSovreign().getName() + " dislikes their nation";
                }
                else
                {
                    s2 = us.getSovreign().getName() + " is neutral towards their nation";
                }
                tot += uitlity;
                relLeader = s1 + "\n" + s2;

                if(tot > 0)
                {
                    tRelLeader.color = new Color(0.2f, 0.6f, 0.2f);
                }
                else if(tot < 0)
                {
                    tRelLeader.color = new Color(0.6f, 0.2f, 0.2f);
                }
                else
                {
                    tRelLeader.color = new Color(0.6f, 0.6f, 0.6f);
                }

            }
            tRelLeader.text = relLeader;









            // Reset so the second block starts empty. If the group is not a society with a
            // sovereign, tRelLeaderThem ends up empty and the portrait sprites keep what they had
            // before.
            relLeader = "";

            
            if (sg is Society && ((Society)sg).getSovreign() != null)
            {
                portraitFore.sprite = ((Society)sg).getSovreign().getIconFore();
                portraitBack.sprite = ((Society)sg).getSovreign().getIconBack();

                string s1 = "";
                string s2 = "";
                double uitlity;
                double tot = 0;
                if (us.getSovreign() != null)
                {
                    uitlity = ((Society)sg).getSovreign().getTagUtility(us.getSovreign().getTags(), new int[0], null);

                    tot += uitlity;
                    if (uitlity > 0)
                    {
                        s1 = ((Society)sg).getSovreign().getName() + " likes their leader";
                    }
                    else if (uitlity < 0)
                    {
                        s1 = ((Society)sg).getSovreign().getName() + " dislikes their leader";
                    }
                    else
                    {
                        s1 = ((Society)sg).getSovreign().getName() + " is neutral towards their leader";
                    }
                }

                // Their sovereign judges our society's tags here, mirroring the nation line of the
                // first block.
                uitlity = ((Society)sg).getSovreign().getTagUtility(us.getTags(), new int[0], null);

                if (uitlity > 0)
                {
                    s2 = ((Society)sg).getSovreign().getName() + " likes their nation";
                }
                else if (uitlity < 0)
                {
                    s2 = ((Society)sg).getSovreign().getName() + " dislikes their nation";
                }
                else
                {
                    s2 = ((Society)sg).getSovreign().getName() + " is neutral towards their nation";
                }
                tot += uitlity;
                relLeader = s1 + "\n" + s2;

                if (tot > 0)
                {
                    tRelLeaderThem.color = new Color(0.2f, 0.6f, 0.2f);
                }
                else if (tot < 0)
                {
                    tRelLeaderThem.color = new Color(0.6f, 0.2f, 0.2f);
                }
                else
                {
                    tRelLeaderThem.color = new Color(0.6f, 0.6f, 0.6f);
                }

            }
            tRelLeaderThem.text = relLeader;
        }
    }
}
