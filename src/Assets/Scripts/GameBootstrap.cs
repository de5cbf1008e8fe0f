/*
 * Caps the frame rate at 60 and, unless a MagicMushroomGame already exists, adds one to this
 * object and builds the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameBootstrap : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 60;
        if (FindFirstObjectByType<MagicMushroomGame>() != null)
        {
            return;
        }

        gameObject.AddComponent<MagicMushroomGame>().SetupScene();
    }
}
