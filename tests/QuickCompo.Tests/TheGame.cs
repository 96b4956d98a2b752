/*
 * Helpers that let tests drive one shared game by handing scenes made-up input. The static
 * constructor runs a single frame, so LoadContent builds the GameManager before any test uses it.
 * Scenes act on a key's release or a button's press against the last frame, so each input helper
 * presets oldState or calls HandleInput twice. Saved scores go to a temporary folder for this
 * process, and ClearScores deletes it.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using QuickCompo;
using Xunit;

// One game window serves every test, and its graphics calls must stay on one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickCompo.Tests
{
    /// <summary>
    /// The running Game1 the tests share, with the saved games kept in a folder of their own.
    /// </summary>
    static class TheGame
    {
        public static readonly Game1 Instance;
        static readonly string s_DataHome = Path.Combine(Path.GetTempPath(), "QuickCompoTests" + Environment.ProcessId);

        static TheGame()
        {
            // Set before the game exists, because on Linux .NET takes the local application data
            // folder from this variable, and that folder is where the storage containers are made.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", s_DataHome);
            Instance = new Game1();
            Instance.RunOneFrame();
        }

        public static void ClearScores()
        {
            if (Directory.Exists(s_DataHome))
                Directory.Delete(s_DataHome, true);
        }

        public static T Get<T>(object owner, string name)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // The field is looked up on the owner's runtime type, so a private field is found only
            // if that type declares it.
            return (T)owner.GetType().GetField(name, flags).GetValue(owner);
        }

        /// <summary>Whether Exit was called since the last look.</summary>
        public static bool Exited()
        {
            FieldInfo field = typeof(Game).GetField("_shouldExit", BindingFlags.Instance | BindingFlags.NonPublic);
            bool exited = (bool)field.GetValue(Instance);
            field.SetValue(Instance, false);
            return exited;
        }

        /// <summary>A key pressed last frame and up now, as the menu sees a key press.</summary>
        public static void Release(Scene scene, Keys key)
        {
            scene.oldState = new KeyboardState(key);
            scene.HandleInput(Instance);
        }

        public static PlayScene StartPlay(GameManager gameman)
        {
            gameman.m_currentScene = new MainMenuScene(gameman);
            Release(gameman.m_currentScene, Keys.Enter);
            return (PlayScene)gameman.m_currentScene;
        }

        public static void Run(Scene scene, int updates)
        {
            for (int i = 0; i < updates; i++)
                scene.Update(Instance);
        }

        public static void Click(PlayScene play, int x, int y, bool right = false)
        {
            ButtonState left = right ? ButtonState.Released : ButtonState.Pressed;
            ButtonState rightButton = right ? ButtonState.Pressed : ButtonState.Released;
            // Press, then release. After the second call the scene's old mouse state is up again,
            // so the next Click counts as a new press.
            play.HandleInput(new MouseState(x, y, 0, left, ButtonState.Released, rightButton,
                ButtonState.Released, ButtonState.Released), new KeyboardState());
            play.HandleInput(new MouseState(x, y, 0, ButtonState.Released, ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released), new KeyboardState());
        }

        public static void Type(PlayScene play, Keys key)
        {
            // The key is down in this call and up in the next, and the release is when PlayScene
            // acts on it.
            play.HandleInput(new MouseState(), new KeyboardState(key));
            play.HandleInput(new MouseState(), new KeyboardState());
        }
    }
}
