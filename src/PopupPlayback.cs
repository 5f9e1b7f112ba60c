using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// Replays the world's history from the stat recorder on a small map of the world, one tile to a hex:
    /// each frame applies the next recorded turn's changed tiles, from the first turn to the last.
    /// </summary>
    public class PopupPlayback : MonoBehaviour, UI_Dismissable
    {
        public Text title;
        public Text turn;
        public RectTransform mapArea;
        public Button bDismiss;
        public UIMaster ui;
        public StatRecorder recorder;
        public Image[][] tiles;
        public int next;

        /// <summary>
        /// The tiles start black, the colour the recorder's first turn is compared against.
        /// </summary>
        public void setTo(StatRecorder recorder)
        {
            this.recorder = recorder;
            tiles = new Image[recorder.map.sizeX][];
            for (int x = 0; x < tiles.Length; x++)
            {
                tiles[x] = new Image[recorder.map.sizeY];
                for (int y = 0; y < tiles[x].Length; y++)
                {
                    GameObject tile = new GameObject("tile " + x + " " + y);
                    tile.transform.SetParent(mapArea);
                    // Odd rows sit half a tile to the right, as the map's hexes do.
                    tile.transform.localPosition = new Vector3(x * 4 + (y % 2) * 2, -y * 4);
                    tiles[x][y] = tile.AddComponent<Image>();
                    tiles[x][y].color = Color.black;
                }
            }
            turn.text = "";
        }

        public void Update()
        {
            if (next < recorder.snapshots.Count)
            {
                StatSnapshot snap = recorder.snapshots[next];
                for (int i = 0; i < snap.hexColIndices.Count; i++)
                {
                    int[] at = snap.hexColIndices[i];
                    float[] c = snap.hexColValues[i];
                    tiles[at[0]][at[1]].color = new Color(c[0], c[1], c[2]);
                }
                turn.text = "Turn " + snap.day;
                next++;
            }
        }

        public void dismiss()
        {
            ui.removeBlocker(gameObject);
        }

        public void dismissKeyHit()
        {
            dismiss();
        }
    }
}
