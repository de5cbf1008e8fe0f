// Stand-in for the Unity engine's player loop: the host and the tests drive the one scene with it.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneRunner
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        private static double time;
        private static double fixedTime;

        // The live objects, in the order they were made.
        public static IReadOnlyList<GameObject> Objects => objects;

        // A fresh, empty scene.
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            Physics2D.Reset();
            time = 0.0;
            fixedTime = 0.0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.mousePosition = Vector3.zero;
            Application.targetFrameRate = -1;
            Application.quitCalled = false;
        }

        // One frame of deltaTime seconds: FixedUpdate and a physics step for each whole fixed step that it covers,
        // then Update, then the objects destroyed in it go. leftButtonDown holds the left button down in this frame.
        public static void Frame(float deltaTime, bool leftButtonDown = false)
        {
            Input.leftButtonDown = leftButtonDown;
            time += deltaTime;
            // During FixedUpdate, Time still holds the last frame's values; Unity gives
            // fixedDeltaTime there.
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                SendToAll("FixedUpdate");
                Physics2D.Step();
            }

            Time.time = (float)time;
            Time.deltaTime = deltaTime;
            SendToAll("Update");
            foreach (GameObject gameObject in destroyQueue.ToArray())
            {
                DestroyNow(gameObject);
            }

            destroyQueue.Clear();
            Input.leftButtonDown = false;
        }

        private static void SendToAll(string message)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    gameObject.SendMessage(message);
                }
            }
        }

        private static void DestroyNow(GameObject gameObject)
        {
            if (!objects.Remove(gameObject))
            {
                return;
            }

            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }

            foreach (GameObject child in objects.ToArray())
            {
                if (ReferenceEquals(child.transform.parentObject, gameObject))
                {
                    DestroyNow(child);
                }
            }
        }
    }
}
