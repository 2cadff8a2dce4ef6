/*
 * A serializable struct of integer counters and three integer arrays, copied by value.
 */
using System;

using PlayerIOClient;

[Serializable]
public struct PlayerData
{
    public int LevelCurrent, LevelEnded, LevelMax, Score, GAMEMODE, Location;
    public int[] LevelsCurrent, LevelsEnded, LevelsMax;
}
