// Stand-in for the shell's back-key handling: a stack of handlers; there is no back key here, so nothing presses it.
using System;
using System.Collections.Generic;

namespace App.Main
{
    public static class EscapeHandler
    {
        static readonly List<Func<bool>> _handlers = new List<Func<bool>>();
        static Action _defaultHandler;

        /// <summary>Adds a handler on top; a handler answers true when it used the key.</summary>
        public static void RegisterHandler(Func<bool> handler)
        {
            if (handler != null)
            {
                _handlers.Remove(handler);
                _handlers.Add(handler);
            }
        }

        public static void UnRegisterHandler(Func<bool> handler)
        {
            _handlers.Remove(handler);
        }

        /// <summary>The handler that runs when no registered handler used the key.</summary>
        public static void SetDefaultHandler(Action handler)
        {
            _defaultHandler = handler;
        }
    }
}
