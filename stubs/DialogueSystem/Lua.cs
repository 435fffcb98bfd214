// Stand-in for PixelCrushers.DialogueSystem.Lua (Dialogue System): the Lua environment, run by MoonSharp.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MoonSharp.Interpreter;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class Lua
    {
        internal static readonly Script Environment = NewEnvironment();
        internal static readonly Table Variables = NewVariables();

        /// <summary>
        /// MoonSharp takes the UnityEngine stand-in for Unity and prints an error while it sets up
        /// a Unity script loader (never used here), so its first start runs with stdout muted.
        /// </summary>
        private static Script NewEnvironment()
        {
            var stdout = Console.Out;
            Console.SetOut(TextWriter.Null);
            try
            {
                return new Script();
            }
            finally
            {
                Console.SetOut(stdout);
            }
        }

        private static Table NewVariables()
        {
            var table = new Table(Environment);
            Environment.Globals["Variable"] = table;
            return table;
        }

        public struct Result
        {
            private readonly DynValue value;

            public Result(DynValue value)
            {
                this.value = value;
            }

            public bool AsBool { get { return value.CastToBool(); } }

            /// <summary>nil reads as "".</summary>
            public string AsString { get { return value.IsNil() ? "" : value.ToPrintString(); } }
        }

        /// <summary>
        /// Makes a Lua global that calls method on target; Lua numbers arrive as double and are
        /// converted to the parameter types.
        /// </summary>
        public static void RegisterFunction(string functionName, object target, MethodInfo method)
        {
            var parameters = method.GetParameters();
            Environment.Globals[functionName] = new CallbackFunction((context, args) =>
            {
                var values = parameters.Select((p, i) =>
                {
                    var arg = args[i].ToObject();
                    return p.ParameterType == typeof(object) || arg == null ? arg : Convert.ChangeType(arg, p.ParameterType);
                }).ToArray();
                var result = method.Invoke(target, values);
                return method.ReturnType == typeof(void) ? DynValue.Nil : DynValue.FromObject(Environment, result);
            });
        }

        /// <summary>Runs code; a Lua error is logged and yields nil.</summary>
        internal static DynValue Run(string code)
        {
            if (string.IsNullOrEmpty(code)) return DynValue.Nil;
            try
            {
                return Environment.DoString(code);
            }
            catch (InterpreterException e)
            {
                Debug.LogError("Lua: " + code + ": " + e.DecoratedMessage);
                return DynValue.Nil;
            }
        }

        /// <summary>An empty condition holds.</summary>
        internal static bool IsTrue(string condition)
        {
            return string.IsNullOrEmpty(condition) || Run("return " + condition).CastToBool();
        }
    }
}
