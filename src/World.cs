using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class World
    {
        public IconStore iconStore;
        public PrefabStore prefabStore;
        public TextureStore textureStore;
        public Map map;
        public static Map staticMap;
        public static void log(string text)
        {
            throw new NotImplementedException();
        }
        public UIMaster ui;
        public static World self;
        public AudioStore audioStore;
        public Selector selector;
        public static bool demo;
        public bool displayMessages;
        public static bool victory_snake;
        public static string saveFolder;
        public static bool krorc;
        public static bool deepFreeze;
        public static bool meteors;
        public static bool allowAllAgents;
        public void b100Turns()
        {
            throw new NotImplementedException();
        }
        public static bool checkSaveFolder()
        {
            throw new NotImplementedException();
        }
        public static Unit fixation;
        public static bool hasWritePermission(string saveFolder)
        {
            throw new NotImplementedException();
        }
        public void load(string text)
        {
            throw new NotImplementedException();
        }
        public static void Log(string text)
        {
            throw new NotImplementedException();
        }
        public bool option_miniChallenges;
        public void save(string text, bool flag)
        {
            throw new NotImplementedException();
        }
        public static bool victory_iastur;
        public static bool victory_mammon;
        public static bool victory_ophanim;
        public static bool victory_vinerva;
    }
}
