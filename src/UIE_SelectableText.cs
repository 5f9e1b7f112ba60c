/*
 * Shows one selectable line of text in a scrolling popup, sliding its mover object vertically
 * toward a target height each frame and passing clicks, with the line's text and index, to a
 * SelectClickReceiver.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_SelectableText : MonoBehaviour, PopupScrollable
    {
        public Text title;
        public Text body;

        public GameObject mover; //This is the object that is moved around by the scroll component

        public float targetY;

        public Image background;

        public SelectClickReceiver clickReceiver;

        public int index;
        
        // Update is called once per frame
        public void Update()
        {
            // Eases toward targetY: while more than 0.02 away it moves 7.5% of the remaining
            // distance per frame (10 units away moves 0.75), then covers the rest in one step.
            Vector3 dest = new Vector3(mover.transform.position.x,targetY, mover.transform.position.z);

            Vector3 toBeDone = dest - mover.transform.position;
            if (toBeDone.magnitude > 0.02f)
            {
                toBeDone *= 0.075f;
            }
            mover.transform.Translate(toBeDone);
        }

        public void setTo(string words, int index)
        {
            this.index = index;
            this.body.text = words;
        }

        public float ySize()
        {
            // The height is fixed and does not depend on the text.
            return 66; //The length for the icon
        }

        public void setTargetY(float y)
        {
            this.targetY = y;
        }

        public void clicked(Map map)
        {
            World.self.audioStore.playActivate();
            // The receiver gets the displayed text and the index stored by setTo.
            clickReceiver.selectableClicked(body.text, index);
        }

        public string getTitle()
        {
            // Both the title and body accessors return the body text; the title field is not read
            // here.
            return body.text;
        }

        public string getBody()
        {
            string output = body.text;
            return output;
        }

        public bool overwriteSidebar()
        {
            return false;
        }

        public bool selectable()
        {
            return true;
        }

        public bool usable = true;
    }
}
