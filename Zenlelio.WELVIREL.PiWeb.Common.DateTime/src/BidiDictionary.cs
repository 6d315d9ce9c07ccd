using System.Collections;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.Common.Collections
{
	/// <summary>
	/// A two-way map: each first value maps to one second value and each second value back to its first value.
	/// </summary>
	/// <typeparam name="TFirst">Type of the first values.</typeparam>
	/// <typeparam name="TSecond">Type of the second values.</typeparam>
	public class BidiDictionary<TFirst, TSecond> : IEnumerable<KeyValuePair<TFirst, TSecond>>
	{
		readonly Dictionary<TFirst, TSecond> _FirstToSecond = new Dictionary<TFirst, TSecond>();
		readonly Dictionary<TSecond, TFirst> _SecondToFirst = new Dictionary<TSecond, TFirst>();

		/// <summary>
		/// Gets the second value mapped to the given first value.
		/// </summary>
		/// <param name="first">The first value.</param>
		/// <returns>The second value.</returns>
		/// <exception cref="KeyNotFoundException">If the first value is not in the map.</exception>
		public TSecond this[TFirst first]
		{
			get
			{
				return _FirstToSecond[first];
			}
		}

		/// <summary>
		/// Adds a pair to the map.
		/// </summary>
		/// <param name="first">The first value.</param>
		/// <param name="second">The second value.</param>
		/// <exception cref="System.ArgumentException">If either value is already in the map.</exception>
		public void Add(TFirst first, TSecond second)
		{
			_FirstToSecond.Add(first, second);
			_SecondToFirst.Add(second, first);
		}

		/// <summary>
		/// Gets the first value mapped to the given second value.
		/// </summary>
		/// <param name="second">The second value.</param>
		/// <param name="first">Receives the first value, or its default if the second value is not in the map.</param>
		/// <returns>True if the second value is in the map, false otherwise.</returns>
		public bool TryGetValue(TSecond second, out TFirst first)
		{
			return _SecondToFirst.TryGetValue(second, out first);
		}

		/// <summary>
		/// Returns an enumerator over the pairs of the map.
		/// </summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<KeyValuePair<TFirst, TSecond>> GetEnumerator()
		{
			return _FirstToSecond.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
