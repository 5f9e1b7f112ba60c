/*
 * Fills a popup that pairs a message with one or two game objects, A and B, each shown as a unit,
 * location, person or social group with a title and either a portrait, a location sprite or a
 * flag. setTo must run first: it stores both objects and the message type in fields that the
 * button handlers read later. dismissAgentA and dismissAgentB pan the map to their object and may
 * select it before closing. dismissNoRepeats adds the message type to the map's suppressed set and
 * destroys queued popups of that type. Each dismiss path ends with ui.removeBlocker on this popup.
 */
using Assets.Code;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
public class PopupMsgUnified: MonoBehaviour, UI_Dismissable {
	public Text title;
	public Text text;
	public Text agentATitle, agentBTitle;
	public Text dismissTypeText;
	public Button bDismiss, bDismissAgentA, bDismissAgentB;
	public UIMaster ui;
	/// <summary>
	/// Kept from setTo so the dismiss handlers know where to pan; objB may be null.
	/// </summary>
	public object objA, objB;
	public Image agentAIcon, agentBIcon;
	public Image agentAStrikethrough, agentBStrikethrough;
	public Image agentAIconBack, agentBIconBack;
	public Image locationIconA, locationIconB;
	public GameObject iconBoxA, iconBoxB; 
	public GameObject goToButtonB;
	//Nation A
	public GameObject flag1;
	public Image flag1Border;
	public Image flag1Back;
	public Image flag1Sigil;
	//Nation B
	public GameObject flag2;
	public Image flag2Border;
	public Image flag2Back;
	public Image flag2Sigil;

	/// <summary>
	/// Matched against other queued popups in dismissNoRepeats and added to the map's suppressed
	/// types there.
	/// </summary>
	public UnifiedMessage.messageType msgType;

	/// <summary>
	/// Object A must be a Unit, Location, Person or SocialGroup; object B may also be null, which
	/// hides its icon box and go-to button. Any other value throws. Branches only switch elements
	/// on or off and never restore them, so nothing here undoes what an earlier call hid.
	/// </summary>
	public void setTo(UnifiedMessage msg) {
		title.text = msg.title;
		object a = msg.objA;
		object b = msg.objB;
		// Stored before validation, so these fields are set even when a throw follows.
		objA = msg.objA;
		objB = msg.objB;
		msgType = msg.msgType;

		//Set UnitA
		if(a == null) {
			// Thrown after the title is set but before the message text is.
			throw new Exception("Nothing passed into unified message. Msg was "+msg.message);
		}

		text.text = msg.message;

		//If Unit
		if(a is Unit) {
			var unit = (Unit) a;
			agentATitle.text = unit.getName();
			agentAIcon.sprite = unit.getPortraitForeground();
			agentAIconBack.sprite = unit.getPortraitBackground();
			// Strikethrough alpha follows the person's shadow, e.g. shadow 0.5 gives a
			// half-visible overlay; units without a person and units of type UAE or UAEN_DeepOne
			// keep the overlay's existing colour.
			if(unit.person != null && !(unit is UAE) && !(unit is UAEN_DeepOne)) {
				agentAStrikethrough.color = new Color(1f, 1f, 1f, (float)unit.person.shadow);
			}
		} 
		//If Location
		else if(a is Location) {
			var loc = (Location) a;
			agentATitle.text = loc.getName(true);
			// A location replaces the portrait box with a single location sprite.
			iconBoxA.gameObject.SetActive(false);
			locationIconA.gameObject.SetActive(true);
			locationIconA.sprite = loc.getSprite();
		}
		//If Person
		else if(a is Person) {
			var person = (Person) a;
			agentATitle.text = person.getName();
			agentAIcon.sprite = person.getIconFore();
			agentAIconBack.sprite = person.getIconBack();
			if(person.unit != null && !(person.unit is UAE) && !(person.unit is UAEN_DeepOne)) {
				agentAStrikethrough.color = new Color(1f, 1f, 1f, (float)person.shadow);
			}
		} 
		//If Social Group
		else if(a is SocialGroup) {
			var soc = (SocialGroup) a;
			//If Society
			if(soc is Society && ((Society) soc).getSovreign() != null) {
				var sov = ((Society) soc).getSovreign();
				agentAIcon.sprite = sov.getIconFore();
				agentAIconBack.sprite = sov.getIconBack();
			}
			//If Organisation/Society lacking Sovreign
			else {
				// Only non-society groups get the second flag's border and fill sprites; a society
				// without a sovereign keeps whatever sprites the flag images already hold.
				if(!(a is Society)) {
                    flag1Border.sprite = soc.map.world.textureStore.flag2Back;
                    flag1Back.sprite = soc.map.world.textureStore.flag2Fore;
                }
				flag1.gameObject.SetActive(true);
				flag1Back.color = soc.color;
				flag1Sigil.color = soc.color2;
				// flagSigil is used directly as an index into the shared sigil array, so it must
				// lie within its bounds.
				flag1Sigil.sprite = soc.map.world.textureStore.flagSigils[soc.flagSigil];
				iconBoxA.gameObject.SetActive(false);
			}
			agentATitle.text = soc.getName();				
		}
		else {
			throw new Exception("Failure to build unified message for "+a);
		}

		//Set UnitB
		//If Unit
		if(b is Unit) {
			var unit = (Unit) b;
			agentBTitle.text = unit.getName();
			agentBIcon.sprite = unit.getPortraitForeground();
			agentBIconBack.sprite = unit.getPortraitBackground();
			if(unit.person != null && !(unit is UAE) && !(unit is UAEN_DeepOne)) {
				agentBStrikethrough.color = new Color(1f, 1f, 1f, (float)unit.person.shadow);
			}
		} 
		//If Location
		else if(b is Location) {
			var loc = (Location) b;
			agentBTitle.text = loc.getName(true);
			iconBoxB.gameObject.SetActive(false);
			locationIconB.gameObject.SetActive(true);
			locationIconB.sprite = loc.getSprite();
		}
		//If Person
		else if(b is Person) {
			var person = (Person) b;
			agentBTitle.text = person.getName();
			agentBIcon.sprite = person.getIconFore();
			agentBIconBack.sprite = person.getIconBack();
			if(person.unit != null && !(person.unit is UAE) && !(person.unit is UAEN_DeepOne)) {
				agentBStrikethrough.color = new Color(1f, 1f, 1f, (float)person.shadow);
			}
		} 
		//If Social Group
		else if(b is SocialGroup) {
			var soc = (SocialGroup) b;
			//If Society
			if(soc is Society && ((Society) soc).getSovreign() != null) {
				var sov = ((Society) soc).getSovreign();
				agentBIcon.sprite = sov.getIconFore();
				agentBIconBack.sprite = sov.getIconBack();
			}
			//If Organisation/Society lacking Sovreign
			else {
				if(!(b is Society)) {
					flag2Border.sprite = soc.map.world.textureStore.flag2Back;
                    flag2Back.sprite = soc.map.world.textureStore.flag2Fore;
				}
				flag2.gameObject.SetActive(true);
				flag2Back.color = soc.color;
				flag2Sigil.color = soc.color2;
				flag2Sigil.sprite = soc.map.world.textureStore.flagSigils[soc.flagSigil];
				iconBoxB.gameObject.SetActive(false);
			}
			agentBTitle.text = soc.getName();				
		}
		else if(b == null) {
			iconBoxB.gameObject.SetActive(false);
			goToButtonB.gameObject.SetActive(false);
		}
		else {
			throw new Exception("Failure to build unified message for "+b);
		}
		// Underscores in the enum name become spaces, e.g. a type named Agent_Died would read
		// Agent Died.
		dismissTypeText.text = "No longer show message of type:\n"+msgType.ToString().Replace('_', ' ');
	}

	/// <summary>
	/// Pans to object A and selects it where possible, then closes; an object of none of the four
	/// kinds just closes.
	/// </summary>
	public void dismissAgentA() {
		if(objA is Unit) {
			var unit = (Unit) objA;
			GraphicalMap.panTo(unit);
			// Selects the unit only while its location still lists it, so a unit no longer there
			// is panned to but left unselected.
			if(unit.location.units.Contains(unit)) {
				GraphicalMap.selectedUnit = unit;
			}
		}
		else if(objA is Location) {
			var loc = (Location) objA;
			GraphicalMap.panTo(loc);
			// Clears the unit selection so the hex becomes the selection.
			GraphicalMap.selectedUnit = null;
			GraphicalMap.selectedHex = loc.hex;
		}
		else if(objA is Person) {
			var person = (Person) objA;
			GraphicalMap.panTo(person.getLocation());
			GraphicalMap.selectedHex = person.getLocation().hex;
		}
		else if(objA is SocialGroup) {
			var soc = (SocialGroup) objA;
			GraphicalMap.panTo(soc.getCapitalHex());
		}
		ui.removeBlocker(gameObject);
	}

	/// <summary>
	/// Same steps as dismissAgentA for objB; with a null objB no branch matches and it only closes.
	/// </summary>
	public void dismissAgentB() {
		if(objB is Unit) {
			var unit = (Unit) objB;
			GraphicalMap.panTo(unit);
			if(unit.location.units.Contains(unit)) {
				GraphicalMap.selectedUnit = unit;
			}
		}
		else if(objB is Location) {
			var loc = (Location) objB;
			GraphicalMap.panTo(loc);
			GraphicalMap.selectedUnit = null;
			GraphicalMap.selectedHex = loc.hex;
		}
		else if(objB is Person) {
			var person = (Person) objB;
			GraphicalMap.panTo(person.getLocation());
			GraphicalMap.selectedHex = person.getLocation().hex;
		}
		else if(objB is SocialGroup) {
			var soc = (SocialGroup) objB;
			GraphicalMap.panTo(soc.getCapitalHex());
		}
		ui.removeBlocker(gameObject);
	}

	public void dismiss() {
		ui.removeBlocker(gameObject);
	}

	/// <summary>
	/// Matching popups are collected first and removed in a second loop, so blockerQueue is not
	/// changed while it is being enumerated.
	/// </summary>
	public void dismissNoRepeats() {
		ui.world.map.suppressedMessageTypes.Add(msgType);
		//Remove messages of this kind from the queue
		var toRemove = new List<GameObject>();
		foreach(var blocker in ui.blockerQueue) {
			var popup = blocker.GetComponent<PopupMsgUnified>();
			// Queued blockers without this component are left in the queue.
			if(popup != null) {
				if(popup.msgType == msgType) {
					toRemove.Add(blocker);
				}
			} 
		}
		foreach(var blocker in toRemove) {
			ui.blockerQueue.Remove(blocker);
			Destroy(blocker);
		}
		// This popup itself is closed through removeBlocker, not destroyed here.
		ui.removeBlocker(gameObject);
	}

	/// <summary>
	/// A key press acts as the plain dismiss, with no panning or suppression.
	/// </summary>
	public void dismissKeyHit() {
		dismiss();
	}

}
}
