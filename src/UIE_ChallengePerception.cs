/*
 * Shows one entry in a unit's list of perceived tasks, taken from a SortableTaskBlock. The entry
 * is an attack, disrupt or guard target unit, or a challenge, shown with its name, location,
 * portrait or icon, a coloured background and the task's motivation score. setTo picks the first
 * of attack, disrupt, guard and challenge that is set, and throws if none are. clickGOTO pans the
 * map to the same kinds of target, but checks the challenge first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_ChallengePerception : MonoBehaviour
    {
        public Text title;
        public Image backColour;
        public Image iconBack;
        public Image icon;
        public Button button;
        public Challenge challenge;
        public Text tUtility;
        public Text tLoc;
        /// <summary>
        /// Kept so that clickGOTO can find the location later; setTo must run before any click.
        /// </summary>
        public UIScroll_Unit.SortableTaskBlock srt;

        public void setTo(World world, UIScroll_Unit.SortableTaskBlock srt)
        {
            this.srt = srt;

            // Only one kind is displayed: attack wins over disrupt, disrupt over guard, and guard
            // over challenge, whatever else the block holds.
            if (srt.unitToAttack != null)
            {
                title.text = "ATTACK: " + srt.unitToAttack.getName();
                tLoc.text = srt.unitToAttack.location.getName(true);

                iconBack.sprite = srt.unitToAttack.getPortraitBackground();
                icon.sprite = srt.unitToAttack.getPortraitForeground();

                // Truncates the utility to one decimal, toward zero: 3.78 becomes 37.8, then 37,
                // then 3.7, and -1.25 becomes -1.2.
                double thing = ((int)(srt.utility * 10d)) / 10d;
                tUtility.text = "Motivation: " + thing;

                backColour.color = new Color(1f, 0f, 0f);
            }
            else if (srt.unitToDisrupt != null)
            {
                title.text = "DISRUPT: " + srt.unitToDisrupt.getName();
                tLoc.text = srt.unitToDisrupt.location.getName(true);

                iconBack.sprite = srt.unitToDisrupt.getPortraitBackground();
                icon.sprite = srt.unitToDisrupt.getPortraitForeground();

                double thing = ((int)(srt.utility * 10d)) / 10d;
                tUtility.text = "Motivation: " + thing;

                backColour.color = new Color(1f, 0.75f, 0.25f);
            }
            else if (srt.unitToGuard != null)
            {
                title.text = "GUARD: " + srt.unitToGuard.getName();
                tLoc.text = srt.unitToGuard.location.getName(true);

                iconBack.sprite = srt.unitToGuard.getPortraitBackground();
                icon.sprite = srt.unitToGuard.getPortraitForeground();

                double thing = ((int)(srt.utility * 10d)) / 10d;
                tUtility.text = "Motivation: " + thing;

                backColour.color = new Color(0.25f, 1f, 0.25f);
            }
            else if (srt.challenge != null)
            {
                // Only this branch fills the challenge field; the unit branches leave it as it was
                // before.
                challenge = srt.challenge;
                title.text = srt.challenge.getName();

                tLoc.text = srt.challenge.location.getName(true);

                // Challenges have no portrait background, so the back layer gets a clear sprite
                // and only the challenge icon shows.
                iconBack.sprite = world.textureStore.clear;
                icon.sprite = srt.challenge.getSprite();

                double thing = ((int)(srt.utility * 10d)) / 10d;
                tUtility.text = "Motivation: " + thing;

                if (srt.challenge.getChallengeType() == Challenge.challengeStat.COMMAND)
                {
                    backColour.color = new Color(0.2f, 0.7f, 0.2f);
                }
                else if (srt.challenge.getChallengeType() == Challenge.challengeStat.INTRIGUE)
                {
                    backColour.color = new Color(0.6f, 0f, 0.7f);
                }
                else if (srt.challenge.getChallengeType() == Challenge.challengeStat.LORE)
                {
                    backColour.color = new Color(0.2f, 0.2f, 0.7f);
                }
                else if (srt.challenge.getChallengeType() == Challenge.challengeStat.MIGHT)
                {
                    backColour.color = new Color(0.6f, 0.3f, 0.3f);
                }
                else if (srt.challenge.getChallengeType() == Challenge.challengeStat.OTHER)
                {
                    backColour.color = new Color(0.5f, 0.5f, 0.5f);
                }
            }
            else
            {
                // A block with no target of any kind raises an error instead of being shown empty.
                throw new System.Exception("Task perception failed to find anything to describe");
            }
        }

        /// <summary>
        /// Pans to the location of whatever the stored block names. If the block holds both a
        /// challenge and a unit, this goes to the challenge even though setTo displayed the unit;
        /// with nothing set, it does nothing.
        /// </summary>
        public void clickGOTO()
        {
            if (srt.challenge != null)
            {
                GraphicalMap.panTo(srt.challenge.location.hex);
            }
            else if(srt.unitToAttack != null)
            {
                GraphicalMap.panTo(srt.unitToAttack.location.hex);
            }
            else if(srt.unitToDisrupt != null)
            {
                GraphicalMap.panTo(srt.unitToDisrupt.location.hex);
            }
            else if(srt.unitToGuard != null)
            {
                GraphicalMap.panTo(srt.unitToGuard.location.hex);
            }
        }
    }
}
