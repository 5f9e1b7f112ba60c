/*
 * Victory popup with two exits: back to the main menu, which removes the popup before switching,
 * or a plain close; both play a click.
 */
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
public class PopupVictory: MonoBehaviour {
	public Button bDismiss;
	public UIMaster ui;
	public Text text;
	public Image image;

	public void setMessage(string msg) {
		text.text = msg;
	}

	public void dismissMainMenu() {
		ui.world.audioStore.playClick();
		ui.removeBlocker(gameObject);
		ui.setToMainMenu();
	}

	public void dismiss() {
		ui.world.audioStore.playClick();
		ui.removeBlocker(gameObject);
	}
}
}
