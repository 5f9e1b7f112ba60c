/*
 * Fills the side panel that describes one action an agent or an army could take: its title, icon,
 * background colour, description, restriction text and its stats lines. Each of the two setTo
 * overloads takes an optional challenge, an optional target unit and an integer special code, and
 * chooses the text from whichever of these is set. Challenges get figures computed from the
 * challenge itself, while targeted and special actions get fixed descriptions. Fields that a
 * chosen branch does not assign keep whatever an earlier call wrote into them.
 */
using Assets.Code;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code
{
    public class UISideChallengeDetails : MonoBehaviour
    {
        public Text title;
        public Text tStats;
        public Text tComplexity;
        public Text tProgressReasons;
        public Text tDesc;
        public Text tRestriction;

        public Image icon;
        public Image iconBack;
        public Image backColour;

		/// <summary>
		/// Agent overload; exactly one of three branches runs, by priority: a non-null challenge
		/// wins, otherwise a non-null target selects among codes 0, 1, 2, 3 and 6, and only when
		/// both are null are codes 4 and 5 read. A code that matches no branch leaves the panel
		/// partly or wholly as it was.
		/// </summary>
		public void setTo(World world, Challenge pr, UA attTarget, UA ua, int special)
        {
			if (pr != null)
			{
				title.text = pr.getName();
				icon.sprite = pr.getSprite();

				// barLoss starts as the raw complexity and becomes the number of turns needed once
				// a positive rate is known, e.g. complexity 50 at 12 per turn gives ceil(4.17) = 5
				// turns. With a rate of zero or less it stays the raw complexity, so the third
				// complexity line then repeats the first.
				double barLoss = pr.getComplexityAfterDifficulty();
				List<ReasonMsg> reasons = new List<ReasonMsg>();
				// The reasons list is handed to getProgressPerTurn, and whatever entries it holds
				// afterwards are listed line by line in tProgressReasons below.
				double progPerTurn = pr.getProgressPerTurn(ua, reasons);
				if (progPerTurn > 0)
				{
					barLoss = Math.Ceiling(barLoss / progPerTurn);
				}

				// Three newline-separated values: completion profile, completion menace after
				// difficulty, and the XP this particular agent would gain.
				tStats.text = pr.getCompletionProfile().ToString() + "\n" + pr.getCompletionMenaceAfterDifficulty().ToString() +"\n"+ pr.getXPGain(ua);

				// Casting to int truncates, so a rate of 12.9 per turn is shown as 12, while the
				// turn count above was already rounded up before the cast.
				tComplexity.text = ((int)pr.getComplexityAfterDifficulty()).ToString() + "\n" + ((int)progPerTurn).ToString() + "\n" + ((int)barLoss).ToString();

				tProgressReasons.text = "";
				foreach (ReasonMsg msg in reasons)
				{
					// Each contribution becomes one line of the form "msg +value", with the value
					// truncated to an integer.
					tProgressReasons.text += msg.msg + " +" + ((int)msg.value).ToString() + "\n";
				}
				tDesc.text = pr.getDesc();
				tRestriction.text = pr.getRestriction();
				// Background colour is picked by the challenge's stat type; a type not among these
				// five leaves the previous colour in place.
				if (pr.getChallengeType() == Challenge.challengeStat.COMMAND)
				{
					backColour.color = new Color(0.2f, 0.7f, 0.2f);
				}
				else if (pr.getChallengeType() == Challenge.challengeStat.INTRIGUE)
				{
					backColour.color = new Color(0.6f, 0f, 0.7f);
				}
				else if (pr.getChallengeType() == Challenge.challengeStat.LORE)
				{
					backColour.color = new Color(0.2f, 0.2f, 0.7f);
				}
				else if (pr.getChallengeType() == Challenge.challengeStat.MIGHT)
				{
					backColour.color = new Color(0.6f, 0.3f, 0.3f);
				}
				else if (pr.getChallengeType() == Challenge.challengeStat.OTHER)
				{
					backColour.color = new Color(0.5f, 0.5f, 0.5f);
				}
			} else if (attTarget != null)
			{
				// Target branches take the title and both portrait layers from the target unit and
				// clear the stats, complexity and reason fields, except for Rob, which shows its
				// fixed gains.
				if ( special == 0) 
				{
					title.text = "Attack "+attTarget.getName();
						icon.sprite = attTarget.getPortraitForeground();
						iconBack.sprite = attTarget.getPortraitBackground();
						tDesc.text = "Attack "+attTarget.getName()+" starting a combat between the two agents. The attacker strikes first, then the defender, then the attacker's minions, then the defender's minions. Menace and profile gain are dependent on decisions made after victory, but will be high.";
						tRestriction.text = "";
						backColour.color = new Color(1f, 0f, 0f);
						tStats.text = "";
						tComplexity.text = "";
						tProgressReasons.text = "";
				} else
				if (special == 1) 
				{
					title.text = "Disrupt "+attTarget.getName();
					icon.sprite = attTarget.getPortraitForeground();
					iconBack.sprite = attTarget.getPortraitBackground();
					tDesc.text = "Disrupt "+attTarget.getName()+" ruining their current task, and forcing them to begin a new action (they may well simply begin the same task again). Cannot be used on heroes who are higher level than the agent.";
						tRestriction.text = "";
						backColour.color = new Color(1f, 0.7f, 0f);
						tStats.text = "";
						tComplexity.text = "";
						tProgressReasons.text = "";
				} else 
					if (special == 2) 
				{
					title.text = "Trade "+attTarget.getName();
					icon.sprite = attTarget.getPortraitForeground();
					iconBack.sprite = attTarget.getPortraitBackground();
					tDesc.text = "Trade with "+attTarget.getName()+" allowing you to exchange items and gold with them.";
						tRestriction.text = "";
						backColour.color = new Color(0.7f, 0.7f, 0f);
						tStats.text = "";
						tComplexity.text = "";
						tProgressReasons.text = "";
				} else 
					if (special == 3) 
				{
					title.text = "Rob "+attTarget.getName();
					icon.sprite = attTarget.getPortraitForeground();
					iconBack.sprite = attTarget.getPortraitBackground();
					tDesc.text = "Rob "+attTarget.getName()+" allowing you to exchange items and gold with them (including forcing them to acquire cursed items they cannot easily drop).";
						// Rob is the only targeted action here with a restriction line and with
						// stats, which come from map parameters rather than from the target.
						tRestriction.text = "Cannot be used on heroes who are equal to or higher level than the agent. 5 turn cooldown.";
						backColour.color = new Color(1f, 0f, 0.7f);
						// Profile gain then menace gain, in the same two-line order that
						// challenges use.
						tStats.text = attTarget.map.param.ua_robProfileGain.ToString()+"\n"+attTarget.map.param.ua_robMenaceGain.ToString();
						tComplexity.text = "";
						tProgressReasons.text = "";
				} else 
				
					if (special == 6) 
				{
					title.text = "Follow "+attTarget.getName();
					icon.sprite = attTarget.getPortraitForeground();
					iconBack.sprite = attTarget.getPortraitBackground();
					tDesc.text = "Causes this unit to try to follow "+attTarget.getName()+", moving to their location whenever they move";
						tRestriction.text = "";
						backColour.color = new Color(0.0f, 0.5f, 0.5f);
						tStats.text = "";
						tComplexity.text = "";
						tProgressReasons.text = "";
				}
			} else
			{
				// Description and restriction are cleared before the code is tested, so an
				// unmatched code leaves the panel with empty description lines but older title and
				// stats.
				tDesc.text = "";
				tRestriction.text = "";
				if (special == 4) 
				{
					title.text = "Drop Item Cache";
					// Location-level actions have no target, so their icons come from the world's
					// shared icon and texture stores.
					icon.sprite = world.iconStore.itemCache;
					iconBack.sprite = world.iconStore.standardBack;
					tDesc.text = "Forms an item cache at this location, allowing you to store items and gold, in a form which allows them to be picked up by this or other agents via brief challenge. Heroes within one location-link distance might stumble upon the item cache and take its contents for themselves.";
					tRestriction.text = "";
					backColour.color = new Color(0.7f, 0.7f, 0.7f);
					tStats.text = "";
					tComplexity.text = "";
					tProgressReasons.text = "";
				} else
				if (special == 5) 
				{
					title.text = "Dismiss Minions";
						icon.sprite = world.textureStore.minion_goblin;
						iconBack.sprite = world.iconStore.standardBack;
						tDesc.text = "Opens the minion dismissal screen, allowing to you dismiss one or more minions";
						tRestriction.text = "";
						backColour.color = new Color(0.5f, 1f, 0.5f);
						tStats.text = "";
						tComplexity.text = "";
						tProgressReasons.text = "";
				}
				
			}
		
		}


		/// <summary>
		/// Army overload; unlike the agent version, the special checks below run after the
		/// challenge block rather than instead of it, so a code of 1, 2 or 3 overwrites the
		/// challenge text even when a challenge is given.
		/// </summary>
		public void setTo(World world, Challenge pr, UM attTarget, UM ua, int special)
		{
			if (pr != null)
			{
				title.text = pr.getName();
				icon.sprite = pr.getSprite();

				double barLoss = pr.getComplexityAfterDifficulty();
				List<ReasonMsg> reasons = new List<ReasonMsg>();
				double progPerTurn = pr.getProgressPerTurn(ua, reasons);
				if (progPerTurn > 0)
				{
					barLoss = Math.Ceiling(barLoss / progPerTurn);
				}

				// The third line is left blank where the agent version shows XP gain, keeping the
				// same three-line layout.
				tStats.text = pr.getCompletionProfile().ToString() + "\n" + pr.getCompletionMenaceAfterDifficulty().ToString() + "\n ";

				tComplexity.text = ((int)pr.getComplexityAfterDifficulty()).ToString() + "\n" + ((int)progPerTurn).ToString() + "\n" + ((int)barLoss).ToString();

				tProgressReasons.text = "";
				foreach (ReasonMsg msg in reasons)
				{
					tProgressReasons.text += msg.msg + " +" + ((int)msg.value).ToString() + "\n";
				}
				tDesc.text = pr.getDesc();
				tRestriction.text = pr.getRestriction();
				if (pr.getChallengeType() == Challenge.challengeStat.COMMAND)
				{
					backColour.color = new Color(0.2f, 0.7f, 0.2f);
				}
				else if (pr.getChallengeType() == Challenge.challengeStat.INTRIGUE)
				{
					backColour.color = new Color(0.6f, 0f, 0.7f);
				}
				else if (pr.getChallengeType() == Challenge.challengeStat.LORE)
				{
					backColour.color = new Color(0.2f, 0.2f, 0.7f);
				}
				else if (pr.getChallengeType() == Challenge.challengeStat.MIGHT)
				{
					backColour.color = new Color(0.6f, 0.3f, 0.3f);
				}
				else if (pr.getChallengeType() == Challenge.challengeStat.OTHER)
				{
					backColour.color = new Color(0.5f, 0.5f, 0.5f);
				}
			}

			// Codes 1 and 2 need no target; they draw on the world's icon store and map
			// parameters.
			if (special == 1)
			{
				title.text = "Raze Settlement";
					icon.sprite = world.iconStore.raze;
					iconBack.sprite = world.iconStore.standardBack;
					tDesc.text = "The settlement here will take damage to its defences each turn, in proportion to your army's HP, until it reaches 0, at which point it will be destroyed, and all population killed";
					tRestriction.text = "";
					backColour.color = new Color(0.6f, 0f, 0f);
					tStats.text = "";
					tComplexity.text = "";
					tProgressReasons.text = "";
			}

			if (special == 2)
			{
				title.text = "Drive Back";
				icon.sprite = world.iconStore.war;
				iconBack.sprite = world.iconStore.standardBack;

				tDesc.text = "Forces a hero or other single-character unit out of this location.";
				tRestriction.text = "";
				backColour.color = new Color(0.6f, 0f, 0f);
				// Drive Back reports zero profile and a menace value taken from the map
				// parameters.
				tStats.text = "0\n" + world.map.param.um_menaceFromDriveBack.ToString()+"\n";
				tComplexity.text = "";
				tProgressReasons.text = "";
			}

            // Code 3 reads the target's name and portraits, so the caller must pass a non-null
            // target with it.
            if (special == 3)
            {
                
                title.text = "Attack " + attTarget.getName();
                icon.sprite = attTarget.getPortraitForeground();
                iconBack.sprite = attTarget.getPortraitBackground();
                tDesc.text = "Attack " + attTarget.getName() + ", starting a battle. Battles may last many turns, and other armies may become involved";
                tRestriction.text = "";
                backColour.color = new Color(0.6f, 0f, 0f);
                tStats.text = "";
                tComplexity.text = "";
                tProgressReasons.text = "";
            }
            

		}

	}
}
