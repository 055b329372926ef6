/*
 * Static helpers built on UnityEngine.Random's shared generator: scaling a value by a percent,
 * jittering it, drawing signs and booleans, and choosing one item from fixed arguments, an array
 * or a list. getRandomBool reuses getRandomSign, and the fixed-argument pickRandom overloads draw
 * an integer from 1 up to their argument count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
	public static class WelrinorRandom {
		public static float AddPercent (int percent, float value)
		{
			float returnValue = 0;
			
			// Scales the magnitude and restores the sign afterwards, so a positive percent moves
			// away from zero: percent 20 and value -5 give 1.2 * 5 = 6, then -6.
			returnValue = (1f + percent/100f) * Mathf.Abs (value);

			if (value < 0)
				returnValue = -returnValue;

			return returnValue;
		}

		// random deviation around the value.
		// works for negative
		public static float getRandomDeviation (float value, float deviation)
		{
			// for normal +ve integers
			if (value > 0)
				return UnityEngine.Random.Range (value * (1 - deviation), value * (1 + deviation));

			// for -ve numbers
			return UnityEngine.Random.Range (value * (1 + deviation), value * (1 - deviation));
		}
		
		/// <summary>
		/// Gets a positive or negative number.
		/// </summary>
		/// <returns>
		/// Either 1 or -1
		/// </returns>
		public static int getRandomSign ()
		{
			// Random.value lies in [0, 1], so values below 0.5 give -1 and the rest give 1.
			if (UnityEngine.Random.value < 0.5)
				return -1;
			
			return 1;
		}
		
		public static bool getRandomBool ()
		{
			return getRandomSign () == 1 ? true : false;
		}
		
		public static bool getRandomWeightageBool (float trueWeightage = 50)
		{
			// The weight is a percent: 25 means true when Random.value is at most 0.25.
			if (UnityEngine.Random.value <= (trueWeightage / 100))
				return true;
			
			return false;
		}
		
		public static int getRandomIndex<T> (T[] objects)
		{
			return UnityEngine.Random.Range (0, objects.Length);
		}
		
		// pass in comma seperated objects to pick a random one
		public static T pickRandom<T> (T obj1, T obj2)
		{
			if (getRandomBool ())
				return obj1;
			else
				return obj2;
		}
		
		public static T pickRandom<T> (T obj1, T obj2, T obj3)
		{
			// The integer Range excludes its upper bound, giving 1 to 3, one value per argument.
			int randInt = UnityEngine.Random.Range (1, 4);
			if (randInt == 1)
				return obj1;
			else if (randInt == 2)
				return obj2;
			else
				return obj3;
		}
		
		public static T pickRandom<T> (T obj1, T obj2, T obj3, T obj4)
		{
			int randInt = UnityEngine.Random.Range (1, 5);
			if (randInt == 1)
				return obj1;
			else if (randInt == 2)
				return obj2;
			else if (randInt == 3)
				return obj3;
			else
				return obj4;
		}
		
		public static T pickRandom<T> (T obj1, T obj2, T obj3, T obj4, T obj5)
		{
			int randInt = UnityEngine.Random.Range (1, 6);
			if (randInt == 1)
				return obj1;
			else if (randInt == 2)
				return obj2;
			else if (randInt == 3)
				return obj3;
			else if (randInt == 4)
				return obj4;
			else
				return obj5;
		}
		
		public static T pickRandom<T> (T[] objects)
		{
			int randInt = UnityEngine.Random.Range (0, objects.Length);
			
			return objects [randInt];
		}
		
		public static T pickRandom<T> (List<T> objects)
		{
			
			// Null and empty lists both log an error and return default(T), which is null for
			// reference types.
			if (objects == null || objects.Count == 0) {
				WelrinorLog.Error ("pickRandom: passed null");
				return default(T);
			}
			int randInt = UnityEngine.Random.Range (0, objects.Count);
			
			return objects [randInt];
		}
	}
}
