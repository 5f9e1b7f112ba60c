/*
 * Fills the left-hand panel for one army unit: name, hit points, menace, profile, nation flag,
 * current task and portrait. A challenge task also gets a progress line showing the rate per turn
 * and an estimate of turns left. setTo stores the unit in selected, and the See Battle handler
 * later reads it to open that unit's battle popup.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UILeftArmy : MonoBehaviour
    {
        public TMP_Text title;
        public World world;
        public Image personBack;
        public Image personPortrait;
        public Text textHp;
        public Text textProfile;
        public Text textMenace;
        public Text textTask;
        public Text textTaskProgress;
        public Text textNationName;
        public Image flagBorder;
        public Image flagBack;
        public Image flagSigil;

        public UM selected;
        public GameObject buttonSeeBattle;

        public void setTo(UM unit)
        {
            title.text = unit.getName();
            selected = unit;
            textHp.text = unit.hp + "/" + unit.maxHp;
            textMenace.text = (int)Math.Ceiling(unit.menace) + "";
            textProfile.text = (int)Math.Ceiling(unit.profile) + "";
            textNationName.text = unit.society.getName() + "";

            // A society that is a Society gets the first flag sprite pair, and any other society
            // type gets the second. Sigil and colours come from the society in both cases.
            if (unit.society is Society soc)
            {
                flagBorder.sprite = unit.map.world.textureStore.flag1Back;
                flagBack.sprite = unit.map.world.textureStore.flag1Fore;
            }
            else
            {
                flagBorder.sprite = unit.map.world.textureStore.flag2Back;
                flagBack.sprite = unit.map.world.textureStore.flag2Fore;
            }

            flagSigil.sprite = unit.map.world.textureStore.flagSigils[unit.society.flagSigil];
            flagSigil.color = unit.society.color2;
            flagBack.color = unit.society.color;

            textTaskProgress.text = "";
            if (unit.task == null)
            {
                textTask.text = "";
            }
            else
            {
                textTask.text = unit.task.getShort();
                if (unit.task is Task_PerformChallenge taskChallenge && unit is UM um)
                {
                    // The rate is truncated to one decimal place, not rounded. For example, 2.37
                    // becomes 23.7, then 23, then 2.3.
                    double weePerTurn = taskChallenge.challenge.getProgressPerTurn(um, null) * 10;
                    weePerTurn = (int)weePerTurn;
                    weePerTurn /= 10.0;

                    int turnsLeft = 0;
                    // A rate below 0.01 counts as stalled and is pinned to 100 turns, which also
                    // keeps the division below from using a zero or negative rate.
                    if (taskChallenge.challenge.getProgressPerTurn(um, null) < 0.01)
                    {
                        turnsLeft = 100;
                    }
                    else
                    {
                        // Remaining complexity is divided by the rate and rounded up. For example,
                        // complexity 50, progress 12 and rate 4 give 38/4 = 9.5, which becomes 10.
                        turnsLeft = (int)Math.Ceiling((taskChallenge.challenge.getComplexityAfterDifficulty() - taskChallenge.progress) / taskChallenge.challenge.getProgressPerTurn(um, null));
                    }

                    // Estimates above 100 turns display as "100+". The pinned value of exactly 100
                    // displays as "100".
                    string turnstring = "100+";
                    if (turnsLeft <= 100)
                    {
                        turnstring = turnsLeft + "";
                    }
                    textTaskProgress.text = "Progress: " + (Math.Floor(taskChallenge.progress)) + "/"+ Math.Ceiling(taskChallenge.challenge.getComplexityAfterDifficulty()) + " (+" + weePerTurn + " per Turn)" + "\n" +
                        "Turns Left: " + turnstring;
                }
            }

            personBack.sprite = unit.getPortraitBackground();
            personPortrait.sprite = unit.getPortraitForeground();
            // The button is visible only if the unit is in battle when setTo runs.
            buttonSeeBattle.SetActive(unit.task is Task_InBattle);
        }

        public void bSeeBattle()
        {
            // The task is checked again because it may have changed since setTo. This handler
            // relies on setTo having set selected.
            if (selected.task is Task_InBattle taskBattle)
            {
                world.prefabStore.popBattleArmy(taskBattle.battle);
            }
        }
    } 
}
