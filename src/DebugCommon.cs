using UnityEngine;

/// <summary>
/// Checks that only log: a failed condition is reported and the caller goes on.
/// </summary>
public static class DebugCommon
{
	public static void ASSERT( bool condition )
	{
		ASSERT( condition , "Assertion failed" );
	}

	public static void ASSERT( bool condition , string message )
	{
		if( !condition ){
			Debug.LogError( "ASSERT: " + message );
		}
	}
}
