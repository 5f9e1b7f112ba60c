/*
 * Shows a social group's name and flag: setTo chooses the first flag's border and fill sprites for
 * societies and the second flag's for other groups, then tints the fill and sigil with the group's
 * two colours.
 */
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
public class PopupNationTag : MonoBehaviour {
	public Text words;
	public Image flagBorder;
	public Image flagBack;
	public Image flagSigil;
	public GameObject masterHider;

	public void setTo(SocialGroup soc) {
		words.text = soc.getName();
		if(soc is Society) {
			flagBorder.sprite = soc.map.world.textureStore.flag1Back;
			flagBack.sprite = soc.map.world.textureStore.flag1Fore;
		}
		else {
			flagBorder.sprite = soc.map.world.textureStore.flag2Back;
			flagBack.sprite = soc.map.world.textureStore.flag2Fore;
		}
		flagBack.color = soc.color;
		// flagSigil is an index straight into the shared sigil array.
		flagSigil.sprite = soc.map.world.textureStore.flagSigils[soc.flagSigil];
		flagSigil.color = soc.color2;
	}
}
}
