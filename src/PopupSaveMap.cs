using Assets.Code;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
/// <summary>
/// Writes commandList, one command per line, to saveFolder/&lt;name&gt;.mapsv.
/// </summary>
public class PopupSaveMap: MonoBehaviour {
	public Button bSave, bCancel;
	public InputField saveName;
	public UIMaster ui;
	public List<string> commandList = new List<string>(); //List of commands issued during this game
	public Text warningMsg;

	public void Update() {
		//Show warning message if we have special characters
		warningMsg.gameObject.SetActive(hasSpecialCharacters());
	}

	//Return true if the name has illegal characters in it
	public bool hasSpecialCharacters() {
		// Only ASCII letters in either case, digits and spaces pass. "Save 2" is accepted,
		// "my_save" is not, and an empty name is accepted.
		for(int n=0; n<saveName.text.Length; n++) {
			string str = saveName.text[n]+"";
			if(!"abcdefghijklmnopqrstuvwxyz0123456789 ".Contains(str.ToLower())) {
				return true;
			}
		}
		return false;
	}

	public void save() {
		//If we have special chars, bail
		if(hasSpecialCharacters()) {
			return;
		}
		
		var savename = saveName.text;
		if(savename=="") {
			// An empty name saves as "quicksave.mapsv".
			savename = "quicksave";
		}
		savename += ".mapsv";

		ui.world.audioStore.playClick();
		// The pop-up closes before the folder checks, so a failed save still closes it and reports
		// through popMsg instead.
		ui.removeBlocker(gameObject);

		//Make sure the savegame folder exists
		World world = ui.world;
		if(!World.checkSaveFolder()) {
			world.prefabStore.popMsg("Unable to locate directory "+World.saveFolder+". Saving cannot proceed without folder access. Aborting save.", true, false);
			return;
		}
		//Make sure we have write permissions
		if(!World.hasWritePermission(World.saveFolder)) {
			world.prefabStore.popMsg("Unable to write to directory "+World.saveFolder+". Saving cannot proceed without folder access. Aborting save.", true, false);
			return;
		}

		//Build our save path string
		string path = World.saveFolder+savename;

		//Make our commands into readable lines
		var lines = new string[commandList.Count];
		for(int n=0; n<commandList.Count; n++) { lines[n] = commandList[n]; }

		//Delete file at that location if it exists
		if(System.IO.File.Exists(path)) {
            World.Log("Overwriting old save: "+path);
            System.IO.File.Delete(path);
        }

		//Save to the target path
		System.IO.File.WriteAllLines(path, lines);
	}

	public void cancel() {
		ui.world.audioStore.playClick();
		ui.removeBlocker(gameObject);
	}
}
}
