/*
 * Logs the error message and throws an exception with it whenever the checked condition is false.
 */
using UnityEngine;
using System;

public class Assert
{
	public static void True(bool value, string error)
	{
		if (!value)
		{
			Debug.LogError(error);
			throw new Exception(error);
		}
	}
}
