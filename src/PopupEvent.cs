using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// An event shown to the player. It closes only through one of its options. While compressed
    /// it shows just its title, so the map's hover panels can be read before choosing.
    /// </summary>
    public class PopupEvent : MonoBehaviour
    {
        public Text title;
        public Text text;
        public Image img;
        /// <summary>
        /// Template for the option buttons, cloned into options once per option.
        /// </summary>
        public Button bOption;
        public GameObject options;
        public Button bCompress;
        public UIMaster ui;

        public EventData data;
        public EventContext context;
        public bool compressed;

        /// <summary>
        /// Text given by the caller replaces the event's own text.
        /// </summary>
        public void setTo(EventData data, EventContext context, string description)
        {
            this.data = data;
            this.context = context;
            title.text = data.title;
            text.text = description != null ? description : data.description;
            if (data.image != null && EventManager.loadedModImages.ContainsKey(data.image))
            {
                img.sprite = EventManager.loadedModImages[data.image];
            }
            bOption.gameObject.SetActive(false);
            foreach (EventData.Option opt in data.options)
            {
                Button b = Instantiate(bOption, options.transform);
                b.gameObject.SetActive(true);
                b.GetComponentInChildren<Text>().text = opt.text;
                b.onClick.AddListener(() => choose(opt));
            }
        }

        public void compress()
        {
            compressed = !compressed;
            text.gameObject.SetActive(!compressed);
            img.gameObject.SetActive(!compressed);
            options.SetActive(!compressed);
            bCompress.GetComponentInChildren<Text>().text = compressed ? "Expand" : "Compress";
        }

        /// <summary>
        /// Runs the option's effects through EventRuntime, reporting any that fail, sets its
        /// variables on the context's person, then closes.
        /// </summary>
        public void choose(EventData.Option opt)
        {
            foreach (EventData.Effect e in opt.effects)
            {
                try
                {
                    EventRuntime.evaluate(e, context);
                }
                catch (Exception ex)
                {
                    World.log("Error applying effect " + e.command + " of event " + data.id + ": " + ex.Message);
                    ui.world.prefabStore.popMsg("Error applying effect " + e.command + " of event " + data.id + "\n" + ex.Message);
                }
            }
            if (context.person != null)
            {
                foreach (KeyValuePair<string, string> v in opt.variables)
                {
                    context.person.eventState.variables[v.Key] = v.Value;
                }
            }
            ui.removeBlocker(gameObject);
            ui.checkData();
        }
    }
}
