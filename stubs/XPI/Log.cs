// Stand-in for the platform's log (XPI.Log): writes to stdout through the engine's Debug.
// A screen print logs its content.
using System;
using UnityEngine;

namespace XPI
{
    public static class Log
    {
        /// <summary>A named logger of one domain.</summary>
        public interface ILogger
        {
        }

        public enum PrintScreenType
        {
            Normal,
            Subtitle,
        }

        /// <summary>Text shown over the screen for timeout seconds.</summary>
        public class PrintScreenOptions
        {
            public string content;
            public float timeout;
            public PrintScreenType type;
        }

        public static void Info(object message) => UnityEngine.Debug.Log(message);

        /// <summary>The colour only tints the editor console; here the line is plain.</summary>
        public static void Info(object message, Color color) => UnityEngine.Debug.Log(message);

        public static void Warning(object message) => UnityEngine.Debug.LogWarning(message);

        public static void Warning(object message, Color color) => UnityEngine.Debug.LogWarning(message);

        public static void Error(object message) => UnityEngine.Debug.LogError(message);

        public static void Error(object message, Color color) => UnityEngine.Debug.LogError(message);

        public static void Exception(Exception exception) => UnityEngine.Debug.LogException(exception);

        public static ILogger GetLogger(string name) => new Logger(name);

        /// <summary>No screen here: the content goes to the log.</summary>
        public static void PrintScreen(PrintScreenOptions options)
        {
            UnityEngine.Debug.Log($"[PrintScreen {options.type} {options.timeout:0.##}s] {options.content}");
        }

        sealed class Logger : ILogger
        {
            readonly string _name;

            public Logger(string name)
            {
                _name = name;
            }

            public override string ToString() => _name;
        }
    }
}
