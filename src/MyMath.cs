/*
 * Thin static wrappers over System.Math.Abs for float and int.
 */
using UnityEngine;
using System;

public class MyMath : MonoBehaviour {

	public static float Abs(float _value)
	{
		return System.Math.Abs(_value);
	}

	public static int Abs(int _value)
	{

		return System.Math.Abs(_value);
	}
}
