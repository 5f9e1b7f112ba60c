/*
 * Shows a one-shot summary of a finished army battle; setup builds all of it from the battle
 * object in a single pass. The title uses the location of the first attacking unit, and the
 * command advantage is shown as a signed percentage. The battle messages form a separated list.
 * Commanders and fighting units are listed in four columns, with any persons leading units added
 * under the commander columns. An effect panel for each side is hidden when that side has no
 * effect. Closing, by button or key through the dismissable interface, removes the popup via the
 * UI master.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

namespace Assets.Code {
    public class PopupBattleArmy : MonoBehaviour, UI_Dismissable {
        public Text commandAdvantage;
        public TMP_Text title;
        public Button bDismiss;
        public UIMaster ui;

        public GameObject col_msgs;
        public GameObject col_catts;
        public GameObject col_cdefs;
        public GameObject col_atts;
        public GameObject col_defs;

        public GameObject effectAtt;
        public Text effectAttTitle;
        public Text effectAttDesc;
        public Image effectAttIcon;

        public GameObject effectDef;
        public Text effectDefTitle;
        public Text effectDefDesc;
        public Image effectDefIcon;

        public void setup(BattleArmy battle) {
            title.text = "Battle of " + battle.attackers[0].location.getName(true);
            // The advantage is scaled to a percentage and truncated toward zero by the int cast.
            // For example, 0.257 becomes 25, and -0.004 becomes 0.
            int advAtt = (int)((battle.computeAdvantage()*100));
            // A positive value favours the attackers and is shown as is. For example, 25 reads
            // "Command Advantage: Attackers" then "25%".
            if (advAtt>0) {
                commandAdvantage.text = "Command Advantage: Attackers\n" + advAtt + "%";
            } else if(advAtt<0) {
                // A negative value favours the defenders. Its sign is flipped so the percentage
                // shows as positive, so -12 reads as Defenders 12%.
                commandAdvantage.text = "Command Advantage: Defenders\n" + (-advAtt) + "%";
            } else {
                // Only a value that truncates to exactly 0 reaches this text.
                commandAdvantage.text = "No Command Advantage";
            }
            //Messages
            foreach(string s in battle.messages) {
                // Each message is one text line followed by a separator line, so the list ends
                // with a separator too.
                GameObject prefab = Instantiate(ui.world.prefabStore.textLine, col_msgs.transform);
                Text text = prefab.GetComponent<Text>();
                text.text = s;
                // The separator reuses the prefab variable, and its component is not read.
                prefab = Instantiate(ui.world.prefabStore.uieSeperatorLine, col_msgs.transform);
            }
            // Commanders in attComs and defComs are listed first with their command stat in green.
            // Leading persons of units are appended to the same columns further down.
            foreach(UA ua in battle.attComs) {
                GameObject prefab = Instantiate(ui.world.prefabStore.uieHeroViewer, col_catts.transform);
                UIE_HeroViewer hv = prefab.GetComponent<UIE_HeroViewer>();
                hv.task.text = "Command: " + ua.getStatCommand();
                hv.task.color = new Color(0f, 0.7f, 0f);
                hv.icon.sprite = ua.getPortraitForeground();
                hv.back.sprite = ua.getPortraitBackground();
                hv.title.text = ua.getName();
            }
            foreach (UA ua in battle.defComs) {
                GameObject prefab = Instantiate(ui.world.prefabStore.uieHeroViewer, col_cdefs.transform);
                UIE_HeroViewer hv = prefab.GetComponent<UIE_HeroViewer>();
                hv.task.text = "Command: " + ua.getStatCommand();
                hv.task.color = new Color(0f, 0.7f, 0f);
                hv.icon.sprite = ua.getPortraitForeground();
                hv.back.sprite = ua.getPortraitBackground();
                hv.title.text = ua.getName();
            }
            foreach (UM um in battle.attackers) {
                GameObject prefab = Instantiate(ui.world.prefabStore.uieHeroViewer, col_atts.transform);
                UIE_HeroViewer hv = prefab.GetComponent<UIE_HeroViewer>();
                // Hit points set the label colour along a red-to-green scale. For example, hp 30
                // of maxHp 40 gives fac 0.75 and colour (0.25, 0.75, 0), while full health is pure
                // green. The float conversion keeps the ratio fractional.
                float fac = (float)um.maxHp;
                fac = um.hp / fac;
                // The same fraction is used for both the red and green parts, so they always sum
                // to 1.
                hv.task.color = new Color(1f-fac, fac, 0f);
                hv.task.text = um.hp + "/" + um.maxHp;
                hv.icon.sprite = um.getPortraitForeground();
                hv.back.sprite = um.getPortraitBackground();
                hv.title.text = um.getName();
            }
            foreach (UM um in battle.defenders) {
                GameObject prefab = Instantiate(ui.world.prefabStore.uieHeroViewer, col_defs.transform);
                UIE_HeroViewer hv = prefab.GetComponent<UIE_HeroViewer>();
                float fac = (float)um.maxHp;
                fac = um.hp / fac;
                hv.task.color = new Color(1f - fac, fac, 0f);
                hv.task.text = um.hp + "/" + um.maxHp;
                hv.icon.sprite = um.getPortraitForeground();
                hv.back.sprite = um.getPortraitBackground();
                hv.title.text = um.getName();
            }
            foreach (UM um in battle.attackers) {
                // Units with no person add nothing here. Those with one show the person's command,
                // icons and name under the commander column for their side.
                if (um.person != null) {
                    GameObject prefab = Instantiate(ui.world.prefabStore.uieHeroViewer, col_catts.transform);
                    UIE_HeroViewer hv = prefab.GetComponent<UIE_HeroViewer>();
                    hv.task.text = "Command: " + um.person.getStatCommand();
                    hv.task.color = new Color(0f, 0.7f, 0f);
                    hv.icon.sprite = um.person.getIconFore();
                    hv.back.sprite = um.person.getIconBack();
                    hv.title.text = um.person.getName();
                }
            }
            foreach (UM um in battle.defenders) {
                if (um.person != null) {
                    GameObject prefab = Instantiate(ui.world.prefabStore.uieHeroViewer, col_cdefs.transform);
                    UIE_HeroViewer hv = prefab.GetComponent<UIE_HeroViewer>();
                    hv.task.text = "Command: " + um.person.getStatCommand();
                    hv.task.color = new Color(0f, 0.7f, 0f);
                    hv.icon.sprite = um.person.getIconFore();
                    hv.back.sprite = um.person.getIconBack();
                    hv.title.text = um.person.getName();
                }
            }
            //Effects
            if(battle.attEffect == null) {
                // With no effect the panel is only hidden. The else branch fills the texts but
                // never activates the panel, so it stays as set in the scene.
                effectAtt.SetActive(false);
            } else {
                effectAttDesc.text = battle.attEffect.getShortDesc();
                effectAttIcon.sprite = battle.attEffect.getIconFore();
                effectAttTitle.text = battle.attEffect.getName();
            }
            if (battle.defEffect == null) {
                effectDef.SetActive(false);
            } else {
                effectDefDesc.text = battle.defEffect.getShortDesc();
                effectDefIcon.sprite = battle.defEffect.getIconFore();
                effectDefTitle.text = battle.defEffect.getName();
            }
        }

        public void dismiss() {
            ui.removeBlocker(gameObject);
        }

        public void dismissKeyHit() {
            // The key-based close goes through the same dismiss as the button, so both remove the
            // popup the same way.
            this.dismiss();
        }
    }
}
