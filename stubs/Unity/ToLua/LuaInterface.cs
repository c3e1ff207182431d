// Stand-in for ToLua's LuaInterface pieces the game calls: Debugger writes to the console, StringBuilderCache pools
// builders.
using System;
using System.Collections.Generic;
using System.Text;

namespace LuaInterface
{
    public static class Debugger
    {
        /// <summary>
        /// Messages go to the console, while ToLua's Debugger logs through Unity's Debug class.
        /// </summary>
        public static void Log(string message) { Console.WriteLine(message); }
        public static void Log(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogWarning(string message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(string message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class StringBuilderCache
    {
        static readonly Stack<StringBuilder> pool = new Stack<StringBuilder>();

        public static StringBuilder Acquire(int capacity = 256)
        {
            lock (pool)
            {
                if (pool.Count > 0)
                {
                    StringBuilder sb = pool.Pop();
                    sb.Clear();
                    if (sb.Capacity < capacity) sb.Capacity = capacity;
                    return sb;
                }
            }
            return new StringBuilder(capacity);
        }

        public static string GetStringAndRelease(StringBuilder sb)
        {
            string s = sb.ToString();
            lock (pool) pool.Push(sb);
            return s;
        }
    }
}
