/*
 * Assertion helpers that throw an Exception when a condition is false. Calls to them are compiled
 * out unless the DEBUG symbol is defined.
 */
using System;
using System.Diagnostics;

public class DebugUtils {
	[Conditional("DEBUG")]
	public static void Assert(Boolean condition) {
		if (!condition) {
			throw new Exception();
		}
	}

	[Conditional("DEBUG")]
	public static void AssertMsg(Boolean condition, String msg) {
		if (!condition) {
			throw new Exception(msg);
		}
	}


}
