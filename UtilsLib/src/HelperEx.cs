/*
 * Collects stateless helpers used across the library: easing curves over [0,1], frame-driven
 * processes built from ProcessDelegate, list and dictionary utilities, floor-based arithmetic,
 * in-place clamping and list synchronisation. A ProcessDelegate is called once per update with the
 * elapsed time and returns true when it has finished. Delay keeps its accumulated time inside its
 * closure, Sequense advances one shared enumerator, and WaitAll ticks every member on each call,
 * so composed processes are driven from a single update loop. MoveableFloat returns such delegates
 * from its move methods, so moves can be chained here.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilsLib
{
    public static class Helper
    {
        /// <summary>
        /// Trivial, Square and Cube all map 0 to 0 and 1 to 1; Square and Cube start with zero
        /// slope, e.g. 0.5 gives 0.5, 0.25 and 0.125.
        /// </summary>
        public static float Trivial(float a)
        {
            return a;
        }

        public static float Square(float a)
        {
            return a * a;
        }

        public static float Cube(float a)
        {
            return a * a * a;
        }

        /// <summary>
        /// Rises from 0 at a=0 to 1 at a=1 with slope 2 at the start and 0 at the end, so 0.5 gives
        /// 0.75.
        /// </summary>
        public static float Slow(this float a)
        {
            return a * (2 - a);
        }
        
        /// <summary>
        /// Cubic 3a² − 2a³: 0 at a=0, 0.5 at a=0.5 and 1 at a=1, with zero slope at both ends.
        /// </summary>
        public static float Sin(float a)
        {
            return -2 * a * a * a + 3 * a * a;
        }

        /// <summary>
        /// Parabola 4a(1 − a): 0 at both ends, with a peak of 1 at a=0.5.
        /// </summary>
        public static float Impulse(float a)
        {
            return -4 * a * a + 4 * a;
        }

        /// <summary>
        /// Derivative of Impulse: 4 at a=0, 0 at the peak and −4 at a=1.
        /// </summary>
        public static float ImpulseDerivation(float a)
        {
            return -8 * a + 4;
        }

        /// <summary>
        /// (1 − cos πa)/2: 0 at a=0, 0.5 at a=0.5 and 1 at a=1, flat at both ends; it is computed
        /// in double and narrowed to float.
        /// </summary>
        public static float Cos(this float a)
        {
            return (float) ((1 - Math.Cos(Math.PI * a)) / 2);
        }

        /// <summary>
        /// Derivative of Cos above, (π/2)·sin πa, peaking at about 1.571 when a=0.5.
        /// </summary>
        public static float CosDet(float a)
        {
            return (float) (Math.Sin(Math.PI * a) * Math.PI / 2);
        }

        /// <summary>
        /// Called once per update with the elapsed time; returning true means the process has
        /// finished.
        /// </summary>
        public delegate bool ProcessDelegate(float elapse);

        /// <summary>
        /// Runs the processes one after another on a single shared enumerator. The first MoveNext
        /// happens at this call, so a yield-built sequence creates its first process here and not
        /// at the first tick. Each tick runs only the current process. When that process reports
        /// done, the enumerator advances and the tick returns false unless no process remains, so
        /// the next process gets its first elapse on the following tick.
        /// </summary>
        public static ProcessDelegate Sequense(this IEnumerable<ProcessDelegate> processList)
        {
            var processEnumerator = processList.GetEnumerator();
            processEnumerator.MoveNext();
            return elapse =>
            {
                // A null current delegate counts as already finished.
                if (processEnumerator.Current == null) return true;
                if (processEnumerator.Current(elapse))
                {
                    if (!processEnumerator.MoveNext())
                        return true;
                    else return false;
                }
                else return false;
            };
        }

        /// <summary>
        /// Materialises the processes once, then on every tick calls each of them, including ones
        /// that have already reported done. It returns true only when all of them report done on
        /// the same tick; an empty list finishes on the first tick.
        /// </summary>
        public static ProcessDelegate WaitAll(this IEnumerable<ProcessDelegate> processList)
        {
            var list = processList.ToList();
            return elapse =>
            {
                bool result = true;
                foreach (var processDelegate in list)
                {
                    if (!processDelegate(elapse))
                        result = false;
                }

                return result;
            };
        }

        /// <summary>
        /// Runs action with the elapse before each tick of the wrapped process, including the tick
        /// on which that process finishes.
        /// </summary>
        public static ProcessDelegate WithProcess(this ProcessDelegate processDelegate, Action<float> action)
        {
            return elapse =>
            {
                action(elapse);
                return processDelegate(elapse);
            };
        }
        
        /// <summary>
        /// Accumulates elapse in the closure and finishes once the total strictly exceeds time:
        /// with time 1 and ticks of 0.5 it returns false, false, then true. Each call creates a
        /// fresh counter.
        /// </summary>
        public static ProcessDelegate Delay(float time)
        {
            var curTime = 0f;
            return elapse =>
            {
                curTime += elapse;
                if (curTime > time)
                    return true;
                else return false;
            };
        }

        /// <summary>
        /// Works like Delay above but also reports the progress curTime/time. process(0) runs
        /// immediately at creation and then once per tick. The last value can pass 1: time 1 with
        /// ticks of 0.4 reports 0.4, 0.8 and 1.2, then finishes.
        /// </summary>
        public static ProcessDelegate Delay(float time, Action<float> process)
        {
            var curTime = 0f;
            process(0);
            return elapse =>
            {
                curTime += elapse;
                process(curTime/time);
                if (curTime > time)
                    return true;
                else return false;
            };
        }

        /// <summary>
        /// Calls action on each adjacent pair in order, so a list of n items gives n − 1 calls.
        /// </summary>
        public static void ForeachPair<T>(this List<T> list, Action<T, T> action)
        {
            foreach (var c in list.TraversePair())
            {
                action(c.First, c.Second);
            }
        }

        /// <summary>
        /// Yields (list[i], list[i+1]) for i from 0 to Count − 2; for [a, b, c] that is (a, b) then
        /// (b, c).
        /// </summary>
        public static IEnumerable<Cortege2<T, T>> TraversePair<T>(this List<T> list)
        {
            foreach (var i in Enumerable.Range(0, list.Count - 1))
            {
                yield return new Cortege2<T, T>(list[i], list[i + 1]);
            }
        }

        /// <summary>
        /// Pairs each item with its zero-based position, counting as it enumerates.
        /// </summary>
        public static IEnumerable<ObjectIndexPair<T>> TraverseWithIndex<T>(this IEnumerable<T> list)
        {
            int index = 0;
            foreach (var o in list)
            {
                yield return new ObjectIndexPair<T>(o, index);
                index++;
            }
        }

        /// <summary>
        /// Appends to the list under key, creating an empty list first when the key is used for the
        /// first time.
        /// </summary>
        public static void AddValue<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, new List<TValue>());
            }

            dictionary[key].Add(value);
        }

        /// <summary>
        /// Returns defaultValue when key is missing, without adding it to the dictionary.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            if (dictionary.TryGetValue(key, out value))
            {
                return value;
            }

            return defaultValue;
        }
        
        /// <summary>
        /// The factory runs only when key is missing, and its result is not stored.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, 
            Func<TValue> defaultValueFunc)
        {
            TValue value;
            if (dictionary.TryGetValue(key, out value))
            {
                return value;
            }

            return defaultValueFunc();
        }

        /// <summary>
        /// Treats a missing key as 0, so the first increment of 3 stores 3.
        /// </summary>
        public static void IncrementValue<TKey>(this IDictionary<TKey, int> dictionary, TKey key, int increment)
        {
            dictionary[key] = dictionary.GetValue(key, 0) + increment;
        }

        /// <summary>
        /// Fisher–Yates shuffle in place: position i swaps with a random index in [i, n − 1], which
        /// may be i itself, so each position draws only from the elements not yet placed.
        /// </summary>
        public static void Shuffle<T>(this List<T> list, Random random)
        {
            int n = list.Count;
            foreach (var i in Enumerable.Range(0, n))
            {
                int r = random.Next(i, n);
                T tmp = list[i];
                list[i] = list[r];
                list[r] = tmp;
            }
        }

        /// <summary>
        /// Makes a single pass that keeps the first element and replaces the best only when
        /// compare(candidate, best) is true, so with a strict comparison ties keep the earliest
        /// element. param is evaluated once per element. Throws when the sequence is empty.
        /// </summary>
        public static T OptimizeStrict<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, bool> compare)
        {
            T result = default(T);
            bool hasValue = false;
            Y currentValue = default(Y);
            foreach (var t in list)
            {
                if (!hasValue)
                {
                    hasValue = true;
                    result = t;
                    currentValue = param(result);
                }
                else
                {
                    var otherValue = param(t);
                    if (compare(otherValue, currentValue))
                    {
                        result = t;
                        currentValue = otherValue;
                    }
                }
            }

            if(!hasValue)
                throw new Exception("Optimiezer. List is empty");
            return result;
        }
        
        /// <summary>
        /// Keeps whichever element's param compares Less than the current best; ties keep the
        /// earliest.
        /// </summary>
        public static T MinimizeCustom<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, CompareResult> compare)
        {
            return OptimizeStrict(list, param, (x, y) => compare(x, y) == CompareResult.Less);
        }

        /// <summary>
        /// Keeps whichever element's param compares Greater than the current best; ties keep the
        /// earliest.
        /// </summary>
        public static T MaximizeCustom<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, CompareResult> compare)
        {
            return OptimizeStrict(list, param, (x, y) => compare(x, y) == CompareResult.Greater);
        }

        /// <summary>
        /// Finds the minimum by param, using CompareHelper.Less as the strict test.
        /// </summary>
        public static T Minimize2<T, Y>(this IEnumerable<T> list, Func<T, Y> param) where Y : ICompare<Y>
        {
            return OptimizeStrict(list, param, CompareHelper.Less);
        }

        /// <summary>
        /// Finds the maximum by param, using CompareHelper.Greater as the strict test.
        /// </summary>
        public static T Maximize2<T, Y>(this IEnumerable<T> list, Func<T, Y> param) where Y : ICompare<Y>
        {
            return OptimizeStrict(list, param, CompareHelper.Greater);
        }

        /// <summary>
        /// Runs action count times; a zero or negative count runs nothing.
        /// </summary>
        public static void Repeat(int count, Action action)
        {
            for (int i = 0; i < count; i++)
            {
                action();
            }
        }

        /// <summary>
        /// Wraps one value in a one-element array typed as a sequence.
        /// </summary>
        public static IEnumerable<T> Singleton<T>(this T value)
        {
            return new[]
            {
                value
            };
        }

        public static List<T> SingletonList<T>(this T value)
        {
            var list = new List<T>();
            list.Add(value);
            return list;
        }

        /// <summary>
        /// True when the sequence has no element at all, or, when func is given, when no element
        /// satisfies it.
        /// </summary>
        public static bool NotExist<T>(this IEnumerable<T> list, Func<T, bool> func = null)
        {
            if (func != null)
                return !list.Any(func);
            else
                return !list.Any();
        }

        /// <summary>
        /// Linear blend: alpha 0 gives x1 and alpha 1 gives x2, while 0.25 between 0 and 8 gives 2.
        /// Alpha outside [0,1] extrapolates.
        /// </summary>
        public static float Interpolate(float alpha, float x1, float x2)
        {
            return x2*alpha + x1*(1 - alpha);
        }

        /// <summary>
        /// Performs the same blend in double and narrows the result to float.
        /// </summary>
        public static float Interpolate(this double alpha, float x1, float x2)
        {
            return (float) (x2*alpha + x1*(1 - alpha));
        }

        /// <summary>
        /// Spreads step alpha of alphaMax steps over x1..x2 with both ends included, so step 2 of 5
        /// uses 2/4 = 0.5. A single step returns x2, which also avoids dividing by zero.
        /// </summary>
        public static float Interpolate(int alpha, int alphaMax, float x1, float x2)
        {
            if (alphaMax == 1)
                return x2;
            else return Interpolate(alpha/(float) (alphaMax - 1), x1, x2);
        }

        /// <summary>
        /// Inverse of Interpolate: value 2 between 0 and 8 gives 0.25.
        /// </summary>
        public static float BackInterpolate(float value, float x1, float x2)
        {
            return (value - x1)/(x2 - x1);
        }

        /// <summary>
        /// A one-item list is returned without drawing from random, so the Random state advances
        /// only for longer lists.
        /// </summary>
        public static TA GetRandom<TA>(this List<TA> list, Random random)
        {
            if (list.Count == 1)
                return list[0];
            var index = random.Next(list.Count);
            return list[index];
        }

        /// <summary>
        /// Removes and returns a random element and throws on an empty list. The single-item case
        /// returns without drawing from random.
        /// </summary>
        public static T PeekRandom<T>(this List<T> list, Random random)
        {
            if (list.Count == 0)
                throw new Exception("Try to peek random from empty list");
            else if (list.Count == 1)
            {
                var result = list[0];
                list.Clear();
                return result;
            }
            else
            {
                var index = random.Next(list.Count);
                var result = list[index];
                list.Remove(result);
                return result;
            }
        }

        /// <summary>
        /// Seeds from the current UTC tick count.
        /// </summary>
        public static Random CreateRandom()
        {
            return new Random(Helper.RoundSeed(DateTime.UtcNow.Ticks));
        }

        public static Random CreateRandom(DateTime time)
        {
            return new Random(Helper.RoundSeed(time.Ticks));
        }

        /// <summary>
        /// Keeps the last eight decimal digits so the seed fits in an int; for example, 1234567890
        /// gives 34567890.
        /// </summary>
        public static int RoundSeed(long seed)
        {
            return (int) (seed % 100000000);
        }

        /// <summary>
        /// Sign factor: −1 when c is true, otherwise 1.
        /// </summary>
        public static int InverseCoef(bool c)
        {
            return c ? -1 : 1;
        }

        /// <summary>
        /// Floor for doubles. The int cast truncates toward zero, so a negative value that is not
        /// whole goes one lower: −2.5 gives −3, while −2.0 stays −2.
        /// </summary>
        public static int SmartFloor(this double value)
        {
            if (value >= 0)
                return (int) value;
            else
            {
                if ((int) value == value)
                    return (int) value;
                return -(int) (-value) - 1;
            }
        }

        /// <summary>
        /// Returns the first pair in dictionary enumeration order that satisfies predicate, or null
        /// when none does.
        /// </summary>
        public static Cortege2<TKey, TValue> FindKeyValue<TKey, TValue>(this Dictionary<TKey, TValue> dict,
            Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            foreach (var pair in dict)
            {
                if (predicate(pair))
                    return new Cortege2<TKey, TValue>(pair.Key, pair.Value);
            }
            return null;
        }

        public static void Swap<T>(ref T variable1, ref T variable2)
        {
            var temp = variable1;
            variable1 = variable2;
            variable2 = temp;
        }

        /// <summary>
        /// Builds a new dictionary with the same keys, converting each value with access to its
        /// key; the source dictionary is left unchanged.
        /// </summary>
        public static Dictionary<int, T2> ToDictionary3<T1, T2>(this Dictionary<int, T1> dict, Func<int, T1, T2> convert)
        {
            var result = new Dictionary<int, T2>();
            foreach (var pair in dict)
            {
                result.Add(pair.Key, convert(pair.Key, pair.Value));
            }

            return result;
        }

        /// <summary>
        /// Calls getFunc before every condition check, including the first, so the order is get,
        /// check, act, get, check, and so on until the check is false.
        /// </summary>
        public static void StrangeLoop1(Action getFunc, Func<bool> condition, Action action)
        {
            getFunc();
            while (condition())
            {
                action();
                getFunc();
            }
        }

        /// <summary>
        /// Pairs items by position and stops at the end of the shorter sequence; list2 is
        /// enumerated step by step alongside list1.
        /// </summary>
        public static IEnumerable<Cortege2<T1, T2>> Zip<T1, T2>(this IEnumerable<T1> list1, IEnumerable<T2> list2)
        {
            var enumerator = list2.GetEnumerator();
            foreach (var t in list1)
            {
                if (enumerator.MoveNext())
                {
                    yield return new Cortege2<T1, T2>(t, enumerator.Current);
                }
                else
                    break;
            }
        }

        /// <summary>
        /// Clamps value in place to at most limit.
        /// </summary>
        public static void LimitUp<T>(ref T value, T limit) where T : IComparable<T>
        {
            if (value.CompareTo(limit) > 0)
                value = limit;
        }

        public static void LimitUp(ref float value, float limit)
        {
            if (value > limit)
                value = limit;
        }

        /// <summary>
        /// Clamps value to limit and moves the excess into value2, so value 12, value2 3 and limit
        /// 10 give 10 and 5.
        /// </summary>
        public static void LimitUp(ref int value, ref int value2, int limit)
        {
            if (value.CompareTo(limit) > 0)
            {
                var diff = value - limit;
                value = limit;
                value2 = value2 + diff;
            }
        }

        /// <summary>
        /// Clamps value in place to at least limit.
        /// </summary>
        public static void LimitDown<T>(ref T value, T limit) where T : IComparable<T>
        {
            if (value.CompareTo(limit) < 0)
                value = limit;
        }

        public static void LimitDown(ref float value, float limit)
        {
            if (value < limit)
                value = limit;
        }

        /// <summary>
        /// Applies the lower limit first, so if limitDown exceeds limitUp the result is limitUp.
        /// </summary>
        public static void LimitDownUp<T>(ref T value, T limitDown, T limitUp) where T : IComparable<T>
        {
            LimitDown(ref value, limitDown);
            LimitUp(ref value, limitUp);
        }

        public static void LimitDownUp(ref float value, float limitDown, float limitUp)
        {
            LimitDown(ref value, limitDown);
            LimitUp(ref value, limitUp);
        }

        /// <summary>
        /// Pairs list2 items with list1 items by index. List2 items that have a counterpart go to
        /// syncFunc along with the index, and surplus list2 items go to missyncFunc. Surplus list1
        /// items are left untouched.
        /// </summary>
        public static void SyncList<T1, T2>(List<T1> list1, IEnumerable<T2> list2,
            Action<T1, T2, int> syncFunc, Action<T2> missyncFunc)
        {
            foreach (var obj in list2.TraverseWithIndex())
            {
                if (obj.Index < list1.Count)
                {
                    syncFunc(list1[obj.Index], obj.Object, obj.Index);
                }
                else
                {
                    missyncFunc(obj.Object);
                }
            }
        }

        /// <summary>
        /// Reconciles list2Mutable with list1 through matchFunc. Each logic item syncs with its
        /// first matching GUI item or gets a new one appended, then GUI items matching no logic
        /// item are removed and passed to destroyFunc. Newly created items are not passed to
        /// syncFunc, and because they are appended at once, a later logic item can match one.
        /// </summary>
        public static void SyncList<TLogic, TGui>(List<TLogic> list1, List<TGui> list2Mutable,
            Func<TLogic, TGui, bool> matchFunc, Action<TLogic, TGui> syncFunc,
            Func<TLogic, TGui> createFunc, Action<TGui> destroyFunc)
        {
            foreach (var obj1 in list1)
            {
                if (list2Mutable.Any(gui => matchFunc(obj1, gui)))
                {
                    var obj2 = list2Mutable.First(gui => matchFunc(obj1, gui));
                    syncFunc(obj1, obj2);
                }
                else
                {
                    var obj = createFunc(obj1);
                    list2Mutable.Add(obj);
                }
            }

            // Copies the removal set to a list first so that list2Mutable is not modified while it
            // is being enumerated.
            var removeObjects = list2Mutable.Where(obj2 => !list1.Any(obj1 => matchFunc(obj1, obj2))).ToList();
            foreach (var gui in removeObjects)
            {
                list2Mutable.Remove(gui);
                destroyFunc(gui);
            }
        }

        /// <summary>
        /// Infinite sequence start, start+1, and so on; callers must bound it, for example with
        /// Take.
        /// </summary>
        public static IEnumerable<int> TraverseInteger(int start = 0)
        {
            var i = start;
            while (true)
            {
                yield return i;
                i++;
            }
        }

        /// <summary>
        /// Modulo with a result in [0, y) for positive y: −7 mod 3 is (3 − 1) % 3 = 2, and the
        /// outer % turns −6 mod 3 from 3 into 0.
        /// </summary>
        public static int Mod(this int x, int y)
        {
            if (x >= 0)
            {
                return x % y;
            }

            return (y - -x % y) % y;
        }

        /// <summary>
        /// Float remainder paired with floor division: −7 mod 2 is −7 − (−4 × 2) = 1.
        /// </summary>
        public static float Mod(float x, float y)
        {
            var div = Div(x, y);
            return x - div*y;
        }

        /// <summary>
        /// Floor division. The cast truncates toward zero, so a negative quotient that is not whole
        /// goes one lower: −7/2 = −3.5 gives −4, while −6/2 stays −3.
        /// </summary>
        public static int Div(float x, float y)
        {
            if (x >= 0)
                return (int) (x/y);
            else
            {
                var quotient = x/y;
                if ((int) quotient == quotient)
                    return (int) quotient;
                return (int) quotient - 1;
            }
        }

        /// <summary>
        /// Integer floor division for positive y: −7/2 gives −6/2 − 1 = −4, and −6/2 gives −5/2 − 1
        /// = −3.
        /// </summary>
        public static int Div(int x, int y)
        {
            if (x >= 0)
                return x/y;
            else return -(-x - 1)/y - 1;
        }

        /// <summary>
        /// Treats any negative int as the absence of a value; HasValue is its complement.
        /// </summary>
        public static bool IsNothing(this int x)
        {
            return x < 0;
        }

        public static bool HasValue(this int x)
        {
            return x >= 0;
        }

        /// <summary>
        /// Concatenates s count times. A count of 0 gives an empty string, and a negative count
        /// makes Enumerable.Range throw.
        /// </summary>
        public static string Repeat(this string s, int count)
        {
            var resultString = string.Empty;
            foreach (var i in Enumerable.Range(0, count))
            {
                resultString += s;
            }

            return resultString;
        }

        /// <summary>
        /// Indentation built from count repetitions of a dot followed by a space.
        /// </summary>
        public static string Offset(int count)
        {
            return ". ".Repeat(count);
        }

        /// <summary>
        /// count is the number of items left afterwards: a list of 10 with count 3 loses 7 random
        /// items. Nothing happens when count is at least the list size.
        /// </summary>
        public static void RemoveRandom<T>(this List<T> list, Random random, int count)
        {
            var need = list.Count - count;
            if (need > 0)
            {
                foreach (var v in Enumerable.Range(0, need))
                {
                    int index = random.Next(0, list.Count);
                    list.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Yields 0 through value − 1.
        /// </summary>
        public static IEnumerable<int> Traverse(this int value)
        {
            return Enumerable.Range(0, value);
        }

        /// <summary>
        /// Yields value − 1 down to 0; zero or a negative value yields nothing.
        /// </summary>
        public static IEnumerable<int> TraverseBack(this int value)
        {
            for (int i = value - 1; i >= 0; i--)
            {
                yield return i;
            }
        }

        /// <summary>
        /// Builds a new list in reverse order by inserting each item at the front.
        /// </summary>
        public static IEnumerable<T> ReversedList<T>(this IEnumerable<T> list)
        {
            var reversedList = new List<T>();
            foreach (var a in list)
            {
                reversedList.Insert(0, a);
            }

            return reversedList;
        }

        /// <summary>
        /// Removes every item matching predicate, calling onRemove on each one as it is found.
        /// </summary>
        public static void RemoveFromList<T>(this List<T> list, Func<T, bool> predicate, Action<T> onRemove)
        {
            list.RemoveAll(obj =>
            {
                if (predicate(obj))
                {
                    onRemove(obj);
                    return true;
                }
                else return false;
            });
        }

        public static string Envelope(this string text)
        {
            return string.Format("'{0}'", text);
        }

        /// <summary>
        /// Maps progress x to 1 − x.
        /// </summary>
        public static float InverseProgress(this float x)
        {
            return 1.0f - x;
        }

        /// <summary>
        /// Pads to at least two digits, so 7 gives 07 and 123 stays as it is; negative values
        /// throw.
        /// </summary>
        public static string Digit2(this int value)
        {
            if (value < 0)
                throw new Exception();
            if (value < 10)
                return "0" + value.ToString();
            else return value.ToString();
        }
        
        /// <summary>
        /// Pads to at least three digits, so 7 gives 007 and 42 gives 042; negative values throw.
        /// </summary>
        public static string Digit3(this int value)
        {
            if (value < 0)
                throw new Exception();
            if (value < 10)
                return "00" + value.ToString();
            if (value < 100)
                return "0" + value;
            else return value.ToString();
        }

        /// <summary>
        /// Casts with T1 fixed to object, so the failure message names Object as the source type.
        /// </summary>
        public static T2 CastObject<T2>(this object obj)
        {
            return Cast<object, T2>(obj);
        }

        /// <summary>
        /// Checks with is before casting, so null or a mismatched instance throws. The message
        /// names the static types T1 and T2, not the runtime type.
        /// </summary>
        public static T2 Cast<T1, T2>(this T1 obj) where T2 : T1
        {
            if (!(obj is T2))
                throw new Exception(string.Format("Can not cast '{0}' to '{1}'", typeof (T1).Name, typeof (T2).Name));
            return (T2) obj;
        }
    }

    public class ImpossibleCaseException : Exception
    {
        public ImpossibleCaseException()
        {
        }
    }

    public class ImpossibleHappenException : Exception
    {
        public ImpossibleHappenException()
        {
        }
    }
}
