/*
 * Evaluates expression trees made of FLUILangExprNode against a context object, a feature set and
 * translation tables. Eval returns literals unchanged, maps lists element by element, and
 * dispatches each node by its upper-cased function name: lazy functions get raw arguments and
 * evaluate them on demand, all others get arguments already evaluated through EvaluateArgs. The
 * exact flag chooses between throwing typed exceptions and returning null on bad arity, types,
 * lookups or comparisons. ARRAY_TRANSFORM and LOOKUP share state through the iterator field, which
 * is set per item and restored afterwards. The comparison extensions at the end back the EQ family
 * and CONTAINS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace WelraVik.application.CysavikActions.Model
{
    public class FileLevelUILangEngine
    {
        /// <summary>
        /// Eager functions: Eval evaluates every argument before the call.
        /// </summary>
        private readonly Dictionary<string, Func<FileLevelUIFuncArguments, object>> _mFunctionsDict;
        /// <summary>
        /// Lazy functions get the unevaluated arguments plus this engine, so they decide when and
        /// how often each argument is evaluated.
        /// </summary>
        private readonly Dictionary<string, Func<FileLevelUILazyFuncArguments, object>> _mLazyFunctionsDict;
        /// <summary>
        /// True makes every reported error throw; false makes the failing function yield null so
        /// evaluation carries on.
        /// </summary>
        private readonly bool _mExact;
        /// <summary>
        /// Current item of the innermost running ARRAY_TRANSFORM, null outside one; LOOKUP falls
        /// back to it for the first path segment only.
        /// </summary>
        private IFileLevelUIAccessible _mIteratorObject;

        public Dictionary<string, Dictionary<string, string>> Translations
        {
            get => _mTransations;
            // Rebuilds both levels with case-insensitive comparers, so language codes and message
            // ids match in any case; a null value throws, and two keys differing only by case
            // throw ArgumentException from ToDictionary.
            set => _mTransations = value
                .ToDictionary(
                    outerPair => outerPair.Key,
                    outerPair => outerPair.Value.ToDictionary(
                        innerPair => innerPair.Key,
                        innerPair => innerPair.Value,
                        StringComparer.OrdinalIgnoreCase
                    ),
                    StringComparer.OrdinalIgnoreCase);
        }

        public IFileLevelUIContextObject ContextObject { get; set; }
        /// <summary>
        /// HAS_FEATURE tests membership with this set's own comparer; the default set compares
        /// case-sensitively.
        /// </summary>
        public HashSet<string> Features { get; set; } = new HashSet<string> { "abc-manual-file-locking" };
        /// <summary>
        /// TR tries these in order and stops at the first language that has the message.
        /// </summary>
        public List<string> PreferredLanguages { get; set; } = new List<string> { "en" };

        /// <summary>
        /// Backing store for Translations; it already carries the case-insensitive outer comparer
        /// before the setter is ever used.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> _mTransations = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public FileLevelUILangEngine(bool exact)
        {
            _mExact = exact;

            // Keys are upper-case because Eval upper-cases the node's name first, so concat,
            // Concat and CONCAT all reach builtinCONCAT.
            _mFunctionsDict = new Dictionary<string, Func<FileLevelUIFuncArguments, object>>
            {
                { "LOOKUP", builtinLOOKUP },
                { "NOT", builtinNOT },
                { "AND", builtinAND },
                { "OR", builtinOR },
                { "EQ", builtinEQ },
                { "NEQ", builtinNEQ },
                { "LT", builtinLT },
                { "GT", builtinGT },
                { "LTEQ", builtinLTEQ },
                { "GTEQ", builtinGTEQ },
                { "LOWERCASE", builtinLOWERCASE },
                { "UPPERCASE", builtinUPPERCASE },
                { "IFNULL", builtinIFNULL },
                { "IS_NULL", builtinIS_NULL },
                { "CASE", builtinCASE },
                { "CONCAT", builtinCONCAT },
                { "HAS_FEATURE", builtinHAS_FEATURE },
                { "CONTAINS", builtinCONTAINS },
                { "HAS_PREFIX", builtinHAS_PREFIX },
                { "TR", builtinTR },
                { "INTERPOLATE", builtinINTERPOLATE },
                { "MAP", builtinMAP },
                { "ARRAY", builtinARRAY },
            };
            // Checked before the eager table, so a name present in both would run lazily.
            _mLazyFunctionsDict = new Dictionary<string, Func<FileLevelUILazyFuncArguments, object>>
            {
                { "ARRAY_TRANSFORM", builtinARRAY_TRANSFORM },
            };
        }

        public object Eval(object obj)
        {
            // Null and any type not matched below leave the switch and end in the exact-mode
            // check.
            switch (obj)
            {
                case long _:
                case bool _:
                case string _:
                    return obj;
                case FLUILangExprNode node:
                    {
                        // ToUpper without arguments uses the current culture.
                        var functionName = node.Func.ToUpper();

                        if (_mLazyFunctionsDict.ContainsKey(functionName))
                        {
                            var lazyArgs = node.Args as List<object>;
                            // A single non-list argument is wrapped so lazy functions can always
                            // index into a list.
                            if (lazyArgs == null)
                            {
                                lazyArgs = new List<object>();
                                lazyArgs.Add(node.Args);
                            }
                            return _mLazyFunctionsDict[functionName].Invoke(new FileLevelUILazyFuncArguments(lazyArgs, this));
                        }

                        if (_mFunctionsDict.ContainsKey(functionName))
                        {
                            return _mFunctionsDict[functionName].Invoke(new FileLevelUIFuncArguments(EvaluateArgs(node.Args)));
                        }

                        // An unknown function name leaves the switch and becomes an error or null
                        // below.
                        break;
                    }

                // Strings never reach this case: they match earlier, and string is
                // IEnumerable<char>, not IEnumerable<object>. The result is a new List<object>,
                // the shape the builtins test for.
                case IEnumerable<object> enumerable:
                    return enumerable.Select(o => Eval(o)).ToList();
            }

            if (_mExact)
            {
                throw new FileLevelUIEvalException("Unknown object type in Eval");
            }

            return null;
        }

        /// <summary>
        /// Turns a node's raw Args into the evaluated argument list. A list is evaluated element by
        /// element; a single value is evaluated once, and if that yields a list it becomes the
        /// whole argument list. So a bare ARRAY(1,2) node as Args gives EQ the two arguments 1 and
        /// 2, not one list.
        /// </summary>
        private List<object> EvaluateArgs(object args)
        {
            switch (args)
            {
                case List<object> list:
                    return list.Select(Eval).ToList();
                default:
                    {
                        var obj = Eval(args);

                        switch (obj)
                        {
                            case List<object> objList:
                                return objList;
                            default:
                                return new List<object> { obj };
                        }
                    }
            }
        }

        /// <summary>
        /// Walks string path segments through IFileLevelUIAccessible objects, starting from
        /// ContextObject or from an accessible first argument. Each segment must resolve to another
        /// accessible object, except the last, which may be a plain value that is then returned.
        /// E.g. LOOKUP("a","b") with a giving an object and b giving "x" returns "x", while a plain
        /// value at a is a type error because b still follows.
        /// </summary>
        object builtinLOOKUP(FileLevelUIFuncArguments arguments)
        {
            // If ContextObject is null and no iterator supplies the name, the first segment fails
            // as a lookup error.
            IFileLevelUIAccessible ctx = ContextObject;
            if (arguments.Args.Count == 0)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            var index = 0;
            var topLevel = true;
            if (arguments.Args[0] is IFileLevelUIAccessible obj)
            {
                ctx = obj;
                index += 1;
            }

            for (var i = index; i < arguments.Args.Count; i++)
            {
                object argument = arguments.Args[i];
                if (!(argument is string lookupPath))
                {
                    return reportInvalidArgumentTypeAndReturnNull(argument);
                }

                object access = ctx?.Access(lookupPath);
                // Only the first segment may fall back to the iterator of an enclosing
                // ARRAY_TRANSFORM, and only when the context has nothing under that name, so
                // context names shadow iterator names.
                if ((access == null) && topLevel && (_mIteratorObject != null))
                {
                    access = _mIteratorObject.Access(lookupPath);
                    if (access is IFileLevelUIAccessible iterationObj)
                    {
                        ctx = iterationObj;
                        topLevel = false;
                        // The iterator's object becomes the context and the next segment resolves
                        // inside it.
                        continue;
                    }

                    // A plain iterator value is returned only as the last segment; otherwise
                    // control continues below, where a non-last plain value becomes a type error.
                    if ((access != null) && (i == arguments.Args.Count - 1))
                    {
                        return access;
                    }
                }

                topLevel = false;
                if (access == null)
                {
                    return reportInvalidLookupAndReturnNull(lookupPath);
                }

                if (access is IFileLevelUIAccessible subObj)
                {
                    ctx = subObj;
                }
                else
                {
                    return (i == arguments.Args.Count - 1) ? access : reportInvalidArgumentTypeAndReturnNull(argument);
                }
            }

            // Reached when every segment gave an accessible object, or when the only argument was
            // the starting object itself.
            return ctx;
        }

        /// <summary>
        /// All three report helpers follow one rule: throw a typed exception in exact mode,
        /// otherwise return null for the caller to pass on.
        /// </summary>
        object reportInvalidNumberOfArgumentsAndReturnNull()
        {
            if (_mExact)
            {
                throw new FileLevelUIArgumentException("Invalid number of arguments");
            }

            return null;
        }

        object reportInvalidArgumentTypeAndReturnNull(object argument)
        {
            if (_mExact)
            {
                throw new FileLevelUITypeException($"Invalid type: {argument?.GetType()}");
            }

            return null;
        }

        object reportInvalidLookupAndReturnNull(string lookupPath)
        {
            if (_mExact)
            {
                throw new FileLevelUILookupException("Failed to look up: " + lookupPath);
            }

            return null;
        }

        object builtinNOT(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count != 1)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            switch (arguments.Args[0])
            {
                case bool condition:
                    return !condition;
                default:
                    return reportInvalidArgumentTypeAndReturnNull(arguments.Args[0]);
            }
        }

        object builtinAND(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count == 0)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            // First pass: any false argument makes the result false. A non-bool throws in exact
            // mode; otherwise it counts as neither true nor false, so with no false present the
            // second pass fails and the result is null, e.g. AND(true,"x") gives null.
            if (arguments.Args.Exists(o =>
                {
                    switch (o)
                    {
                        case bool condition:
                            return !condition;
                        default:
                            reportInvalidArgumentTypeAndReturnNull(o);
                            return false;
                    }
                }))
            {
                return false;
            }

            if (arguments.Args.TrueForAll(o =>
                {
                    switch (o)
                    {
                        case bool condition:
                            return condition;
                        default:
                            reportInvalidArgumentTypeAndReturnNull(o);
                            return false;
                    }
                }))
            {
                return true;
            }

            return null;
        }

        object builtinOR(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count == 0)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            // Mirrors AND: any true wins, all false gives false, and a non-bool with no true
            // present gives null, e.g. OR(false,3) gives null.
            if (arguments.Args.Exists(o =>
                {
                    switch (o)
                    {
                        case bool condition:
                            return condition;
                        default:
                            reportInvalidArgumentTypeAndReturnNull(o);
                            return false;
                    }
                }))
            {
                return true;
            }

            if (arguments.Args.TrueForAll(o =>
                {
                    switch (o)
                    {
                        case bool condition:
                            return !condition;
                        default:
                            reportInvalidArgumentTypeAndReturnNull(o);
                            return false;
                    }
                }))
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Checks a chain pairwise, each argument against the next, with compareResultLogic
        /// deciding whether a pair passes, so LT(1,2,3) means 1&lt;2 and 2&lt;3. E.g. EQ(1,1,2): 1
        /// against 1 gives 0 and passes, 1 against 2 gives -1 and fails, so the result is false and
        /// later pairs are not compared.
        /// </summary>
        object GenericBinaryCompare(FileLevelUIFuncArguments arguments, Func<int, bool> compareResultLogic)
        {
            if (arguments.Args.Count == 0)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            var prevArgument = arguments.Args[0];
            if (arguments.Args.Count == 1)
            {
                // With one argument there is no pair, and the result only says whether that
                // argument is non-null.
                return prevArgument != null;
            }

            foreach (var currArgument in arguments.Args.Skip(1))
            {
                try
                {
                    // prevArgument is typed object, so this binds to
                    // ComparisonExtensions.CompareTo, which throws for null, mismatched or
                    // non-comparable values; EQ(1,"1") is therefore a type mismatch, not false.
                    var compareResult = prevArgument.CompareTo(currArgument);
                    if (compareResultLogic.Invoke(compareResult))
                    {
                        prevArgument = currArgument;
                        continue;
                    }

                    return false;
                }
                catch (FileLevelUICompareException)
                {
                    if (_mExact)
                    {
                        throw;
                    }

                    return null;
                }
            }

            return true;
        }

        object builtinEQ(FileLevelUIFuncArguments arguments)
        {
            return GenericBinaryCompare(arguments, o => o == 0);
        }

        object builtinNEQ(FileLevelUIFuncArguments arguments)
        {
            // Only neighbours are compared, so NEQ(1,2,1) is true although the first and last
            // arguments are equal.
            return GenericBinaryCompare(arguments, o => o != 0);
        }

        object builtinLT(FileLevelUIFuncArguments arguments)
        {
            return GenericBinaryCompare(arguments, o => o < 0);
        }

        object builtinGT(FileLevelUIFuncArguments arguments)
        {
            return GenericBinaryCompare(arguments, o => o > 0);
        }

        object builtinLTEQ(FileLevelUIFuncArguments arguments)
        {
            return GenericBinaryCompare(arguments, o => o <= 0);
        }

        object builtinGTEQ(FileLevelUIFuncArguments arguments)
        {
            return GenericBinaryCompare(arguments, o => o >= 0);
        }

        object builtinLOWERCASE(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count != 1)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            switch (arguments.Args[0])
            {
                case string str:
                    // ToLower without arguments uses the current culture, as does ToUpper in
                    // UPPERCASE.
                    return str.ToLower();
                default:
                    return reportInvalidArgumentTypeAndReturnNull(arguments.Args[0]);
            }
        }

        object builtinUPPERCASE(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count != 1)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            switch (arguments.Args[0])
            {
                case string str:
                    return str.ToUpper();
                default:
                    return reportInvalidArgumentTypeAndReturnNull(arguments.Args[0]);
            }
        }

        object builtinIFNULL(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count == 0)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            // Returns the first non-null argument, or null when every argument is null.
            return arguments.Args.Find(o => o != null);
        }

        object builtinIS_NULL(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count != 1)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            return (arguments.Args[0] == null);
        }

        /// <summary>
        /// Reads arguments as condition/value pairs and returns the value of the first true
        /// condition; an odd trailing argument is the default. E.g. CASE(false,"a",true,"b","c")
        /// gives "b" and CASE(false,"a","c") gives "c"; with an even count and no true condition
        /// the result is null.
        /// </summary>
        object builtinCASE(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count == 0)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            var i = 0;
            for (; (arguments.Args.Count - i) >= 2; i += 2)
            {
                var arg = arguments.Args[i];
                switch (arg)
                {
                    case bool condition:
                        if (condition)
                        {
                            return arguments.Args[i + 1];
                        }
                        break;
                    default:
                        // A non-bool condition throws in exact mode; otherwise its pair is
                        // skipped.
                        reportInvalidArgumentTypeAndReturnNull(arguments.Args[i]);
                        break;
                }
            }

            if (i < arguments.Args.Count)
            {
                return arguments.Args[i];
            }

            return null;
        }

        object builtinCONCAT(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count == 0)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            // When all are longs or strings they join as text, e.g. CONCAT("v",2) gives "v2".
            if (arguments.Args.TrueForAll(o => o is long || o is string))
            {
                var result = new StringBuilder();
                foreach (var arg in arguments.Args)
                {
                    result.Append(arg);
                }

                return result.ToString();
            }

            // When all are lists they are flattened one level into a new list, e.g.
            // CONCAT(ARRAY(1),ARRAY(2,3)) gives [1,2,3].
            if (arguments.Args.TrueForAll(o => o is List<object>))
            {
                var result = new List<object>();
                foreach (var arg in arguments.Args)
                {
                    result.AddRange(arg as List<object>);
                }
                return result;
            }

            // Mixed kinds, or any null argument, reach this type error.
            return reportInvalidArgumentTypeAndReturnNull(
                arguments.Args.Find(o => o?.GetType() != arguments.Args[0]?.GetType())?.GetType());
        }

        object builtinCONTAINS(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count != 2)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            switch (arguments.Args[0])
            {
                // Membership uses the same comparison as EQ; an item whose type differs from the
                // needle throws a compare exception, which outside exact mode skips that item and
                // keeps searching.
                case List<object> argsList:
                    var what = arguments.Args[1];
                    foreach (var object_ in argsList)
                    {
                        try
                        {
                            if (object_.CompareTo(what) == 0)
                            {
                                return true;
                            }
                        }
                        catch (FileLevelUICompareException)
                        {
                            if (_mExact)
                            {
                                throw;
                            }
                        }
                    }

                    return false;
                // A string haystack needs a string needle, and the substring test is ordinal and
                // case-sensitive; any other pairing is a type error.
                case string haystack when arguments.Args[1] is string needle:
                    return haystack.Contains(needle);
                default:
                    return reportInvalidArgumentTypeAndReturnNull(arguments.Args[0]);
            }
        }

        object builtinHAS_PREFIX(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count < 2 || arguments.Args.Count > 3)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            if (!(arguments.Args[0] is string haystack))
            {
                return reportInvalidArgumentTypeAndReturnNull(arguments.Args[0]);
            }

            if (!(arguments.Args[1] is string needle))
            {
                return reportInvalidArgumentTypeAndReturnNull(arguments.Args[1]);
            }

            // Case-insensitive unless a third argument true is given; both modes compare
            // ordinally.
            var caseSensitive = false;
            if (arguments.Args.Count == 3)
            {
                switch (arguments.Args[2])
                {
                    case bool sensitivity:
                        caseSensitive = sensitivity;
                        break;
                    default:
                        return reportInvalidArgumentTypeAndReturnNull(arguments.Args[2]);
                }
            }

            return caseSensitive ? haystack.StartsWith(needle, StringComparison.Ordinal) : haystack.StartsWith(needle, StringComparison.OrdinalIgnoreCase);
        }

        object builtinINTERPOLATE(FileLevelUIFuncArguments arguments)
        {
            // The template plus at most ten values, matching the single-digit placeholders $0 to
            // $9.
            if (arguments.Args.Count == 0 || arguments.Args.Count > 11)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            if (!(arguments.Args[0] is string input))
            {
                return reportInvalidArgumentTypeAndReturnNull(arguments.Args[0]);
            }

            var args = arguments.Args.Skip(1);
            // $n becomes the n-th value after the template and $$ a literal dollar; a placeholder
            // with no value, or a null value, becomes empty. E.g. INTERPOLATE("$0 of $1 $$",3,5)
            // gives "3 of 5 $". A dollar followed by anything else is left as written.
            return Regex.Replace(input, "\\$(\\d|\\$)", match =>
            {
                var group = match.Value;
                if (group == "$$")
                {
                    return "$";
                }
                else if (int.TryParse(group.Substring(1), out int index) && index < args.Count())
                {
                    return args.ElementAt(index)?.ToString() ?? string.Empty;
                }
                return string.Empty;
            });
        }

        object builtinTR(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count != 1 && arguments.Args.Count != 2)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            if (!(arguments.Args[0] is string msgId))
            {
                return reportInvalidArgumentTypeAndReturnNull(arguments.Args[0]);
            }

            // E.g. with PreferredLanguages ["de","en"] and a message present only under en, the en
            // text is returned; case of the language code and message id does not matter.
            foreach (var language in PreferredLanguages)
            {
                if (Translations.TryGetValue(language, out var map) && map.TryGetValue(msgId, out var translated))
                {
                    return translated;
                }
            }

            // With no translation in any preferred language, a string second argument is returned,
            // else the message id itself; a non-string fallback is ignored.
            if (arguments.Args.Count == 2 && arguments.Args[1] is string fallback)
            {
                return fallback;
            }

            return msgId;
        }

        object builtinHAS_FEATURE(FileLevelUIFuncArguments arguments)
        {
            if (arguments.Args.Count != 1)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            if (!(arguments.Args[0] is string arg0))
            {
                return reportInvalidArgumentTypeAndReturnNull(arguments.Args[0]);
            }

            return Features.Contains(arg0);
        }

        /// <summary>
        /// Lazy so the second argument can be evaluated once per item. The first argument must
        /// evaluate to a list; for each element the iterator is replaced by one holding the item
        /// and its index, the second argument is evaluated, and results are collected in order, so
        /// a three-item list evaluates the expression three times and yields three results.
        /// </summary>
        object builtinARRAY_TRANSFORM(FileLevelUILazyFuncArguments arguments)
        {
            if (arguments.RawArgs.Count != 2)
            {
                return reportInvalidNumberOfArgumentsAndReturnNull();
            }

            var listObj = arguments.EvalArg(0);
            if (!(listObj is List<object> list))
            {
                return reportInvalidArgumentTypeAndReturnNull(listObj);
            }

            if (list.Count == 0)
            {
                // An empty list returns at once, so the expression is never evaluated.
                return new List<object>();
            }

            List<object> result = new List<object>(list.Count);
            // Saving and restoring the previous iterator in finally lets transforms nest and keeps
            // a thrown exception from leaving a stale iterator visible to later LOOKUP calls.
            var oldIteratorObject = _mIteratorObject;
            try
            {
                for (var i = 0; i < list.Count; i++)
                {
                    var item = list[i];

                    // create an iterator object
                    _mIteratorObject = new FileLevelUIIteratorContextObject(item, i);
                    var evaluated = arguments.EvalArg(1);

                    result.Add(evaluated);
                }
            }
            finally
            {
                _mIteratorObject = oldIteratorObject;
            }

            return result;
        }

        /// <summary>
        /// Builds a keyed context from [key, value] pairs, e.g. MAP(ARRAY("a",1),ARRAY("b",2)) maps
        /// a to 1 and b to 2. A repeated key keeps its last value and no arguments give an empty
        /// map. A lone pair given as a bare ARRAY node for Args is spread by EvaluateArgs into "a"
        /// and 1 and fails the check below.
        /// </summary>
        object builtinMAP(FileLevelUIFuncArguments arguments)
        {
            var contextObj = new Dictionary<string, object>(arguments.Args.Count);
            for (var i = 0; i < arguments.Args.Count; i++)
            {
                var arg = arguments.Args[i];
                // each argument must be an array of two elements: [key, value]
                if (!(arg is List<object> kvList) || kvList.Count != 2)
                {
                    return reportInvalidArgumentTypeAndReturnNull(arg);
                }

                if (!(kvList[0] is string key))
                {
                    return reportInvalidArgumentTypeAndReturnNull(kvList[0]);
                }

                var value = kvList[1];
                contextObj[key] = value;
            }

            return new FileLevelUIMapContextObject(contextObj);
        }

        /// <summary>
        /// Copies the already evaluated arguments into a new list, so ARRAY(1,CONCAT("a","b"))
        /// gives [1,"ab"].
        /// </summary>
        object builtinARRAY(FileLevelUIFuncArguments arguments)
        {
            List<object> array = new List<object>(arguments.Args.Count);
            for (var i = 0; i < arguments.Args.Count; i++)
            {
                array.Add(arguments.Args[i]);
            }

            return array;
        }
    }

    // Extension method giving the index of the first occurrence of a character, or -1
    public static class StringExtensions
    {
        /// <summary>
        /// Returns the zero-based position of the first match without scanning further; an empty
        /// sequence gives -1.
        /// </summary>
        public static int FirstIndexOf(this IEnumerable<char> @this, char needle)
        {
            return @this.Select((c, i) => new { Char = c, Index = i }).FirstOrDefault(x => x.Char == needle)?.Index ?? -1;
        }
    }

    public static class ComparisonExtensions
    {
        /// <summary>
        /// Orders by length first, then element by element through the object overload, so [9]
        /// sorts before [1,2] and [1,3] after [1,2].
        /// </summary>
        public static int CompareTo(this IEnumerable<object> lhs, IEnumerable<object> rhs)
        {
            var countResult = lhs.Count().CompareTo(rhs.Count());
            if (countResult != 0)
            {
                return countResult;
            }

            for (var i = 0; i < lhs.Count(); i++)
            {
                var result = lhs.ElementAt(i).CompareTo(rhs.ElementAt(i));
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }

        /// <summary>
        /// Both values must be non-null and of the same runtime type, so a long never equals a
        /// string and a null inside a list throws. Lists go through the sequence overload; strings,
        /// being IEnumerable&lt;char&gt; rather than IEnumerable&lt;object&gt;, and longs and bools
        /// use IComparable.
        /// </summary>
        public static int CompareTo(this object lhs, object rhs)
        {
            if ((lhs == null) ||
                (rhs == null))
            {
                throw new FileLevelUICompareException("Objects cannot be null");
            }

            if (lhs.GetType() != rhs.GetType())
            {
                throw new FileLevelUICompareException("Type mismatch");
            }

            if (lhs is IEnumerable<object> lhsEnumerable &&
                rhs is IEnumerable<object> rhsEnumerable)
            {
                return lhsEnumerable.CompareTo(rhsEnumerable);
            }

            if (lhs is IComparable lhsComparable &&
                rhs is IComparable rhsComparable)
            {
                return lhsComparable.CompareTo(rhsComparable);
            }

            throw new FileLevelUICompareException("Types are not comparable");
        }
    }
}
