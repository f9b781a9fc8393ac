using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.application.CysavikActions.Model
{
	public class FileLevelUIException : Exception
	{
		public FileLevelUIException(string message) : base(message) { }
	}

	public class FileLevelUIArgumentException : FileLevelUIException
	{
		public FileLevelUIArgumentException(string message) : base(message) { }
	}

	public class FileLevelUITypeException : FileLevelUIException
	{
		public FileLevelUITypeException(string message) : base(message) { }
	}

	public class FileLevelUIEvalException : FileLevelUIException
	{
		public FileLevelUIEvalException(string message) : base(message) { }
	}

	public class FileLevelUICompareException : FileLevelUIException
	{
		public FileLevelUICompareException(string message) : base(message) { }
	}

	public class FileLevelUILookupException : FileLevelUIException
	{
		public FileLevelUILookupException(string message) : base(message) { }
	}

	/// <summary>
	/// Wraps the arguments passed to a function call.
	/// </summary>
	public class FileLevelUIFuncArguments
	{
		private readonly List<object> _mArgs;

		/// <summary>
		/// Keeps the caller's list itself, so later changes to that list show through Args.
		/// </summary>
		public FileLevelUIFuncArguments(List<object> args)
		{
			_mArgs = args;
		}

		public List<object> Args => _mArgs;
	}

	/// <summary>
	/// Lazily-evaluated wrapper around a function's raw (unevaluated) args.
	/// Allows builtins/operators to evaluate only the arguments they need, instead of
	/// eagerly evaluating every operand (which forces evaluation of null-guarded expressions).
	/// </summary>
	public class FileLevelUILazyFuncArguments
	{
		private readonly List<object> _mRawArgs;
		private readonly FileLevelUILangEngine _mEngine;

		public FileLevelUILazyFuncArguments(List<object> rawArgs, FileLevelUILangEngine engine)
		{
			_mRawArgs = rawArgs;
			_mEngine = engine;
		}

		public List<object> RawArgs => _mRawArgs;

		public FileLevelUILangEngine Engine => _mEngine;

		/// <summary>Evaluates a single arg at the given index. Returns null if the index is out of range.</summary>
		public object EvalArg(int index)
		{
			// Out-of-range indexes give null rather than throwing, so callers cannot tell a
			// missing arg from one that evaluates to null.
			if (index < 0 || index >= _mRawArgs.Count) return null;
			return _mEngine.Eval(_mRawArgs[index]);
		}
	}

	/// <summary>
	/// Exposes the current iteration through the "$iterator" member.
	/// </summary>
	public class FileLevelUIIteratorContextObject : IFileLevelUIAccessible
	{
		private readonly FileLevelUIIteratorValueContextObject _iteratorValue;

		public FileLevelUIIteratorContextObject(object value, long index)
		{
			_iteratorValue = new FileLevelUIIteratorValueContextObject(value, index);
		}

		public object Access(string memberName)
		{
			// Only "$iterator", matched in any case, resolves; every other name gives null so
			// lookup can move on to other scopes.
			if (string.Equals(memberName, "$iterator", StringComparison.OrdinalIgnoreCase))
			{
				return _iteratorValue;
			}

			return null;
		}
	}

	/// <summary>
	/// Exposes the value and index of the current iteration.
	/// </summary>
	public class FileLevelUIIteratorValueContextObject : IFileLevelUIAccessible
	{
		private readonly object _value;
		private readonly long _index;

		public FileLevelUIIteratorValueContextObject(object value, long index)
		{
			_value = value;
			_index = index;
		}

		public object Access(string memberName)
		{
			if (string.Equals(memberName, "value", StringComparison.OrdinalIgnoreCase))
			{
				// Accessible values are returned unchanged; a raw JObject is wrapped so member
				// access works on it; anything else is returned as is.
				if (_value is IFileLevelUIAccessible val) return val;
				
				if (_value is Newtonsoft.Json.Linq.JObject obj) return new FLUIContextObject(obj);
				
				return _value;
			}
			if (string.Equals(memberName, "index", StringComparison.OrdinalIgnoreCase))
			{
				// The index is returned as a boxed long, not an int.
				return _index;
			}

			return null;
		}
	}

	/// <summary>
	/// An accessible context object with semi-static lifetime. It is to be defined programmatically,
	/// as opposed to creating it using the JSON file.
	/// </summary>
	public class FileLevelUIMapContextObject : IFileLevelUIAccessible
	{
		private readonly Dictionary<string, object> _members;

		public FileLevelUIMapContextObject(Dictionary<string, object> members)
		{
			// The members are copied into a case-insensitive dictionary, so later changes to the
			// caller's map are not seen and keys differing only in case throw here.
			_members = new Dictionary<string, object>(members, StringComparer.OrdinalIgnoreCase);
		}

		/// <param name="memberKeyName"> Name of the accessible member. </param>
		/// <returns>
		/// The member's value, or null if either the memberKeyName is not
		/// found or the corresponding value is null.
		/// </returns>
		public object Access(string memberKeyName)
		{
			if (!_members.TryGetValue(memberKeyName, out var value))
			{
				return null;
			}

			return value;
		}
	/// <summary>
	/// Returns a copy of the members whose keys compare case-sensitively.
	/// </summary>
	public System.Collections.Generic.IReadOnlyDictionary<string, object> ToDictionary() => new System.Collections.Generic.Dictionary<string, object>(_members);
}
}
