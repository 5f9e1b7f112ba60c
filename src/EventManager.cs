using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Holds every loaded event and mod image. load() reads the content shipped with the game
    /// (data/events/ beside the program, one folder per content set, "default" first), then each
    /// folder under the mods folder, then the storefront's subscribed items. A later event with the
    /// same id replaces the earlier one, so a mod can override base content.
    /// </summary>
    public static class EventManager
    {
        public class ActiveEvent
        {
            public EventData data;
            public EventData.Type type;
            public EventParser.SyntaxNode conditionalRoot;

            /// <summary>
            /// Throws if the condition has a syntax error, or if there is no option to close the
            /// event with.
            /// </summary>
            public ActiveEvent(EventData data)
            {
                if (data.options.Count == 0)
                {
                    throw new Exception("no option");
                }
                this.data = data;
                this.type = data.type;
                this.conditionalRoot = EventParser.parse(data.conditional);
            }

            /// <summary>
            /// Whether the condition holds in this context. A condition that cannot be evaluated
            /// here (a subject the context lacks, mismatched types) is logged and counts as false.
            /// </summary>
            public bool willTrigger(EventContext context)
            {
                try
                {
                    return EventRuntime.evaluate(conditionalRoot, context);
                }
                catch (Exception e)
                {
                    World.log("Error evaluating condition for event " + data.id + ": " + e.Message);
                    return false;
                }
            }
        }
        public static Dictionary<string, EventManager.ActiveEvent> events = new Dictionary<string, ActiveEvent>();
        public static Dictionary<string, Sprite> loadedModImages = new Dictionary<string, Sprite>();

        /// <summary>
        /// Called once by the game's start, before any map is played.
        /// </summary>
        public static void load()
        {
            events = new Dictionary<string, ActiveEvent>();
            loadedModImages = new Dictionary<string, Sprite>();

            List<string> folders = new List<string>();
            string shipped = Path.Combine(AppContext.BaseDirectory, "data", "events");
            if (Directory.Exists(shipped))
            {
                folders.Add(Path.Combine(shipped, "default"));
                foreach (string f in sorted(Directory.GetDirectories(shipped)))
                {
                    if (Path.GetFileName(f) != "default") folders.Add(f);
                }
            }
            if (Directory.Exists(getModsFolder()))
            {
                folders.AddRange(sorted(Directory.GetDirectories(getModsFolder())));
            }
            folders.AddRange(SteamManager.getSubscribedWorkshopItems());

            foreach (string folder in folders)
            {
                if (Directory.Exists(folder))
                {
                    loadFolder(folder);
                }
            }
        }

        /// <summary>
        /// The user's own mods: one folder each, under the save folder.
        /// </summary>
        public static string getModsFolder()
        {
            return Path.Combine(Application.persistentDataPath, "mods");
        }

        private static string[] sorted(string[] paths)
        {
            Array.Sort(paths, StringComparer.Ordinal);
            return paths;
        }

        /// <summary>
        /// Registers a content folder's images, keyed "folder.file", and the events of each of its
        /// .event files. An event whose condition does not parse, or that has no option, is
        /// reported and left out.
        /// </summary>
        public static void loadFolder(string folder)
        {
            string name = new DirectoryInfo(folder).Name;
            foreach (string file in sorted(Directory.GetFiles(folder)))
            {
                string ext = Path.GetExtension(file).ToLower();
                if (ext == ".png" || ext == ".jpg")
                {
                    // The engine stand-in draws nothing, so the picture is registered as a blank
                    // sprite under its key.
                    Texture2D tex = new Texture2D(1, 1);
                    Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    sprite.name = name + "." + Path.GetFileName(file);
                    loadedModImages[sprite.name] = sprite;
                }
            }
            foreach (string file in sorted(Directory.GetFiles(folder, "*.event")))
            {
                foreach (EventData d in readEvents(File.ReadAllLines(file), file))
                {
                    try
                    {
                        events[d.id] = new ActiveEvent(d);
                    }
                    catch (Exception e)
                    {
                        World.log("Event " + d.id + " (" + file + ") not loaded: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the "key: value" lines of an event file. A line that cannot be read is reported
        /// and its event left out.
        /// </summary>
        public static List<EventData> readEvents(string[] lines, string source)
        {
            List<EventData> list = new List<EventData>();
            EventData d = null;
            EventData.Option opt = null;
            bool skipping = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                string key = colon == -1 ? line : line.Substring(0, colon).Trim();
                string value = colon == -1 ? "" : line.Substring(colon + 1).Trim();
                if (key == "id")
                {
                    d = new EventData();
                    d.id = value;
                    list.Add(d);
                    opt = null;
                    skipping = false;
                    continue;
                }
                if (skipping)
                {
                    continue;
                }
                try
                {
                    if (d == null)
                    {
                        throw new Exception("no id: line before it");
                    }
                    if (key == "type")
                    {
                        d.type = (EventData.Type)Enum.Parse(typeof(EventData.Type), value);
                    }
                    else if (key == "probability")
                    {
                        d.probability = double.Parse(value, CultureInfo.InvariantCulture);
                    }
                    else if (key == "conditional")
                    {
                        d.conditional = value;
                    }
                    else if (key == "title")
                    {
                        d.title = value;
                    }
                    else if (key == "text")
                    {
                        d.description = d.description.Length == 0 ? value : d.description + "\n" + value;
                    }
                    else if (key == "image")
                    {
                        d.image = value;
                    }
                    else if (key == "option")
                    {
                        opt = new EventData.Option();
                        opt.text = value;
                        d.options.Add(opt);
                    }
                    else if (key == "effect" || key == "set")
                    {
                        if (opt == null)
                        {
                            throw new Exception(key + " before any option");
                        }
                        int space = value.IndexOf(' ');
                        string first = space == -1 ? value : value.Substring(0, space);
                        string rest = space == -1 ? null : value.Substring(space + 1).Trim();
                        if (key == "effect")
                        {
                            EventData.Effect e = new EventData.Effect();
                            e.command = first;
                            e.argument = rest;
                            opt.effects.Add(e);
                        }
                        else
                        {
                            opt.variables[first] = rest == null ? "" : rest;
                        }
                    }
                    else
                    {
                        throw new Exception("unknown key " + key);
                    }
                }
                catch (Exception e)
                {
                    World.log(source + " line " + (i + 1) + ": " + e.Message + (d == null ? "" : "; event " + d.id + " left out"));
                    if (d != null)
                    {
                        list.Remove(d);
                        d = null;
                        skipping = true;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// After each step of a player's agent: every MOVE event whose condition holds there
        /// fires with its probability, unless the game's Events option is off.
        /// </summary>
        public static void onEnthralledUnitMove(Map map, Unit unit)
        {
            if (!map.opt_eventsMain) return;
            foreach (ActiveEvent e in events.Values)
            {
                if (e.type == EventData.Type.MOVE)
                {
                    EventContext context = EventContext.withUnit(map, unit);
                    if (e.willTrigger(context) && Eleven.random.NextDouble() < e.data.probability)
                    {
                        map.world.prefabStore.popEvent(e.data, context);
                    }
                }
            }
        }
    }
}
