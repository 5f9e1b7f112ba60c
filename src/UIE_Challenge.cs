/*
 * Fills in one challenge button in the game's action lists, either from a Challenge object or from
 * a fixed action: attacking, disrupting, trading with, robbing or following an agent, dropping
 * items, dismissing minions, or the army actions raze, drive back and battle. Each setter writes
 * the visible fields itself: title, icon, the two-line stats text, background colour, claim label,
 * complexity text and the disabled mask. The challenge setters store the challenge. Agent actions
 * store the target agent in target, and the battle action stores the army in targetUM. Most
 * non-challenge setters also record a number in special that says which action the button
 * represents.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Challenge : MonoBehaviour
    {
        public Text title;
        public Text tStats;
        public Text tDanger;
        public Text tDangerFixed;
        public Text claimedBy;
        public Text tComplexity;
        public Image icon;
        public Image backColour;
        public Image disabledMask;
        public Button button;
        /// <summary>
        /// Set only by the two challenge setters; the fixed-action setters leave it as it was.
        /// </summary>
        public Challenge challenge;
        public UA target;
        public UM targetUM;
        /// <summary>
        /// Stays 0 unless a fixed-action setter changes it. Agent actions use 1 for disrupt, 2
        /// trade, 3 rob, 4 drop cache, 5 dismiss minions and 6 follow. Army actions reuse 1 for
        /// raze, 2 drive back and 3 battle, so a value only has meaning together with the setter
        /// that produced it. setTo(World, UA) does not change it.
        /// </summary>
        public int special = 0;

        /// <summary>
        /// Shows a challenge on an agent's panel. ua is optional: when it is null, only the
        /// challenge's own valid() decides the mask; when it is given, the challenge must also be
        /// valid for that agent.
        /// </summary>
        public void setTo(World world, Challenge pr, UA ua = null)
        {
            challenge = pr;
            title.text = pr.getName();
            icon.sprite = pr.getSprite();

            // Two lines: the profile gain on completion, then the menace gain after difficulty
            // scaling.
            tStats.text = pr.getCompletionProfile().ToString() + "\n" + pr.getCompletionMenaceAfterDifficulty().ToString();


            // The danger labels are activated only when danger is above zero; this method does not
            // deactivate them when danger is zero.
            if (pr.getDanger() > 0)
            {
                tDangerFixed.gameObject.SetActive(true);
                tDanger.gameObject.SetActive(true);
                tDanger.text = pr.getDanger().ToString();
            }

            // The claimant's name appears only while its current task is performing this very
            // challenge. A claimedBy whose agent is doing some other task, or another challenge,
            // gives an empty label.
            if (pr.claimedBy != null && pr.claimedBy.task is Task_PerformChallenge && ((Task_PerformChallenge)pr.claimedBy.task).challenge == pr)
            {
                claimedBy.text = "(" + pr.claimedBy.getName() + ")";
            }
            else
            {
                claimedBy.text = "";
            }

            // The background colour encodes the challenge stat: green for command, purple for
            // intrigue, blue for lore, reddish for might and grey for other. A type outside these
            // five leaves the previous colour in place.
            if (challenge.getChallengeType() == Challenge.challengeStat.COMMAND)
            {
                backColour.color = new Color(0.2f, 0.7f, 0.2f);
            }
            else if (challenge.getChallengeType() == Challenge.challengeStat.INTRIGUE)
            {
                backColour.color = new Color(0.6f, 0f, 0.7f);
            }
            else if (challenge.getChallengeType() == Challenge.challengeStat.LORE)
            {
                backColour.color = new Color(0.2f, 0.2f, 0.7f);
            }
            else if (challenge.getChallengeType() == Challenge.challengeStat.MIGHT)
            {
                backColour.color = new Color(0.6f, 0.3f, 0.3f);
            }
            else if (challenge.getChallengeType() == Challenge.challengeStat.OTHER)
            {
                backColour.color = new Color(0.5f, 0.5f, 0.5f);
            }

            // The mask starts from the challenge's general validity. The agent check below can
            // only turn it on, never clear it, so failing either test disables the button.
            disabledMask.enabled = !pr.valid();

            if (ua != null)
            {
                if (!pr.validFor(ua))
                {
                    disabledMask.enabled = true;
                }
            }

            // Complexity is truncated toward zero, so 12.9 shows as 12; indefinite challenges show
            // N/A instead of a number.
            if(pr.isIndefinite() == false)
                tComplexity.text = "Complexity: " + (int)pr.getComplexityAfterDifficulty();
            else
            {
                tComplexity.text = "Complexity: N/A";
            }
        }

        /// <summary>
        /// Same steps as the agent version, but for an army. The UM argument selects the army
        /// overload of validFor and is not optional here.
        /// </summary>
        public void setTo(World world, Challenge pr, UM ua)
        {
            challenge = pr;
            title.text = pr.getName();
            icon.sprite = pr.getSprite();

            tStats.text = pr.getCompletionProfile().ToString() + "\n" + pr.getCompletionMenaceAfterDifficulty().ToString();


            if (pr.getDanger() > 0)
            {
                tDangerFixed.gameObject.SetActive(true);
                tDanger.gameObject.SetActive(true);
                tDanger.text = pr.getDanger().ToString();
            }

            if (pr.claimedBy != null && pr.claimedBy.task is Task_PerformChallenge && ((Task_PerformChallenge)pr.claimedBy.task).challenge == pr)
            {
                claimedBy.text = "(" + pr.claimedBy.getName() + ")";
            }
            else
            {
                claimedBy.text = "";
            }

            if (challenge.getChallengeType() == Challenge.challengeStat.COMMAND)
            {
                backColour.color = new Color(0.2f, 0.7f, 0.2f);
            }
            else if (challenge.getChallengeType() == Challenge.challengeStat.INTRIGUE)
            {
                backColour.color = new Color(0.6f, 0f, 0.7f);
            }
            else if (challenge.getChallengeType() == Challenge.challengeStat.LORE)
            {
                backColour.color = new Color(0.2f, 0.2f, 0.7f);
            }
            else if (challenge.getChallengeType() == Challenge.challengeStat.MIGHT)
            {
                backColour.color = new Color(0.6f, 0.3f, 0.3f);
            }
            else if (challenge.getChallengeType() == Challenge.challengeStat.OTHER)
            {
                backColour.color = new Color(0.5f, 0.5f, 0.5f);
            }

            disabledMask.enabled = !pr.valid();

            if (ua != null)
            {
                if (!pr.validFor(ua))
                {
                    disabledMask.enabled = true;
                }
            }

            if (pr.isIndefinite() == false)
                tComplexity.text = "Complexity: " + (int)pr.getComplexityAfterDifficulty();
            else
            {
                tComplexity.text = "Complexity: N/A";
            }
        }


        /// <summary>
        /// Attack action against an agent. It clears the stats, danger, claim and complexity text,
        /// never disables the button, and stores the target. special is not changed, so it keeps
        /// its previous value, which is 0 on a fresh button.
        /// </summary>
        public void setTo(World world, UA target)
        {
            title.text = "Attack " + target.getName();
            icon.sprite = target.getPortraitForeground();

            tStats.text = "";
            tDanger.text = "";

            backColour.color = new Color(0.8f, 0F, 0f);
            claimedBy.text = "";

            disabledMask.enabled = false;
            tComplexity.text = "";
            this.target = target;
        }

        public void setToDisrupt(World world, UA target)
        {
            title.text = "Disrupt " + target.getName();
            icon.sprite = target.getPortraitForeground();

            // Disrupt is the only agent action that shows stats: the profile and menace gains from
            // the target's map parameters, in the same two-line layout as challenges.
            tStats.text = target.map.param.ua_disrupt_profileGain.ToString() + "\n" +
                target.map.param.ua_disrupt_menaceGain.ToString() ;
            tDanger.text = "";

            backColour.color = new Color(0.8f, 0.7f, 0.2f);
            claimedBy.text = "";

            disabledMask.enabled = false;
            tComplexity.text = "";
            special = 1;
            this.target = target;
        }

        public void setToTrade(World world, UA target)
        {
            title.text = "Trade with " + target.getName();
            icon.sprite = target.getPortraitForeground();

            tStats.text = "";
            tDanger.text = "";

            backColour.color = new Color(0f, 0.8f, 0.7f);
            claimedBy.text = "";

            disabledMask.enabled = false;
            tComplexity.text = "";
            special = 2;
            this.target = target;
        }

        /// <summary>
        /// Rob, drop cache and dismiss minions take their disabled state from the caller instead of
        /// computing it.
        /// </summary>
        public void setToRob(World world, UA target, bool disabled)
        {
            title.text = "Rob " + target.getName();
            icon.sprite = target.getPortraitForeground();

            tStats.text = "";
            tDanger.text = "";

            backColour.color = new Color(0.7f, 0f, 0.7f);
            claimedBy.text = "";

            disabledMask.enabled = disabled;
            tComplexity.text = "";
            special = 3;
            this.target = target;
        }

        /// <summary>
        /// This action is not tied to an agent, so target is left unchanged.
        /// </summary>
        public void setToDropCache(World world, bool disabled)
        {
            title.text = "Drop Items Here";
            icon.sprite = world.iconStore.itemCache;

            tStats.text = "";
            tDanger.text = "";

            backColour.color = new Color(0.7f, 0.7f, 0.7f);
            claimedBy.text = "";

            disabledMask.enabled = disabled;
            tComplexity.text = "";
            special = 4;
        }

        public void setToMinions(World world, bool disabled)
        {
            title.text = "Dismiss Minions";
            icon.sprite = world.textureStore.minion_goblin;

            tStats.text = "";
            tDanger.text = "";

            backColour.color = new Color(0.4f, 0.7f, 0.4f);
            claimedBy.text = "";

            disabledMask.enabled = disabled;
            tComplexity.text = "";
            special = 5;
        }

        public void setToFollow(World world, UA target)
        {
            title.text = "Follow " + target.getName();
            icon.sprite = target.getPortraitForeground();

            tStats.text = "";
            tDanger.text = "";

            backColour.color = new Color(0f, 0.5f, 0.5f);
            claimedBy.text = "";

            disabledMask.enabled = false;
            tComplexity.text = "";

            special = 6;
            this.target = target;
        }

        /// <summary>
        /// Raze and drive back show 0 profile gain and the menace value from the map parameters;
        /// the settlement itself is not stored on the button.
        /// </summary>
        public void setToRazeSettlement(World world, Settlement settlement)
        {
            special = 1;
            title.text = "Raze " + settlement.getName();
            icon.sprite = world.iconStore.raze;

            tStats.text = "0\n" + world.map.param.um_menaceGainFromRaze.ToString();
            tDanger.text = "";

            backColour.color = new Color(0.8f, 0F, 0f);
            claimedBy.text = "";

            disabledMask.enabled = false;
            tComplexity.text = "";
        }


        public void setToDriveBack(World world, UA ua)
        {
            special = 2;
            title.text = "Drive Back " + ua.getName();
            icon.sprite = ua.getPortraitForeground();

            tStats.text = "0\n" + ua.map.param.um_menaceFromDriveBack.ToString() ;
            tDanger.text = "";

            backColour.color = new Color(0.5f, 0f, 0f);
            claimedBy.text = "";

            disabledMask.enabled = false;
            tComplexity.text = "";
        }


        /// <summary>
        /// The attacked army goes into targetUM, not target.
        /// </summary>
        public void setToBattle(World world, UM ua)
        {
            special = 3;
            title.text = "Attack " + ua.getName();
            targetUM = ua;
            icon.sprite = ua.getPortraitForeground();

            tStats.text = "";
            tDanger.text = "";

            backColour.color = new Color(0.75f, 0f, 0f);
            claimedBy.text = "";

            disabledMask.enabled = false;
            tComplexity.text = "";
        }
    }
}
