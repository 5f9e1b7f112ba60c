using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The scene's root. Its start builds what the scene holds (the stores and the interface) and opens the
    /// main menu; the current game's map hangs off it.
    /// </summary>
    public class World : MonoBehaviour
    {
        public IconStore iconStore;
        public PrefabStore prefabStore;
        public TextureStore textureStore;
        public Map map;
        public static Map staticMap;
        public static void log(string text)
        {
            Debug.Log(text);
        }
        public UIMaster ui;
        public static World self;
        public AudioStore audioStore;
        public Selector selector;
        /// <summary>
        /// The trial build's flag: it locks what it locks, and nothing turns it off.
        /// </summary>
        public static bool demo = true;
        public bool displayMessages = true;
        public static bool victory_snake;
        /// <summary>
        /// Saves and map files, in the engine's folder for the player's data; ends with a separator.
        /// </summary>
        public static string saveFolder;
        public static bool krorc;
        public static bool deepFreeze;
        public static bool meteors;
        public static bool allowAllAgents;
        /// <summary>
        /// Plays a hundred turns at once, then shows where they led.
        /// </summary>
        public void b100Turns()
        {
            for (int i = 0; i < 100; i++)
            {
                map.turnTick();
            }
            ui.checkData();
            GraphicalMap.checkData();
        }
        public static bool checkSaveFolder()
        {
            try
            {
                Directory.CreateDirectory(saveFolder);
            }
            catch (Exception e)
            {
                log("Save folder " + saveFolder + " cannot be made: " + e.Message);
                return false;
            }
            return true;
        }
        public static Unit fixation;
        public static bool hasWritePermission(string saveFolder)
        {
            string probe = Path.Combine(saveFolder, "write.test");
            try
            {
                File.WriteAllText(probe, "");
                File.Delete(probe);
            }
            catch (Exception e)
            {
                log("Save folder " + saveFolder + " is not writable: " + e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Puts the game saved in the save folder under fileName in place of the current one. A missing or
        /// damaged file is reported, and the current game goes on.
        /// </summary>
        public void load(string fileName)
        {
            SaveGame game;
            try
            {
                game = SaveGame.read(saveFolder + fileName, this);
            }
            catch (Exception e)
            {
                log("Loading " + saveFolder + fileName + " failed: " + e);
                prefabStore.popMsg("The saved game " + fileName + " cannot be loaded: the file is missing or damaged. (" + e.Message + ")", true, false);
                return;
            }
            ui.clearMapView();

            map = game.map;
            staticMap = map;
            Eleven.random = game.random;
            GraphicalMap.map = map;
            GraphicalMap.world = this;

            ui.setToGame();
            log("Loaded " + saveFolder + fileName + " at turn " + map.turn);
        }
        public static void Log(string text)
        {
            log(text);
        }
        public bool option_miniChallenges;
        /// <summary>
        /// Saves the current game to the save folder under fileName, over any earlier save of that name. A
        /// failure is always reported; announce also tells the player the save is done.
        /// </summary>
        public void save(string fileName, bool announce)
        {
            if (!checkSaveFolder() || !hasWritePermission(saveFolder))
            {
                prefabStore.popMsg("Unable to write to directory " + saveFolder + ". Saving cannot proceed without folder access. Aborting save.", true, false);
                return;
            }
            SaveGame game = new SaveGame();
            game.map = map;
            game.random = Eleven.random;
            try
            {
                game.write(saveFolder + fileName, this);
            }
            catch (Exception e)
            {
                log("Saving " + saveFolder + fileName + " failed: " + e);
                prefabStore.popMsg("The game could not be saved: " + e.Message, true, false);
                return;
            }
            log("Saved the game at turn " + map.turn + " to " + saveFolder + fileName);
            if (announce)
            {
                prefabStore.popMsg("Game saved as " + fileName + ".", true, false);
            }
        }
        public static bool victory_iastur;
        public static bool victory_mammon;
        public static bool victory_ophanim;
        public static bool victory_vinerva;

        /// <summary>
        /// How many blank placeholders stand in for each missing list of art (portraits, sigils, fog...).
        /// </summary>
        public static int placeholdersPerList = 8;

        public void Awake()
        {
            self = this;
            saveFolder = Path.Combine(Application.persistentDataPath, "saves") + Path.DirectorySeparatorChar;
            PopupIOOptions.loadState();
            EventManager.load();

            textureStore = gameObject.AddComponent<TextureStore>();
            iconStore = gameObject.AddComponent<IconStore>();
            audioStore = gameObject.AddComponent<AudioStore>();
            audioStore.source = gameObject.AddComponent<AudioSource>();
            blankAssets(textureStore);
            blankAssets(iconStore);
            blankAssets(audioStore);
            prefabStore = gameObject.AddComponent<PrefabStore>();
            prefabStore.world = this;

            GameObject canvas = new GameObject("UI");
            canvas.transform.SetParent(transform);
            ui = canvas.AddComponent<UIMaster>();
            ui.world = this;
            prefabStore.makeTemplates();
            ui.uiTopLeft = prefabStore.view<UITopLeft>(canvas.transform);
            ui.uiTopRight = prefabStore.view<UITopRight>(canvas.transform);
            ui.uiLeftPrimary = prefabStore.view<UILeftPrimary>(canvas.transform);
            ui.uiScrollables = prefabStore.view<UIScrollableRight>(canvas.transform);
            ui.uiInputs = prefabStore.view<UiInputs>(canvas.transform);
            ui.uiMusic = prefabStore.view<UiMusic>(canvas.transform);
            ui.uiMusic.source = ui.uiMusic.gameObject.AddComponent<AudioSource>();
            ui.uiMusic.music = ui.uiMusic.gameObject.AddComponent<MusicBundleAsset>();
            blankAssets(ui.uiMusic.music);
            prefabStore.panelButtons(ui);

            UIMainMenu menu = prefabStore.view<UIMainMenu>(canvas.transform);
            menu.bStart.onClick.AddListener(menu.startGame);
            menu.bLoad.onClick.AddListener(menu.loadGame);
            menu.bKeyBindings.onClick.AddListener(menu.keyBindings);
            menu.bMods.onClick.AddListener(menu.mods);
            menu.bQuit.onClick.AddListener(menu.quit);
            ui.uiMainMenu = menu;
        }

        public void Start()
        {
            ui.setToMainMenu();
        }

        /// <summary>
        /// The art and sound are missing: every sprite and clip a store holds is a blank placeholder named
        /// after its field, and every list of them holds placeholdersPerList.
        /// </summary>
        private static void blankAssets(object store)
        {
            foreach (FieldInfo f in store.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip))
                {
                    f.SetValue(store, blank(f.FieldType, f.Name));
                }
                else if (f.FieldType == typeof(Sprite[]) || f.FieldType == typeof(AudioClip[]))
                {
                    Array blanks = Array.CreateInstance(f.FieldType.GetElementType(), placeholdersPerList);
                    for (int i = 0; i < placeholdersPerList; i++)
                    {
                        blanks.SetValue(blank(f.FieldType.GetElementType(), f.Name + i), i);
                    }
                    f.SetValue(store, blanks);
                }
                else if (f.FieldType == typeof(List<Sprite>))
                {
                    List<Sprite> blanks = new List<Sprite>();
                    for (int i = 0; i < placeholdersPerList; i++)
                    {
                        blanks.Add((Sprite)blank(typeof(Sprite), f.Name + i));
                    }
                    f.SetValue(store, blanks);
                }
            }
        }

        private static UnityEngine.Object blank(Type type, string name)
        {
            UnityEngine.Object asset;
            if (type == typeof(Sprite))
            {
                asset = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            }
            else
            {
                asset = AudioClip.Create(name, 0, 1, 44100, false);
            }
            asset.name = name;
            return asset;
        }
    }
}
