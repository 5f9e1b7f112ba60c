using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The map as the player sees it: one object per hex (named "hex X Y"), coloured by the map view
    /// (map.masker), with a name tag on each location (named as it reads, so that it is clicked by
    /// its name) and a nation tag on each society's capital; and what is selected on it.
    /// lastMapChange counts the changes of the view.
    /// </summary>
    public static class GraphicalMap
    {
        public static Hex selectedHex;
        public static Unit selectedUnit;
        public static Map map;
        public static World world;
        public static long lastMapChange;

        public static GameObject holder;
        public static PopupBaseHex[][] hexes;
        public static Dictionary<GameObject, Hex> hexOf = new Dictionary<GameObject, Hex>();
        public static List<PopupNameTag> nameTags = new List<PopupNameTag>();
        public static List<PopupNationTag> nationTags = new List<PopupNationTag>();

        /// <summary>
        /// Recolours the hexes by the current map view and refreshes the tags.
        /// </summary>
        public static void checkData()
        {
            if (hexes == null)
            {
                return;
            }
            foreach (PopupBaseHex[] row in hexes)
            {
                foreach (PopupBaseHex h in row)
                {
                    Hex hex = hexOf[h.gameObject];
                    h.sprite.sprite = hex.location == null ? null : hex.location.getSprite();
                    h.sprite.color = map.masker.getColour(hex);
                }
            }
            foreach (PopupNameTag tag in nameTags)
            {
                tag.words.text = hexOf[tag.transform.parent.gameObject].location.getName();
                tag.gameObject.name = tag.words.text;
            }
            foreach (PopupNationTag tag in nationTags)
            {
                Hex hex = hexOf[tag.transform.parent.gameObject];
                tag.gameObject.SetActive(hex.location.soc != null && hex.location.soc.getCapitalHex() == hex);
                if (tag.gameObject.activeSelf)
                {
                    tag.setTo(hex.location.soc);
                }
            }
            lastMapChange++;
        }

        public static void panTo(Hex hex)
        {
            panTo(hex.x, hex.y);
        }
        /// <summary>
        /// Centres the view on hex (x, y): the main camera moves over it at its own depth, when the
        /// scene has one, and the view counts as changed.
        /// </summary>
        public static void panTo(int x, int y)
        {
            lastMapChange++;
            if (Camera.main == null)
            {
                return;
            }
            Vector3 loc = place(x, y);
            Camera.main.transform.position = new Vector3(loc.x, loc.y, Camera.main.transform.position.z);
        }
        public static void panTo(Location loc)
        {
            panTo(loc.hex);
        }
        /// <summary>
        /// Where the hex lies on the map, one unit between neighbours in a row; odd rows sit half a
        /// hex to the right, and rows are √3/2 apart, so all six neighbours are one unit away.
        /// </summary>
        public static Vector3 getLoc(Hex hex)
        {
            return place(hex.x, hex.y);
        }

        private static Vector3 place(int x, int y)
        {
            return new Vector3(x + 0.5f * (y % 2), 0.866f * y, 0);
        }
        public static void panTo(Unit unit)
        {
            panTo(unit.location.hex);
        }

        /// <summary>
        /// The pan and zoom keys: the main camera moves by (dx, dy) hexes, or its view narrows by the
        /// factor, when the scene has one.
        /// </summary>
        public static void pan(float dx, float dy)
        {
            lastMapChange++;
            if (Camera.main != null)
            {
                Camera.main.transform.position = Camera.main.transform.position + new Vector3(dx, dy, 0);
            }
        }

        public static void zoom(float factor)
        {
            lastMapChange++;
            if (Camera.main != null)
            {
                Camera.main.orthographicSize /= factor;
            }
        }

        /// <summary>
        /// Builds the map's objects if they are not built for the current map.
        /// </summary>
        public static void checkLoaded()
        {
            if (hexes != null)
            {
                return;
            }
            holder = new GameObject("Map");
            holder.transform.SetParent(world.transform);
            hexes = new PopupBaseHex[map.grid.Length][];
            for (int x = 0; x < map.grid.Length; x++)
            {
                hexes[x] = new PopupBaseHex[map.grid[x].Length];
                for (int y = 0; y < map.grid[x].Length; y++)
                {
                    Hex hex = map.grid[x][y];
                    PopupBaseHex h = world.prefabStore.baseHex(hex, holder.transform);
                    hexes[x][y] = h;
                    h.transform.localPosition = getLoc(hex);
                    hexOf[h.gameObject] = hex;
                    if (hex.location != null)
                    {
                        nameTags.Add(world.prefabStore.view<PopupNameTag>(h.transform));
                        nationTags.Add(world.prefabStore.view<PopupNationTag>(h.transform));
                    }
                }
            }
            checkData();
        }

        /// <summary>
        /// Drops the map's objects, so that checkLoaded builds them anew from the map.
        /// </summary>
        public static void purge()
        {
            if (holder != null)
            {
                UnityEngine.Object.Destroy(holder);
            }
            holder = null;
            hexes = null;
            hexOf.Clear();
            nameTags.Clear();
            nationTags.Clear();
        }

        /// <summary>
        /// The hex whose object (or one of its tags) is under the pointer, if any.
        /// </summary>
        public static Hex hexUnderPointer(List<UnityEngine.EventSystems.RaycastResult> results)
        {
            foreach (UnityEngine.EventSystems.RaycastResult r in results)
            {
                PopupBaseHex h = r.gameObject.GetComponentInParent<PopupBaseHex>();
                if (h != null && hexOf.ContainsKey(h.gameObject))
                {
                    return hexOf[h.gameObject];
                }
            }
            return null;
        }

        /// <summary>
        /// Left click: a first click on a hex selects it (and its location); each further click steps
        /// through the units there, and after the last back to the location. While a selector is
        /// active the click picks its target the same way, for it to confirm. A god that takes clicks
        /// itself (the map editor in an edit mode) gets the click instead.
        /// </summary>
        public static void leftClick(Hex hex)
        {
            if (map.overmind.god is God_MapGen gen && gen.interceptLeftClick())
            {
                int nLocations = map.locations.Count;
                gen.leftClick(hex);
                // A location the edit adds gets its tags.
                if (map.locations.Count != nLocations)
                {
                    purge();
                    checkLoaded();
                }
                // The mode may have moved on (the second end of a link), which the panel shows.
                world.ui.checkData();
                checkData();
                return;
            }
            if (selectedHex != hex)
            {
                selectedHex = hex;
                selectedUnit = null;
            }
            else
            {
                List<Unit> here = hex.location == null ? new List<Unit>() : hex.location.units;
                int next = selectedUnit == null ? 0 : here.IndexOf(selectedUnit) + 1;
                selectedUnit = next < here.Count ? here[next] : null;
            }
            world.audioStore.playClickSelect();
            world.ui.checkData();
            checkData();
        }

        /// <summary>
        /// Right click: a commandable unit that is selected sets off for the location clicked, and
        /// spends its moves on the way at once, in the player's turn. Ignored while a selector is
        /// choosing a target.
        /// </summary>
        public static void rightClick(Hex hex)
        {
            if (world.selector != null || selectedUnit == null || !selectedUnit.isCommandable() || selectedUnit.isDead)
            {
                return;
            }
            if (hex.location == null || hex.location == selectedUnit.location)
            {
                return;
            }
            if (selectedUnit.engagedBy != null && selectedUnit.turnLastEngaged == map.turn)
            {
                world.prefabStore.popMsg(selectedUnit.getName() + " is currently being attacked by " + selectedUnit.engagedBy.getName() + " and must resolve this combat before taking action.");
                return;
            }
            selectedUnit.task = new Task_GoToLocation(hex.location);
            selectedUnit.task.turnTick(selectedUnit);
            world.audioStore.playClick();
            world.ui.checkData();
            checkData();
        }
    }
}
