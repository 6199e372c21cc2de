/*
 * Extension helpers for Vector3 and Plane: plane intersection and projection, snapping Euler Y
 * angles to one of four 90-degree directions, rounding, comma-separated string formats, and
 * Euler-to-quaternion conversion with optional axis changes. Each method is static and stands
 * alone.
 */
using UnityEngine;

static public class Vector3Extension {
	// 평면에 대한 단일 점 검출
	static public bool RayIntersectionPoint( this Plane plane, Ray ray, out Vector3 intersectionPos)	{
		intersectionPos = Vector3.zero;
		float distance;

		// Plane.Raycast returns false for a parallel ray or an intersection behind the origin, and
		// the output then stays zero.
		if( plane.Raycast( ray, out distance ))		{
			intersectionPos = ray.origin + ray.direction * distance;
			
			return true;
		}

		return false;
	}

	static public Vector3 Flattened( this Vector3 v, Vector3 planeNormal )
	{
		return Vector3.ProjectOnPlane( v, planeNormal );
	}

	static public Vector3 FlatX( this Vector3 v )
	{
		return Vector3.ProjectOnPlane( v, Vector3.right );
	}

	static public Vector3 FlatY( this Vector3 v )
	{
		return Vector3.ProjectOnPlane( v, Vector3.up );
	}
	
	static public Vector3 FlatZ( this Vector3 v )
	{
		return Vector3.ProjectOnPlane( v, Vector3.forward );
	}

	static public int ToDirIndex( this Vector3 v )
	{
		// Adding 720 keeps inputs from -720 up non-negative. Example: y=-90 gives 630%360=270, so
		// index 3. y=315 gives 3.5, which Mathf.RoundToInt rounds to the even 4, and %4 makes it
		// 0.
		return Mathf.RoundToInt( ( ( ( Mathf.RoundToInt( v.y ) + 720 ) % 360 ) / 90f ) ) % 4;
	}

	static public int ToDirIndex( this Vector3 v, Vector3 towards )
	{
		// Only axis-aligned pairs get an index: same x gives 0 if v has the larger z, else 2; same
		// z gives 1 if v has the larger x, else 3; a diagonal gives -1. Equal points give 2.
		if( v.x == towards.x ) {
			return ( v.z > towards.z ) ? 0 : 2;
		}
		
		if( v.z == towards.z ) {
			return ( v.x > towards.x ) ? 1 : 3;
		}

		return -1;
	}

	static public int To90Y( this Vector3 v )
	{
		// Example: -90.4 rounds to -90, and (630)%360 gives 270.
		return ( Mathf.RoundToInt( v.y ) + 720 ) % 360;
	}

	static public Quaternion To90( this Vector3 v )
	{
		return Quaternion.Euler( 0f, Mathf.RoundToInt( ( ( ( Mathf.RoundToInt( v.y ) + 720 ) % 360 ) / 90f ) ) % 4 * 90f, 0f );
	}

	static public Vector3 ToRound( this Vector3 v )
	{
		return new Vector3( Mathf.RoundToInt( v.x ), Mathf.RoundToInt( v.y ), Mathf.RoundToInt( v.z ) );
	}

	static public Vector3 ToPositive( this Vector3 v )
	{
		Vector3 vector = Vector3.zero;
		// Float % keeps fractions, so 370.5 becomes 10.5; the result is non-negative only for
		// inputs from -720 up.
		vector.x = ( v.x + 720 ) % 360;
		vector.y = ( v.y + 720 ) % 360;
		vector.z = ( v.z + 720 ) % 360;
		return vector;
	}

	static public string ToStringCode( this Vector3 v )
	{
		return string.Format( "{0},{1},{2}", v.x, v.y, v.z );
	}

	static public string ToStringCode( this Vector3 v, int precision )
	{
		// Formatting then parsing drops trailing zeros: 1.5 at precision 2 gives "1.50", parsed
		// back to 1.5.
		return string.Format( "{0},{1},{2}", float.Parse( v.x.ToString( "F" + precision ) ), float.Parse( v.y.ToString( "F" + precision ) ), float.Parse( v.z.ToString( "F" + precision ) ) );
	}

	static public string ToStringCodeRound( this Vector3 v )
	{
		return string.Format( "{0},{1},{2}", Mathf.RoundToInt( v.x ), Mathf.RoundToInt( v.y ), Mathf.RoundToInt( v.z ) );
	}

	static public string ToStringCodeRound( this Vector3 v, int x, int y, int z )
	{
		return string.Format( "{0},{1},{2}", ( x + Mathf.RoundToInt( v.x ) ), ( y + Mathf.RoundToInt( v.y ) ), ( z + Mathf.RoundToInt( v.z ) ) );
	}

	static public string ToStringCodeCompact( this Vector3 v )
	{
		float x = Mathf.RoundToInt( v.x * 1000f ) * 0.001f;
		float y = Mathf.RoundToInt( v.y * 1000f ) * 0.001f;
		float z = Mathf.RoundToInt( v.z * 1000f ) * 0.001f;

		// Rounds to thousandths and writes zero components as empty: (0, 2, 0) becomes ",2,", and
		// all zeros give an empty string.
		string str = string.Format( "{0},{1},{2}", ( x == 0f ) ? string.Empty : x.ToString(), ( y == 0f ) ? string.Empty : y.ToString(), ( z == 0f ) ? string.Empty : z.ToString() );
		return ( str == ",," ) ? string.Empty : str;
	}

	static public Vector3 ToIntVector3( this Vector3 v )
	{
		return new Vector3( Mathf.RoundToInt( v.x ), Mathf.RoundToInt( v.y ), Mathf.RoundToInt( v.z ) );
	}

	static public Vector3 LookRotationY( this Vector3 pos, Vector3 rot, Vector3 lookPos )
	{
		// Yaw points along pos minus lookPos, from lookPos toward pos; pitch and roll come from
		// rot.
		return new Vector3( rot.x, Quaternion.LookRotation( pos - lookPos ).eulerAngles.y, rot.z );
	}

	static public Quaternion ToQuaternion( this Vector3 v )
	{
		return Quaternion.Euler( v.x, v.y, v.z );
	}

	static public Quaternion ToQuaternion( this Vector3 v, COORDINATE_SYSTEM type )
	{
		switch( type )
		{
			// Both cases negate pitch; yaw offsets of +180 and -180 differ by a full turn, so the
			// two give the same rotation.
			case COORDINATE_SYSTEM.toUnit5:		return Quaternion.Euler( -v.x, v.y + 180f, v.z );
			case COORDINATE_SYSTEM.toNormal:	return Quaternion.Euler( -v.x, v.y - 180f, v.z );
			default:							return Quaternion.Euler( v.x, v.y, v.z );
		}
	}
}
