/*
 * Reads the save folder once per populate call and turns each file into a button whose click calls
 * load with that file; load and dismiss both close the popup through the UIMaster's blocker, and
 * only load hands the file's name to the world.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// The saved games (.sv) in the save folder, newest first, each with the time it was saved; clicking one
    /// closes the list and loads it.
    /// </summary>
    public class PopupLoadGame : MonoBehaviour, UI_Dismissable
    {
        public UIMaster ui;
        public Text title;
        public RectTransform list;
        public Button bDismiss;

        public void populate()
        {
            title.text = "Load a Game";
            List<FileInfo> saves = new List<FileInfo>();
            if (Directory.Exists(World.saveFolder))
            {
                // With no folder, the list stays empty and the title below reports it.
                saves.AddRange(new DirectoryInfo(World.saveFolder).GetFiles("*.sv"));
            }
            // Compares b to a, so the order is descending: a file written at 11:00 comes before
            // one written at 10:00.
            saves.Sort(delegate (FileInfo a, FileInfo b) { return b.LastWriteTime.CompareTo(a.LastWriteTime); });
            if (saves.Count == 0)
            {
                title.text += "\nThere are no saved games in " + World.saveFolder;
            }
            foreach (FileInfo save in saves)
            {
                Button entry = ui.world.prefabStore.button(list, save.Name, save.Name + "\nSaved on: " + save.LastWriteTime.ToString());
                // The delegate captures this iteration's save, so each button loads its own file.
                entry.onClick.AddListener(delegate { load(save); });
            }
        }

        public void load(FileInfo save)
        {
            ui.world.audioStore.playActivate();
            ui.removeBlocker(gameObject);
            ui.world.load(save.Name);
        }

        public void dismiss()
        {
            ui.world.audioStore.playClick();
            ui.removeBlocker(gameObject);
        }

        public void dismissKeyHit()
        {
            dismiss();
        }
    }
}
