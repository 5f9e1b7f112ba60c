/*
 * An entry for one saved map file in a scrollable list. Update eases the entry toward targetY,
 * which the list sets through setTargetY, and ySize reports a fixed height of 100. setTo fills the
 * title, a version warning and the save time. clicked reads the file's lines and passes them to
 * the map-generation god's loader.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_MapSaveFile : MonoBehaviour, PopupScrollable
    {
        public Text title;
        public Text body;

        public GameObject mover;
        public float targetY;
        public Image background;
        public System.IO.FileInfo option;
        public bool usable = true;

        public void Update()
        {
            Vector3 trueTarget = new Vector3(mover.transform.position.x, targetY, mover.transform.position.z);
            Vector3 target = trueTarget - mover.transform.position;
            // Moves 7.5% of the remaining distance each frame, so a gap of 10 closes by 0.75; once
            // the gap is within 0.02, the whole remaining offset is applied in one step.
            if (target.magnitude > 0.02f)
            {
                target *= 0.075f;
            }
            mover.transform.Translate(target);
        }

        public void setTo(System.IO.FileInfo info, string versionID)
        {
            option = info;
            title.text = info.Name;
            // A non-null versionID marks a save from another version, so the entry gets the
            // warning and a half-transparent background.
            if( versionID != null)
            {
                title.text += "\n[This saved game is from a different version, and may not load correctly. (" + versionID + ")]";
                background.color = new Color(1f, 1f, 1f, 0.5f); ;
            }
            body.text = "Saved on: " + info.LastWriteTime.ToString();
        }

        public float ySize()
        {
            return 100;
        }

        public void setTargetY(float y)
        {
            targetY = y;
        }

        public void clicked(Map map)
        {
            World.self.audioStore.playActivate();
            string[] strings = System.IO.File.ReadAllLines(option.FullName);

            var realStrings = new List<string>();
            foreach (string s in strings)
                realStrings.Add(s);

            // Loading only happens when the current god is the map-generation god; otherwise the
            // file is read and the result is dropped.
            var god = World.staticMap.overmind.god as God_MapGen;
            if(god != null)
                god.loadMap(realStrings);
        }

        public string getTitle()
        {
            return option.Name;
        }

        public string getBody()
        {
            var sb = "Saved on: " + option.LastWriteTime.ToString();
            return sb;
        }

        public bool overwriteSidebar()
        {
            return true;
        }

        public bool selectable()
        {
            return true;
        }
    }
}
