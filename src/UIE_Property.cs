/*
 * Fills one property row of the UI from a Property: its name, icon, charge and per-turn change,
 * both shown to one decimal, plus a text estimating how many turns remain until the charge reaches
 * a crisis threshold or falls to zero. setTo keeps a reference to the property and must be called
 * again to refresh the row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Property : MonoBehaviour
    {
        //Main parts of the UI that we'll be changing
        public Text title;
        public Text changeText;
        public Text resolutionText;
        public Image icon;

        // The property that this UI element will symbolize
        public Property property;

        //This should be called any time that this UI element needs updated
        public void setTo(World world, Property pr)
        {
            this.property = pr;

            this.title.text = pr.getName();
            // Multiplying by ten and casting truncates toward zero to one decimal place, e.g. a
            // charge of 37.46 becomes 374, then 37.4 after the division below; a deltaCharge of
            // -0.07 becomes 0 and counts as no change.
            int cc = (int)(pr.charge * 10);
            int dc = (int)(pr.deltaCharge * 10);
            double ct = cc;
            double dt = dc;
            ct /= 10;
            dt /= 10;
            changeText.text = ct.ToString() + "%\n" + dt.ToString() + "%";

            // Cleared first so the += branches below give the same result as assignment; when dt
            // is zero the text stays empty.
            resolutionText.text = "";
            if (dt > 0)
            {
                changeText.color = Color.green;
                //This implies that we're closer to a crisis
                if (pr.canTriggerCrisis())
                {
                    if (pr.charge < 100)
                    {
                        // Turns come from the truncated dt, not the raw deltaCharge, e.g. charge
                        // 37.46 with dt 1.2 gives 62.54 / 1.2 = 52.1, shown as 53 after
                        // Math.Ceiling.
                        double diff = 100 - pr.charge;
                        double turns = diff / dt;
                        if (turns > 100)
                        {
                            resolutionText.text += "Crisis in 100+ Turns";
                        }
                        else
                        {
                            resolutionText.text = "Crisis in " + ((int)Math.Ceiling(turns)).ToString() + " turns";
                        }
                    }
                    else if(pr.charge < 200)
                    {
                        // Between 100 and 200 the next threshold is 200; at 200 or more the crisis
                        // is reported as already in progress.
                        double diff = 200 - pr.charge;
                        double turns = diff / dt;
                        if (turns > 100)
                        {
                            resolutionText.text += "Major Crisis in 100+ Turns";
                        }
                        else
                        {
                            resolutionText.text = "Crisis in " + ((int)Math.Ceiling(turns)).ToString() + " turns";
                        }
                    }
                    else
                    {
                        resolutionText.text += "Crisis in progress";
                    }
                }
                else
                {
                    resolutionText.text = "";
                }
            }
            else if(dt < 0)
            {
                changeText.color = Color.red;
                // Turns until the charge reaches zero are the charge divided by the negative rate
                // with the sign flipped, e.g. charge 30 with dt -1.5 gives 20 turns.
                double turns = pr.charge;
                turns /= dt;
                turns *= -1;
                if(turns > 100)
                {
                    resolutionText.text += "Disappears 100+ Turns";
                }
                else
                {
                    resolutionText.text = "Disappears in " + ((int)Math.Ceiling(turns)).ToString() + " turns";
                }
            }
            icon.sprite = pr.getSprite(world);
        }
    }
}
