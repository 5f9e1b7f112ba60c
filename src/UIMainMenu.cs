using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// The main menu: the gods a game can be played as (the tutorial, the scenario and the map editor are
    /// gods too), key bindings, mods and quit. A locked god says what unlocks it.
    /// </summary>
    public class UIMainMenu : MonoBehaviour
    {
        public UIMaster ui;
        public Text title;
        public RectTransform godList;
        public Text godTitle;
        public Text godFlavour;
        public Text godMechanics;
        public Text godDetails;
        public Image godPortrait;
        public Button bStart;
        public Button bLoad;
        public Button bKeyBindings;
        public Button bMods;
        public Button bQuit;

        public God chosen;

        public void populate()
        {
            foreach (Transform t in godList)
            {
                Destroy(t.gameObject);
            }
            title.text = "Choose a God";
            chosen = null;
            godTitle.text = "";
            godFlavour.text = "";
            godMechanics.text = "";
            godDetails.text = "";
            godPortrait.sprite = null;
            bStart.gameObject.SetActive(false);

            God[] gods = { new God_SimpleKing(), new God_Snake(), new God_LaughingKing(), new God_Vinerva(), new God_Ophanim(), new God_Mammon(), new God_ScenarioDarkEmpire(), new God_MapGen() };
            foreach (God god in gods)
            {
                Button entry = ui.world.prefabStore.button(godList, god.GetType().Name, god.getName());
                entry.onClick.AddListener(delegate { pick(god); });
            }
        }

        public void pick(God god)
        {
            ui.world.audioStore.playClick();
            if (!god.selectable())
            {
                ui.world.prefabStore.popMsg(god.lockMessage());
                return;
            }
            chosen = god;
            godTitle.text = god.getName();
            godFlavour.text = god.getDescFlavour();
            godMechanics.text = god.getDescMechanics();
            godDetails.text = god.getDetailedMechanics();
            godPortrait.sprite = god.getGodPortrait(ui.world);
            bStart.gameObject.SetActive(true);
        }

        /// <summary>
        /// On to the chosen god's game options; their start comes back to newGame.
        /// </summary>
        public void startGame()
        {
            ui.world.audioStore.playClick();
            gameObject.SetActive(false);
            ui.world.prefabStore.view<UIGameOptions>(ui.transform).setTo(chosen);
        }

        /// <summary>
        /// Makes the world for the god with the options, and shows its first turn: the panels, the map
        /// turned to the god's tomb, and the hints the start pops.
        /// </summary>
        public void newGame(God god, GameOptions options)
        {
            ui.clearMapView();

            Map map = new Map(ui.world, god, options);
            GraphicalMap.map = map;
            GraphicalMap.world = ui.world;
            map.gen();
            // The god's start placed its first agents after the overmind last counted them.
            map.overmind.calculateAgentsUsed();

            ui.setToGame();
        }

        public void loadGame()
        {
            ui.world.audioStore.playClick();
            PopupLoadGame popup = ui.world.prefabStore.view<PopupLoadGame>(ui.transform);
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.populate();
            ui.addBlocker(popup.gameObject);
        }

        public void keyBindings()
        {
            ui.world.audioStore.playClick();
            ui.world.prefabStore.popKeybinds();
        }

        public void mods()
        {
            ui.world.audioStore.playClickInfo();
            ui.world.prefabStore.popWorkshop();
        }

        public void quit()
        {
            Application.Quit();
        }
    }
}
