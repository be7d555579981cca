/*
 * A fixed-size array whose indexer wraps any integer into range, so index -1 reads the last
 * element.
 */
using System;
using System.Collections;

public class NegativeList<T>
{
	private T[] elements;

	public NegativeList(int capacity)
	{
		elements = new T[capacity];
	}

	public NegativeList(T[] array)
	{
		elements = new T[array.Length];
		array.CopyTo(elements, 0);
	}

	public T this[int idx] 
	{
		get
		{
			return elements[GetRealIdx(idx)];
		}
		set
		{
			elements[GetRealIdx(idx)] = value;
		}
	}

	public int Length
	{
		get { return elements.Length; }
	}
	public IEnumerator GetEnumerator()
	{
		return elements.GetEnumerator();
	}

	// Makes sure that 0 <= idx < Length
	private int GetRealIdx(int idx)
	{
		// C# % keeps the sign of idx, so negatives are shifted up. With Length 5, -7 % 5 = -2,
		// which becomes 3.
		idx %= Length;
		return idx >= 0 ? idx : Length + idx;
	}
}
