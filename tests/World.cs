/*
 * xUnit builds a new instance for every test, so the constructor sets up and Dispose resets the
 * engine and deletes the folder around each one.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>Each test starts from a reset engine and a fresh save folder.</summary>
public abstract class World : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected World()
    {
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        // These static flags outlive a test, so they are reset here.
        MainMenuController.hasToOpenPicker = false;
        MainMenuController.scrollToBottomOpenedPicker = false;
        BulletBehaviour.DESTROY_BULLETS = false;
        RocketBehaviour.DESTROY_ROCKETS = false;
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }
}
