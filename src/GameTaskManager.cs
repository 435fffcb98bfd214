/*
 * Spreads work from iterator methods across frames within a per-frame time budget. AddTask and
 * ScheduleTask wrap an Operation whose target is a MonoBehaviour into a GameTask and queue it in
 * pending. The first FixedUpdate of each frame restarts a stopwatch, and each Update starts a
 * coroutine that runs RunTasks at the end of the frame. RunTasks merges pending into the active
 * list and steps each enumerator while the budget allows. It then drops finished tasks and tasks
 * whose GameObject is gone, and requeues finished repeating tasks.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/*
 * Utility for spreading sets of actions over discrete frame updates as
 * a way to preserve frame rate when there is a substantial amount of repeated
 * processing taking place. Should only be used to manage asynchronous actions,
 * NOT frame dependent ones!
 */

public class GameTaskManager : Manager<GameTaskManager> {
    
    /// <summary>
    /// Each yield is a point where work may pause until a later frame.
    /// </summary>
    public delegate IEnumerable Operation ();

    /// <summary>
    /// Budget in milliseconds, compared against the stopwatch that FixedUpdate restarts.
    /// </summary>
    public float maxFrameMS = 15f;

    private List<GameTask> tasks = new List<GameTask>();
    private List<GameTask> pending = new List<GameTask>();

    public int taskCount = 0;
    public float lastFrameTime = 0f;
    /// <summary>
    /// When set, AddTask runs the whole enumerator at once instead of queuing it; ScheduleTask
    /// ignores this flag.
    /// </summary>
    public bool executeImmediate = false;

    public GameTaskManager () {

    }

    /* 
     * Static interface for other game code to add tasks
     */
    public static void AddTask (Operation todo, float delay = 0f, float maxTime = 1f) {
        // The delegate's Target owns the task, and its GameObject is tracked so the task is
        // dropped once that object is destroyed. A Target that is not a MonoBehaviour, such as one
        // from a static method, is rejected.
        object owner = todo.Target;
        if (owner is MonoBehaviour) {
            GameTask task = new GameTask(todo, (owner as MonoBehaviour).gameObject, delay, maxTime);
            if (Instance.executeImmediate) {
                while (task.Step()) {
                    // Do the task
                }
            } else {
                Instance.pending.Add(task);
            }
        } else {
            Debug.LogError("The target of a GameTask must be a Monobehaviour");
        }
    }

    public static void ScheduleTask (Operation todo, float period, float initialDelay, float maxTime = 1f) {
        object owner = todo.Target;
        if (owner is MonoBehaviour) {
            GameTask task = new GameTask(todo, (owner as MonoBehaviour).gameObject, initialDelay, maxTime, period, true);
            Instance.pending.Add(task);
        } else {
            Debug.LogError("The target of a GameTask must be a Monobehaviour");
        }
    }

    private void RepeatTask (GameTask task) {
        // The next run uses the period as its start delay, with elapsed back at zero. With a
        // period of 5, it runs about 5 unscaled seconds after the previous run finished.
        GameTask otherTask = new GameTask(task.Operation, task.invoker, task.period, task.maxTime, task.period, true);
        Instance.pending.Add(otherTask);
    }

    private class GameTask {

        public float startDelay;
        public float maxTime;
        public float elapsed;
        public bool done;
        public GameObject invoker;
        public float period;
        public bool repeat;

        private IEnumerator enumerator;
        private Operation operation;

        public GameTask (Operation op, GameObject invoker, float startDelay = 0f, float maxTime = 1f, float period = 1f, bool repeat = false) {
            operation = op;
            // Invoking the operation here gives each GameTask a fresh enumerator; an iterator
            // method runs none of its body until the first MoveNext.
            enumerator = op().GetEnumerator();
            this.startDelay = startDelay;
            this.maxTime = maxTime;
            this.invoker = invoker;
            this.period = period;
            this.repeat = repeat;
            this.elapsed = 0f;
        }

        public Operation Operation { get { return operation;  } }

        /// <summary>
        /// Advances by one yield, and marks the task done once the enumerator is exhausted.
        /// </summary>
        public bool Step () {
            if (enumerator.MoveNext()) {
                return true;
            } else {
                done = true;
                return false;
            }
        }

        public override string ToString () {
            return "GameTask " + operation.Method + " on " + operation.Target;
        }
    }

    public static void Clear () {
        Instance.tasks.Clear();
        Instance.pending.Clear();
    }

    private System.Diagnostics.Stopwatch stopwatch;

    void Awake () {
        stopwatch = new System.Diagnostics.Stopwatch();
    }

    static int currentFrame;
    static float currentFrameStart;

    void FixedUpdate () {
        if (stopwatch == null) {
            Debug.LogWarning("No stopwatch, skipping");
            return;
        }
        // frameCount changes once per frame, so only the first FixedUpdate of a frame resets the
        // start time and the stopwatch.
        if (currentFrame != Time.frameCount) {
            currentFrame = Time.frameCount;
            currentFrameStart = Time.realtimeSinceStartup;

            stopwatch.Reset();
            stopwatch.Start();
        }
    }

    void Update () {
        StartCoroutine(EndOfFrame());
    }

    IEnumerator EndOfFrame () {
        // One coroutine is started per Update, and it resumes after the frame has rendered.
        yield return new WaitForEndOfFrame();
        
        float beforeTasks = Time.realtimeSinceStartup - currentFrameStart;
        RunTasks();
        lastFrameTime = Time.realtimeSinceStartup - currentFrameStart;
        float taskTime = lastFrameTime - beforeTasks;
        // Warns when task work took more than 30 ms in this frame.
        if (taskTime > 0.03f) {
            Warn("GameTasks took " + taskTime);
        }
    }

    void RunTasks () {

        // Tasks added during this pass, including repeats, land in pending, so the list being
        // iterated is not modified.
        tasks.AddRange(pending);
        pending.Clear();

        foreach (GameTask task in tasks) {

            // A destroyed GameObject compares equal to null in Unity, so the task ends without
            // running further.
            if (task.invoker == null) {
                task.done = true;
                continue;
            }

            task.elapsed += Time.unscaledDeltaTime;

            // Over budget, a task runs, and then to completion, only once it is past both its
            // delay and maxTime. Under budget, a ready task steps until the budget is exceeded,
            // unless it has already reached maxTime. For example, with maxTime 1, a task 0.5 s old
            // pauses when over 15 ms, but after 1 s it finishes regardless.
            if (stopwatch.ElapsedMilliseconds > maxFrameMS) {
                if (task.elapsed > task.startDelay && task.elapsed > task.maxTime) {
                    while (task.Step()) { }
                }
            } else {
                if (task.elapsed >= task.startDelay) {
                    while (task.Step()) {
                        if (stopwatch.ElapsedMilliseconds > maxFrameMS && task.elapsed < task.maxTime) {
                            break;
                        }
                    }
                }
            }
        }

        // Walking backwards lets RemoveAt run without skipping entries. A repeat is queued only
        // while its invoker still exists.
        for (int i = tasks.Count - 1; i >= 0; i--) {
            GameTask gameTask = tasks[i];
            if (gameTask.done) {
                if (gameTask.repeat && gameTask.invoker != null) {
                    RepeatTask(gameTask);
                }
                tasks.RemoveAt(i);
            }
        }

        taskCount = tasks.Count;
        if (taskCount > 100) {
            Warn("Task count: " + taskCount);
        }
    }

    void Warn (string message) {
        Debug.LogWarning(message);
    }

}
