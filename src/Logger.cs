/*
 * Mirrors Unity log output into logger.txt under Settings.DataPath while the component is enabled.
 * Hook truncates the file and then subscribes to Application.logMessageReceived, and UnHook
 * unsubscribes. Each message is appended as a timestamped line, and messages other than plain Log
 * also get a managed stack trace. A GameResetEvent truncates the file again.
 */
namespace BRIREVAN
{
    using System;
    using EventHandler=BRIREVAN.Events.EventHandler;
    using System.IO;
    using System.Diagnostics;
    using BRIREVAN.Events;
    using UnityEngine;

    public class Logger : EventHandler
    {
        // PRIVATE - Private Members
        private string filename;
        private bool hooked;

        // OnEnable()
        protected override void OnEnable()
        {
            Hook();
            base.OnEnable();
        }

        // OnDisable()
        protected override void OnDisable()
        {
            UnHook();
            base.OnDisable();
        }

        // SubscribeEvents()
        public override void SubscribeEvents()
        {
            Events.AddListener<GameResetEvent>(OnGameReset);
        }

        // UnsubscribeEvents()
        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameResetEvent>(OnGameReset);
        }

        // OnGameReset()
        protected virtual void OnGameReset(GameResetEvent e)
        {
            Reset();
        }

        // Hook()
        public void Hook()
        {
            filename = Path.Combine(Settings.DataPath, "logger.txt");
            // hooked must be set before Reset, which writes only when hooked; that first write
            // creates or truncates the file that the check below looks for.
            hooked = true;
            Reset();

            // If the write left no file, no callback is subscribed, so messages are not written at
            // all.
            if (!File.Exists(filename))
            {
                Log.Warning(string.Format("Logger.OnEnable() filename={0} can't be created, initialize failed", filename));
                return;
            }

            Application.logMessageReceived += OnLogCallback;
        }

        // UnHook()
        public void UnHook()
        {
            Application.logMessageReceived -= OnLogCallback;
            hooked = false;
        }

        // OnLogCallback()
        private void OnLogCallback(string logString, string stackTrace, LogType type)
        {
            bool got_stack = false;
            if (type != LogType.Log)
            {
                // Skips four frames and keeps file and line info; only warnings, errors, asserts
                // and exceptions reach this branch.
                StackTrace trace = new StackTrace(4, true);
                if (trace.ToString() != string.Empty)
                {
                    got_stack = true;
                    File.AppendAllText(filename, String.Format("[{0}] {1} {2}\n\n{3}\n\n", type, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), logString, trace));
                }
            }

            // Plain Log messages, and any whose trace came back empty, get one line: [type]
            // timestamp message.
            if (!got_stack)
            {
                File.AppendAllText(filename, String.Format("[{0}] {1} {2}\n", type, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), logString));
            }
        }

        // Reset()
        public void Reset()
        {
            // Does nothing until Hook has run, so a reset event while unhooked leaves the file
            // alone.
            if (hooked && filename != null)
            {
                File.WriteAllText(filename, String.Format("{0} {1}\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "Logger logfile initialized"));
            }
        }
    }
}
