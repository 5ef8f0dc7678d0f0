/*
 * Holds the game name plus its game and resource version strings as plain fields.
 */
using UnityEngine;
public class GameConfig
{
    public string gameName;
    public string version;
    public string resVersion;
}
