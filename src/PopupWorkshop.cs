/*
 * Workshop popup whose buttons play the info click and then either close it or open scroll lists
 * of subscribed or user-made mods through the prefab store.
 */
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
public class PopupWorkshop: MonoBehaviour {
	public UIMaster ui;
	public Button bDismiss;

	public void dismiss() {
		ui.world.audioStore.playClickInfo();
		ui.removeBlocker(gameObject);
	}

	public void showSubscribedMods() {
		ui.world.audioStore.playClickInfo();
		ui.world.prefabStore.popScrollSetSubscribedMods();
	}
	public void showUserMods() {
		ui.world.audioStore.playClickInfo();
		ui.world.prefabStore.popScrollSetUserMods();
	}
}
}
