/*
 * These tests drive the game through Game.Start and Game.Run, which advance the game by a given
 * number of seconds. They check the startup state, the order of per-frame position updates,
 * pausing by context, game dates, and coroutine tasks run by GameTaskManager. Each test calls
 * Game.Start before it runs any frames, and its assertions read shared singletons such as
 * GameManager and Player.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// A helper component whose enumerators add to steps. The tests read steps to count how many
    /// times a task body has actually run.
    /// </summary>
    class Worker : MonoBehaviour
    {
        public int steps;

        public IEnumerable Slow()
        {
            for (int i = 0; i < 20; i++)
            {
                // Each step costs real time here. AddTaskSpreadsItsStepsOverFrames relies on the
                // 20 steps not all finishing within its first short run.
                Thread.Sleep(10);
                steps++;
                yield return null;
            }
        }

        /// <summary>
        /// Runs one step and ends, so when a scheduled task repeats it, steps equals the number of
        /// runs.
        /// </summary>
        public IEnumerable Once()
        {
            steps++;
            yield break;
        }
    }

    [Fact]
    public void StartsUpAndPausesTheClockOutsideTheGame()
    {
        Game.Start();
        Game.Run(1);
        Assert.Equal(Scene.HomeSector.SectorId, GameManager.Instance.startSector);
        Assert.Equal(Scene.HomeSector, GameWorld.PlayerSector);
        Assert.StartsWith("FPS: ", GameObject.Find("FPS Text").GetComponent<UnityEngine.UI.Text>().text);
        // One second of game time is expected, within a tolerance for frame granularity.
        Assert.InRange(GameManager.GameTime, 0.9f, 1.1f);

        // The ordered updates: coordinates, then the camera over the ship, then the backdrop under it.
        Ship ship = Player.PlayerShip;
        // The x and z values differ, so each tracked axis is checked against its own value after a
        // single 0.1 s run.
        ship.transform.position = new Vector3(250, 0, 80);
        Game.Run(0.1f);
        Assert.Equal(ship.Position.x, GameWorld.PlayerCoordinates.localX);
        Assert.Equal(ship.Position.z, GameWorld.PlayerCoordinates.localZ);
        Vector3 camera = Player.Instance.cameraController.gameCamera.transform.position;
        Assert.Equal(ship.Position.x, camera.x);
        Assert.Equal(ship.Position.z, GameObject.Find("Backdrop").transform.position.z);

        // A modal dialog should stop the clock. Time.timeScale must drop to 0, and GameTime must
        // not move during the next second.
        GameManager.Context = GameManager.GameContext.MODAL_DIALOG;
        Game.Run(1);
        Assert.Equal(0f, Time.timeScale);
        float paused = GameManager.GameTime;
        Game.Run(1);
        Assert.Equal(paused, GameManager.GameTime);

        GameManager.Context = GameManager.GameContext.IN_GAME;
        Game.Run(1);
        Assert.Equal(1f, Time.timeScale);
        // This is a loose bound, requiring only that at least half of the resumed second counts
        // once play resumes.
        Assert.True(GameManager.GameTime > paused + 0.5f);
    }

    [Fact]
    public void GameDatesCountFromTheStartDate()
    {
        Game.Start();
        DateTime start = new DateTime(2250, 1, 1);
        Assert.Equal(start, GameManager.GetGameDate().Date);
        // With an explicit number of seconds, the date counts from the start date. Two days' worth
        // of seconds gives the start date plus two days.
        Assert.Equal(start.AddDays(2), GameManager.GetGameDate(2 * (int)GameManager.SECONDS_PER_DAY));

        // A warp runs game time 100 times faster: 4 s make a day and a third.
        GameManager.StartTransition(new GameObject("Warp").AddComponent<WarpTransition>());
        // Under the warp, 4 s of running gives the amount of game time the comment above states.
        // Only the whole day is compared, through .Date.
        Game.Run(4);
        Assert.Equal(start.AddDays(1), GameManager.GetGameDate().Date);
        // An explicit 0 ignores the clock and the warp.
        Assert.Equal(start, GameManager.GetGameDate(0));
    }

    [Fact]
    public void AddTaskSpreadsItsStepsOverFrames()
    {
        Game.Start();
        Worker worker = new GameObject("Worker").AddComponent<Worker>();
        GameTaskManager.AddTask(worker.Slow);
        Game.Run(0.1f);
        // A value between 1 and 19 shows that some steps ran but not all, so the task is split
        // over frames.
        Assert.InRange(worker.steps, 1, 19);
        // The remaining time is enough for all 20 steps to finish.
        Game.Run(1.1f);
        Assert.Equal(20, worker.steps);
    }

    [Fact]
    public void ScheduledTaskRepeatsUntilItsOwnerIsGone()
    {
        Game.Start();
        Worker worker = new GameObject("Worker").AddComponent<Worker>();
        // The task repeats at a 0.5 s interval. After 1.2 s the test expects exactly three runs.
        GameTaskManager.ScheduleTask(worker.Once, 0.5f, 0);
        Game.Run(1.2f);
        Assert.Equal(3, worker.steps);

        // Once the owning object is destroyed, the count must stay at 3, so the schedule stops
        // with its owner.
        UnityEngine.Object.Destroy(worker.gameObject);
        Game.Run(1);
        Assert.Equal(3, worker.steps);
    }
}
