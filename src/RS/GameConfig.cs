/*
 * Holds the game's tuning values in one static instance made with the class: ball speed, level
 * count, block depth and scale, three colours, and three Standard-shader materials that are
 * created along with it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RS
{
    /// <summary>
    /// The game's settings.
    /// </summary>
    public class GameConfig
    {
        public static GameConfig instance = new GameConfig();

        public BaseData baseData = new BaseData();

        public class BaseData
        {
            public float ballSpeed = 10;
            public int totalLevel = 5;
            // Walkable blocks stand zScale in front of the walls.
            public float zScale = 1;
            public float scaleRaito = 1;
            public List<Color> colors = new List<Color> { Color.red, Color.green, Color.blue };
            public Material white = new Material(Shader.Find("Standard")) { name = "white", color = Color.white };
            public Material black = new Material(Shader.Find("Standard")) { name = "black", color = Color.black };
            public Material splat = new Material(Shader.Find("Standard")) { name = "splat" };
        }
    }
}
