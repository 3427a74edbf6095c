/*
 * Stack-based pool: GetObject pops the last returned object or makes a new one; PutObject pushes
 * without checking for duplicates.
 */
using System.Collections.Generic;

public class Pool<T> where T : new()
{
	Stack<T> kept = new Stack<T>();

	public T GetObject()
	{
		return kept.Count > 0 ? kept.Pop() : new T();
	}

	public void PutObject(T obj)
	{
		kept.Push(obj);
	}
}
