/*
 * Plays a short expanding, fading sprite centred between two hexes, advancing one step per frame
 * and destroying its object once it has grown past full size, while a non-null UI blocker hides
 * and pauses it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Assets.Code {
    public class ParticleBlood : MonoBehaviour {

		public SpriteRenderer sRend;
        public float scale;
        public Hex a, b;
		public int frames;
        public Map map;

		public long lastCheck = -1;
		public void Update() {

			// Returning before frames advances freezes the animation while blocked.
			if (GraphicalMap.world.ui.blocker != null) {
				sRend.color = Color.clear;
				return;
			}

			if (scale > 1) { UnityEngine.Object.Destroy(gameObject); return; }

			// lastCheck starting at -1 forces placement on the first update.
			if (GraphicalMap.lastMapChange != lastCheck) {
				lastCheck = GraphicalMap.lastMapChange;
				gameObject.transform.position = (GraphicalMap.getLoc(a) + GraphicalMap.getLoc(b)) / 2f + new Vector3(0, 0, -8);
			}

			frames++;
			float speed = 0.02f;
			scale = frames * speed;

			// Alpha is 1 minus scale squared, so at frame 25 scale is 0.5, alpha 0.75 and size
			// 1.0.
			float sd = 1 - (scale * scale);
			if (sd < 0) { sd = 0; }
			sRend.color = new Color(1f, 1f, 1f, sd);

			gameObject.transform.localScale = new Vector3(
				0.5f + scale, 0.5f + scale, 1
			);

			if (scale > 1) {
				gameObject.transform.localScale = new Vector3(0, 0, 1);
				UnityEngine.Object.Destroy(gameObject);
				return;
			}


		}

    }
}
