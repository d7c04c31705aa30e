/*
 * List helpers that remove an element by index or at random, and print a list as "[a, b, c]".
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess
{
	public static class ListExtensions
	{
		/// <summary>
		/// An index at or past Count logs an error and returns default(T) instead of throwing.
		/// </summary>
		public static T Pop<T>(this List<T> list, int index)
		{
			if(list.Count <= index)
			{
				Debug.LogError("Index out of bounds while popping");
				return default(T);
			}

			T result = list[index];
			list.RemoveAt(index);
			return result;
		}

		public static T PopRandom<T>(this List<T> list)
		{
			if(list.Count == 0)
			{
				Debug.LogError("List empty while popping");
				return default(T);
			}

			// The integer Range leaves out its upper bound, so the index is always between 0 and
			// Count - 1.
			return list.Pop<T>(UnityEngine.Random.Range(0, list.Count));
		}

		/// <summary>
		/// Elements are joined by ", " inside brackets: 1, 2, 3 prints "[1, 2, 3]", and an empty
		/// list prints "[]".
		/// </summary>
		public static string ToPrintableString<T>(this List<T> list)
		{
			if(list.Count > 0)
			{
				var builder = new StringBuilder();
				builder.Append('[').Append(list[0]);
				for(int i = 1; i < list.Count; ++i)
				{
					builder.Append(',').Append(' ').Append(list[i]);
				}
				builder.Append(']');
				return builder.ToString();
			}
			else
				return "[]";
		}

		/// <summary>
		/// Same layout, with each element passed through func first.
		/// </summary>
		public static string ToPrintableString<T,TOut>(this List<T> list, Func<T,TOut> func)
		{
			if(list.Count > 0)
			{
				var builder = new StringBuilder();
				builder.Append('[').Append(func(list[0]));
				for(int i = 1; i < list.Count; ++i)
				{
					builder.Append(',').Append(' ').Append(func(list[i]));
				}
				builder.Append(']');
				return builder.ToString();
			}
			else
				return "[]";
		}
	}
}
