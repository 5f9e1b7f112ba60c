/*
 * Shows the god's powers as a list with a detail panel. populate adds one UIE_GodPower row per
 * power to content. Each frame Update raycasts from the mouse and fills the title, flavour,
 * description and restriction from the row under the pointer, or clears them when no row is
 * hovered.
 */
using System.Collections.Generic;
using UnityEngine;
using UI = UnityEngine.UI;
using ED = UnityEngine.EventSystems;

namespace Assets.Code
{
	public class PopupGodPowers : MonoBehaviour, UI_Dismissable
	{
		public UI.Text title;
		public UI.Text flavour;
		public UI.Text desc;
		public UI.Text restriction;
		public UI.Button bDismiss;
		public UIMaster ui;
		public RectTransform content;


		public void Update()
		{
			var pointer = new ED.PointerEventData(ED.EventSystem.current) { pointerId = -1 };
			pointer.position = Input.mousePosition;

			var raycastResults = new List<ED.RaycastResult>();
			ED.EventSystem.current.RaycastAll(pointer, raycastResults);
		
			// check to see if we are raycasting something and find out what it is
			Power p = null;
			// When several hits belong to power rows, the last one in raycastResults wins.
			foreach (ED.RaycastResult rr in raycastResults)
			{
				if (rr.gameObject.GetComponentInParent<UIE_GodPower>() != null)
					p = rr.gameObject.GetComponentInParent<UIE_GodPower>().power;
			}

			if (p == null)
			{
				title.text = "";
				flavour.text = "";
				desc.text = "";
				restriction.text = "";
			}
			else
			{
				title.text = p.getName();
				flavour.text = p.getFlavour();
				desc.text = p.getDesc();
				restriction.text = p.getRestrictionText();
			}
		}
		public void dismiss()
		{
			ui.removeBlocker(gameObject);
		}

         public void populate()
		{
			foreach(Power power in ui.world.map.overmind.god.getPowers())
			{
				GameObject ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uieGodPower, content);
				ge.GetComponent<UIE_GodPower>().setTo(ui.world, power, this);
			}
		}


		public void dismissKeyHit()
		{
			// The dismiss key closes the popup the same way as the button.
			dismiss();
		}

		
	}
}
