// Stand-in for the scripting library's compiler, expressions and evaluation context, written from the
// calls of part 025. The code is parsed and run by Jint (JavaScript syntax); variables live in the
// context's LocalVars, and calls to functions that the script does not define go to DispatchFunctionCall.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Interop;

namespace MindFusion.Scripting
{
	/// <summary>Arguments of a call to a function that the script does not define.</summary>
	public class EvaluateFunctionEventArgs : EventArgs
	{
		private object result;

		public EvaluateFunctionEventArgs(string name, object[] arguments)
		{
			Name = name;
			Arguments = arguments;
		}

		public string Name { get; }
		public object[] Arguments { get; }

		/// <summary>The value of the call; setting it, even to null, marks the call as handled.</summary>
		public object Result
		{
			get { return result; }
			set { result = value; Handled = true; }
		}

		public bool Handled { get; private set; }
	}

	/// <summary>The variables that a script reads and writes, and the host's functions.</summary>
	public class EvaluationContext
	{
		public EvaluationContext(object host)
		{
			Host = host;
		}

		public object Host { get; }

		/// <summary>Variables by name; the script sees them as globals and its assignments come back here.</summary>
		public Dictionary<string, object> LocalVars { get; } = new Dictionary<string, object>();

		public event EventHandler<EvaluateFunctionEventArgs> DispatchFunctionCall;

		/// <summary>Raises DispatchFunctionCall; a call that no handler answers is an error.</summary>
		internal object CallFunction(string name, object[] arguments)
		{
			var e = new EvaluateFunctionEventArgs(name, arguments);
			DispatchFunctionCall?.Invoke(this, e);
			if (!e.Handled)
				throw new InvalidOperationException("The function " + name + " is not defined.");
			return e.Result;
		}
	}

	/// <summary>Parses code into an expression.</summary>
	public static class Compiler
	{
		/// <summary>Parses the code; a syntax error throws here. The flag is kept for the callers' signature.</summary>
		public static Expression Compile(string code, bool statements)
		{
			code = code ?? "";
			Prepared<Acornima.Ast.Script> script;
			try
			{
				script = Engine.PrepareScript(code);
			}
			catch (Exception e)
			{
				throw new FormatException("Syntax error: " + e.Message, e);
			}
			return new Expression(code, script);
		}
	}

	/// <summary>Compiled code: evaluating it runs it in a context and gives the value of its last statement.</summary>
	public class Expression
	{
		private static readonly Regex StringLiteral = new Regex(@"""(\\.|[^""\\])*""|'(\\.|[^'\\])*'");
		private static readonly Regex CallName = new Regex(@"(?<![\w.$])([A-Za-z_$][\w$]*)\s*\(");
		private static readonly HashSet<string> Keywords = new HashSet<string>
		{
			"if", "for", "while", "switch", "catch", "function", "return", "typeof", "new", "do", "with", "delete", "void", "in", "of"
		};

		private readonly string code;
		private readonly Prepared<Acornima.Ast.Script> script;
		private readonly string[] callNames;

		internal Expression(string code, Prepared<Acornima.Ast.Script> script)
		{
			this.code = code;
			this.script = script;
			callNames = CallName.Matches(StringLiteral.Replace(code, "\"\""))
				.Cast<Match>().Select(m => m.Groups[1].Value).Where(n => !Keywords.Contains(n)).Distinct().ToArray();
		}

		public object Evaluate(EvaluationContext context)
		{
			var engine = new Engine();
			ObjectInstance global = engine.Global;
			var builtIns = new HashSet<string>(global.GetOwnPropertyKeys().Select(k => k.ToString()));

			foreach (KeyValuePair<string, object> variable in context.LocalVars)
				engine.SetValue(variable.Key, JsValue.FromObject(engine, variable.Value));

			// Names called but neither built in nor variables are the host's functions, unless the
			// script declares them itself (a declaration replaces these).
			var hostFunctions = new Dictionary<string, JsValue>();
			foreach (string name in callNames)
			{
				if (builtIns.Contains(name) || context.LocalVars.ContainsKey(name))
					continue;
				string functionName = name;
				engine.SetValue(functionName, new ClrFunction(engine, functionName, (self, args) =>
					JsValue.FromObject(engine, context.CallFunction(functionName, args.Select(a => a.ToObject()).ToArray()))));
				hostFunctions[functionName] = global.Get(functionName);
			}

			JsValue result;
			try
			{
				result = engine.Evaluate(script);
			}
			catch (JavaScriptException e)
			{
				throw new InvalidOperationException(e.Message, e);
			}
			finally
			{
				// Every global that the script or the context made goes back to the variables.
				foreach (JsValue key in global.GetOwnPropertyKeys())
				{
					string name = key.ToString();
					if (builtIns.Contains(name))
						continue;
					JsValue value = global.Get(name);
					if (hostFunctions.TryGetValue(name, out JsValue host) && ReferenceEquals(host, value))
						continue;
					if (value is Function)
						continue;
					context.LocalVars[name] = value.ToObject();
				}
			}
			return result.IsUndefined() ? null : result.ToObject();
		}

		public override string ToString() => code;
	}
}
