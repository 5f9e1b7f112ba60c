/*
 * Shows one tutorial image picked by index from the texture store's tutorial list, playing a
 * click, and closes through the UI master's blocker removal.
 */
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
public class PopupTutorialMsg: MonoBehaviour {
	public Image img;
	public Text text;
	public Button bDismiss;
	public UIMaster ui;

	public void setTo(int i) {
		ui.world.audioStore.playClick();
		img.sprite = ui.world.textureStore.tutorialImages[i];
	}

	public void dismiss() {
		ui.removeBlocker(gameObject);
	}
}
}
