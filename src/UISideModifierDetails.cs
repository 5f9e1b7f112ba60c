/*
 * Fills a small detail card (icon, background, title, description and a lower text field) from one
 * of several kinds of game object: a property, a monster action, a challenge shown as a quest or
 * as a challenge, an Action, or an AN. The quest, Action and AN versions fill the lower field with
 * rich-text lists of positive and negative tag names, built by appending "name, " for each tag and
 * then trimming the trailing separator.
 */
using Assets.Code;
using System;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code
{
    public class UISideModifierDetails : MonoBehaviour
    {
        public Text title;
        public Text desc;
        public Text crisis;

        public Image icon;
        public Image iconBack;
        public Image backColour;

        /// <summary>
        /// Properties supply their own crisis text for the lower field; the monster action version
        /// clears it.
        /// </summary>
        public void setTo(World world, Property property)
        {
            icon.sprite = property.getSprite(world);
            iconBack.sprite = world.iconStore.standardBack;
            title.text = property.getName();
            desc.text = property.getDesc();
            crisis.text = property.getCrisis();
        }
        public void setTo(World world, MonsterAction property)
        {
            icon.sprite = property.getIconFore();
            iconBack.sprite = world.iconStore.standardBack;
            title.text = property.getName();
            desc.text = property.getShortDesc();
            crisis.text = "";
        }
        /// <summary>
        /// Quest form of a challenge: the lower field holds a tag explanation followed by green
        /// positive and red negative tag lists.
        /// </summary>
        public void setToQuest(World world, Challenge property)
        {
            icon.sprite = property.getSprite();
            iconBack.sprite = world.iconStore.standardBack;
            title.text = property.getName();
            desc.text = property.getDesc();
            string text = "Tags drive character decisions based on character preferences. Hover portraits for preferences. Motivations visible to the right.\n";
            text += "Positive Tags {<color=#00ff00ff> ";
            foreach (int tag in property.getPositiveTags())
            {
                text += Tags.getName(tag) + ", ";
            }
            // Trimming runs in two steps: drop the final character, then drop a trailing comma if
            // one is left. Tags A and B give "A, B, " then "A, B," then "A, B". With no tags the
            // text ends in "> ", which becomes ">" and is kept, so the list prints as an empty
            // pair of braces.
            text = text.Substring(0, text.Length - 1);
            if (text[text.Length - 1] == ',')
            {
                text = text.Substring(0, text.Length - 1);
            }
            text += "</color>}\n";

            text += "Negative Tags {<color=red> ";
            foreach (int tag in property.getNegativeTags())
            {
                text += Tags.getName(tag) + ", ";
            }
            text = text.Substring(0, text.Length - 1);
            if (text[text.Length - 1] == ',')
            {
                text = text.Substring(0, text.Length - 1);
            }
            text += "</color>}";

            crisis.text = text;
        }
        /// <summary>
        /// Challenge form: restriction text plus an XP figure requested with no agent, rather than
        /// the tag lists.
        /// </summary>
        public void setToChallenge(World world, Challenge property)
        {
            icon.sprite = property.getSprite();
            iconBack.sprite = world.iconStore.standardBack;
            title.text = property.getName();
            desc.text = property.getDesc();
            crisis.text = property.getRestriction() + "\n\nXP Gain: "+property.getXPGain(null);
        }
        /// <summary>
        /// Same layout as the quest version, with the background icon taken from the action itself
        /// instead of the standard back.
        /// </summary>
        public void setTo(World world, Action act)
        {
            icon.sprite = act.getIconFore();
            iconBack.sprite = act.getIconBack();
            title.text = act.getName();
            desc.text = act.getShortDesc();
            string text = "Tags drive character decisions based on character preferences. Hover portraits for preferences. Motivations visible to the right.\n";
            text += "Positive Tags {<color=#00ff00ff> ";
            foreach (int tag in act.getPositiveTags())
            {
                text += Tags.getName(tag) + ", ";
            }
            text = text.Substring(0, text.Length - 1);
            if (text[text.Length - 1] == ',')
            {
                text = text.Substring(0, text.Length - 1);
            }
            text += "</color>}\n";

            text += "Negative Tags {<color=red> ";
            foreach (int tag in act.getNegativeTags())
            {
                text += Tags.getName(tag) + ", ";
            }
            text = text.Substring(0, text.Length - 1);
            if (text[text.Length - 1] == ',')
            {
                text = text.Substring(0, text.Length - 1);
            }
            text += "</color>}";

            crisis.text = text;
        }

        /// <summary>
        /// Identical to the Action version except that the tag lists come from getTagsPositive and
        /// getTagsNegative.
        /// </summary>
        public void setTo(World world, AN act)
        {
            icon.sprite = act.getIconFore();
            iconBack.sprite = act.getIconBack();
            title.text = act.getName();
            desc.text = act.getShortDesc();
            string text = "Tags drive character decisions based on character preferences. Hover portraits for preferences. Motivations visible to the right.\n";
            text += "Positive Tags {<color=#00ff00ff> ";
            foreach (int tag in act.getTagsPositive())
            {
                text += Tags.getName(tag) + ", ";
            }
            text = text.Substring(0, text.Length - 1);
            if (text[text.Length - 1] == ',')
            {
                text = text.Substring(0, text.Length - 1);
            }
            text += "</color>}\n";

            text += "Negative Tags {<color=red> ";
            foreach (int tag in act.getTagsNegative())
            {
                text += Tags.getName(tag) + ", ";
            }
            text = text.Substring(0, text.Length - 1);
            if (text[text.Length - 1] == ',')
            {
                text = text.Substring(0, text.Length - 1);
            }
            text += "</color>}";

            crisis.text = text;
        }
    }
}
