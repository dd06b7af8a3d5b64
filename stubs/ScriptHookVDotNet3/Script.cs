// Stand-in for ScriptHookVDotNet 3's Script class and its script domain, which create every
// script of a mod and raise its Tick, KeyDown and Aborted events, as the game's loader does.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public event EventHandler Aborted;

        /// <summary>
        /// The game goes on for ms while the script waits; here the game clock moves on.
        /// </summary>
        public static void Wait(int ms)
        {
            GameState.Time += ms;
        }

        public static void Yield()
        {
            Wait(GameState.FrameTime);
        }

        internal void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);
        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        internal void RaiseAborted() => Aborted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Creates one instance of every public, non-abstract Script subclass of an assembly and
    /// drives them frame by frame.
    /// </summary>
    public class ScriptDomain
    {
        public List<Script> Scripts = new List<Script>();

        public ScriptDomain(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsPublic && !type.IsAbstract && typeof(Script).IsAssignableFrom(type))
                {
                    Run(() => Scripts.Add((Script)Activator.CreateInstance(type)));
                }
            }
        }

        /// <summary>
        /// Runs one frame: the clock moves on and every script's Tick is raised.
        /// </summary>
        public void Frame()
        {
            GameState.FrameCount++;
            GameState.Time += GameState.FrameTime;
            foreach (Script script in Scripts.ToArray())
            {
                Run(script.RaiseTick);
            }
            Run(GameState.EndFrame);
            GameState.Pressed.Clear();
        }

        /// <summary>
        /// Presses a key: every script gets KeyDown, then a frame runs.
        /// </summary>
        public void Key(Keys key)
        {
            foreach (Script script in Scripts.ToArray())
            {
                Run(() => script.RaiseKeyDown(new KeyEventArgs(key)));
            }
            Frame();
        }

        /// <summary>
        /// Marks a menu control as just pressed for the next frame.
        /// </summary>
        public void Press(Control control)
        {
            GameState.Pressed.Add(control);
        }

        public void Unload()
        {
            foreach (Script script in Scripts)
            {
                Run(script.RaiseAborted);
            }
        }

        // As in the game, a script that throws is reported and the others go on.
        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                GameState.Print("error", (ex is TargetInvocationException ? ex.InnerException : ex).ToString());
            }
            GameState.Flush();
        }
    }
}
