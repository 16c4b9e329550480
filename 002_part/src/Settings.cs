/*
 * Compile-time constants: a version label, and hero and map counts of ten.
 */
using UnityEngine;

public class Settings {
    public const string gameVersion = "ver: 1.2(970)";
    public const  int cHeroCount=10;
    public const  int cMapCount=10;
}
