// Stand-in for the Unity player (Unity engine): the host API that runs frames, feeds input and empties the scene.
using System;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static double fixedDebt;

        /// Runs one frame of the given real duration: Start, FixedUpdate steps with physics, Update, coroutines, LateUpdate, end of frame, Destroy.
        public static void Step(float seconds)
        {
            Time.frames++;
            Time.unscaledFrameDelta = seconds;
            Time.frameDelta = seconds * Time.timeScale;
            Time.realTime += seconds;
            Time.scaledTime += Time.frameDelta;
            Input.NextFrame();
            PlayerLoop.RunStarts();
            fixedDebt += Time.frameDelta;
            while (Time.fixedDeltaTime > 0f && fixedDebt >= Time.fixedDeltaTime - 1e-6)
            {
                fixedDebt -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    PlayerLoop.Broadcast("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                finally { Time.inFixedStep = false; }
                PlayerLoop.RunStarts();
            }
            PlayerLoop.Broadcast("Update");
            PlayerLoop.ResumeCoroutines(false);
            PlayerLoop.Broadcast("LateUpdate");
            PlayerLoop.ResumeCoroutines(true);
            PlayerLoop.DestroyDue();
        }

        /// Activates the given inactive roots together and then wakes them, as loading a scene does.
        public static void Load(params GameObject[] roots)
        {
            foreach (GameObject root in roots) root.active = true;
            foreach (GameObject root in roots) PlayerLoop.Refresh(root);
        }

        public static void Press(KeyCode key) { Input.pressed.Add(key); }
        /// Holding a key down also counts as pressing it on the next frame.
        public static void Hold(KeyCode key, bool down)
        {
            if (!down) Input.held.Remove(key);
            else if (Input.held.Add(key)) Input.pressed.Add(key);
        }
        public static void Scroll(float delta) { Input.pendingScroll += delta; }

        /// Empties the scene and resets time, input, physics and loaded resources.
        public static void Reset()
        {
            PlayerLoop.Clear();
            Physics.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            fixedDebt = 0;
            Application.isPlaying = true;
        }
    }
}
