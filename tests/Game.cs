using UnityEngine;
using Xunit;

// Engine state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in a fresh scene the way the start does, and runs its frames.
/// </summary>
public static class Game
{
    public static void Start()
    {
        EngineLoop.Reset();
        GameManager.Context = GameManager.GameContext.IN_GAME;
        Program.Start();
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f; t += Program.FRAME)
        {
            EngineLoop.Step(Program.FRAME);
        }
    }
}
