/*
 * Holds a chain of cubic Bezier segments and answers where a parameter lands on a segment and
 * which parameter is nearest a position. The nearest search works in the XZ plane: it turns
 * "offset is perpendicular to tangent" into a degree-five Bernstein polynomial, finds its roots by
 * recursive halving, and keeps the closest root or end point.
 */
using UnityEngine;

public class PiecewiseBezier : MonoBehaviour {
	[System.Serializable]
	public class BezierCurve {
		public Vector3 startPoint = Vector3.zero;
		public Vector3 startControl = Vector3.zero;
		public Vector3 endPoint = Vector3.zero;
		public Vector3 endControl = Vector3.zero;
	}

	public BezierCurve[] bezierPoints;
	
	private const int MAXDEPTH = 32;
	private const int DEGREE = 3;
	private const int W_DEGREE = 5;
	private static float EPSILON = Mathf.Pow(2,-33);
	
	/// <summary>
	/// Out-of-range segments give Vector3.zero. Only x and z are interpolated, so the height
	/// returned is always the object's y.
	/// </summary>
	public Vector3 SamplePoint(int segment, float t)
	{
		if(segment >= bezierPoints.Length || segment < 0)
		{
			return Vector3.zero;
		}
		
		Vector3[] controlPoints = new Vector3[4];
		controlPoints[0] = bezierPoints[segment].startPoint;
		controlPoints[1] = bezierPoints[segment].startControl;
		controlPoints[2] = bezierPoints[segment].endControl;
		controlPoints[3] = bezierPoints[segment].endPoint;
		
		Vector3[] unused = null;
		return Bezier(ref controlPoints, 3, t, ref unused, ref unused) + Vector3.up*transform.position.y;
	}
	
	/// <summary>
	/// Tangent dB/dt in all three axes; unlike SamplePoint, it does not check the segment index.
	/// </summary>
	public Vector3 SampleDerivative(int segment, float t)
	{
		return -3*Mathf.Pow(1-t,2)*bezierPoints[segment].startPoint + 3*(Mathf.Pow(1-t,2) - 2*t*(1-t))*bezierPoints[segment].startControl + 3*(2*t*(1-t) - t*t)*bezierPoints[segment].endControl + 3*t*t*bezierPoints[segment].endPoint;
	}
	
	/// <summary>
	/// Returns a parameter in [0,1], not a point; pass it to SamplePoint for the position. Heights
	/// are dropped so distance is measured across XZ, and out-of-range segments give 0.
	/// </summary>
	public float ClosestPoint(int segment, Vector3 position)
	{
		if(segment >= bezierPoints.Length || segment < 0)
		{
			return 0;
		}
		
		position.y = 0;
		
		Vector3[] controlPoints = new Vector3[4];
		controlPoints[0] = bezierPoints[segment].startPoint;
		controlPoints[0].y = 0;
		controlPoints[1] = bezierPoints[segment].startControl;
		controlPoints[1].y = 0;
		controlPoints[2] = bezierPoints[segment].endControl;
		controlPoints[2].y = 0;
		controlPoints[3] = bezierPoints[segment].endPoint;
		controlPoints[3].y = 0;
		
		double[] t = new double[W_DEGREE];
		Vector3[] bezierCoeffs;
		
		ConvertToBezier(position, new BezierCurve { startPoint = controlPoints[0], startControl = controlPoints[1], endControl = controlPoints[2], endPoint = controlPoints[3] }, out bezierCoeffs);
		int res = FindRoots(ref bezierCoeffs, W_DEGREE, out t, 0);
		
		double minDist;
		minDist = (position - controlPoints[0]).sqrMagnitude;
		float minT = 0;
		
		double distance;
		Vector3 testPoint;
		
		Vector3[] left = null;
		Vector3[] right = null;
		
		for(int i = 0; i < res; ++i)
		{
			testPoint = Bezier(ref controlPoints, DEGREE, (float)t[i], ref left, ref right);
			distance = (position - testPoint).sqrMagnitude;
			
			if(distance < minDist)
			{
				minDist = distance;
				minT = (float)t[i];
			}
		}
		
		distance = (position - controlPoints[3]).sqrMagnitude;
		if(distance < minDist)
		{
			minDist = distance;
			minT = 1;
		}

		return minT;
	}

	/// <summary>
	/// Builds the control points of f(t) = (B(t) - pos)·B'(t). Each point's x holds its parameter
	/// i/5 and z its coefficient, so the root finder treats them as a 2D polygon whose z crossings
	/// are roots.
	/// </summary>
	private void ConvertToBezier(Vector3 pos, BezierCurve cubic, out Vector3[] fifthOrder)
	{
		fifthOrder = new Vector3[W_DEGREE + 1];
		
		Vector3[] cubicPoints = new Vector3[DEGREE + 1];
		Vector3[] cubicDerivs = new Vector3[DEGREE - 1 + 1];
		double[,] productPoints = new double[DEGREE-1+1,DEGREE+1];
		// z[j,i] is C(2,j)·C(3,i)/C(5,i+j); e.g. z[0,1] = 3/5 = 0.6 and z[1,1] = 6/10 = 0.6.
		double[,] z = {{1.0, 0.6, 0.3, 0.1},{0.4, 0.6, 0.6, 0.4},{0.1, 0.3, 0.6, 1.0}};
		
		cubicPoints[0] = cubic.startPoint - pos;
		cubicPoints[1] = cubic.startControl - pos;
		cubicPoints[2] = cubic.endControl - pos;
		cubicPoints[3] = cubic.endPoint - pos;
		
		cubicDerivs[0] = (cubic.startControl - cubic.startPoint)*DEGREE;
		cubicDerivs[1] = (cubic.endControl - cubic.startControl)*DEGREE;
		cubicDerivs[2] = (cubic.endPoint - cubic.endControl)*DEGREE;
		
		for(int row = 0; row <= DEGREE - 1; ++row)
		{
			for(int col = 0; col <= DEGREE; ++col)
			{
				productPoints[row,col] = Vector3.Dot(cubicDerivs[row], cubicPoints[col]);
			}
		}
		
		for(int i = 0; i <= W_DEGREE; ++i)
		{
			fifthOrder[i] = new Vector3(0,0,0);
			fifthOrder[i].z = 0;
			fifthOrder[i].x = i/(float)W_DEGREE;
		}
		
		int n = DEGREE;
		int m = DEGREE - 1;
		int lb, ub;
		
		// Derivative term j times cubic term i adds to coefficient i+j; k=1 sums pairs (i=0,j=1)
		// and (i=1,j=0).
		for(int k = 0; k <= n + m; ++k)
		{
			lb = Mathf.Max(0, k - m);
			ub = Mathf.Min(k, n);
			
			for(int i = lb; i <= ub; ++i)
			{
				int j = k-i;
				fifthOrder[i+j].z += (float)(productPoints[j,i]*z[j,i]);
			}
		}
	}
	
	/// <summary>
	/// No sign change means no root here. One change on a flat polygon takes the chord's root, or
	/// the interval midpoint at depth 32. Otherwise it halves at 0.5 and joins left then right
	/// roots; x carries the parameter, so roots come out in the curve's own t.
	/// </summary>
	private static int FindRoots(ref Vector3[] w, int degree, out double[] t, int depth)
	{
		Vector3[] left = new Vector3[W_DEGREE+1];
		Vector3[] right = new Vector3[W_DEGREE+1];
		double[] leftT;
		double[] rightT;
		int leftCount;
		int rightCount;
		
		t = new double[W_DEGREE];
		
		switch(CrossingCount(ref w, degree))
		{
		case 0:
		
			return 0;
			
		case 1:
		
			if(depth >= MAXDEPTH)
			{
				t[0] = (w[0].x + w[W_DEGREE].x)/2.0;
				return 1;
			}
			
			if((ControlPolygonFlatEnough(ref w, degree) > 0))
			{
				t[0] = ComputeXIntercept(ref w, degree);
				return 1;
			}
			
			break;
		}
		
		Bezier(ref w, degree, 0.5f, ref left, ref right);
		leftCount = FindRoots(ref left, degree, out leftT, depth+1);
		rightCount = FindRoots(ref right, degree, out rightT, depth+1);
		
		for(int i = 0; i < leftCount; ++i)
		{
			t[i] = leftT[i];
		}
		
		for(int i = 0; i < rightCount; ++i)
		{
			t[i+leftCount] = rightT[i];
		}
		
		return leftCount+rightCount;
	}
	
	/// <summary>
	/// Sign changes bound the roots inside; Mathf.Sign returns 1 for zero, so a zero coefficient
	/// counts as positive.
	/// </summary>
	private static int CrossingCount(ref Vector3[] V, int degree)
	{
		int nCrossings = 0;
		int signI, signPrevI;
		
		signI = signPrevI = (int)Mathf.Sign(V[0].z);
		
		for(int i = 1; i <= degree; ++i)
		{
			signI = (int)Mathf.Sign(V[i].z);
			
			if(signI != signPrevI)
			{
				++nCrossings;
			}
			
			signPrevI = signI;
		}
		
		return nCrossings;
	}
	
	/// <summary>
	/// Intersects lines offset by the interior points' largest strays either side of the chord with
	/// z = 0, calling the polygon flat when those intercepts are closer than 2^-33.
	/// </summary>
	private static int ControlPolygonFlatEnough(ref Vector3[] V, int degree)
	{
		int i;
		double value;
		double max = 0, min = 0;
		
		double a = V[0].z - V[degree].z;
		double b = V[degree].x - V[0].x;
		double c = V[0].x*V[degree].z - V[degree].x*V[0].z;
		
		for(i = 1; i < degree; ++i)
		{
			value = a*V[i].x + b*V[i].z + c;
			
			if(value >= max)
			{
				max = value;
			}
			else if(value <= min)
			{
				min = value;
			}
		}
		
		double det, invDet;
		double x0 = 0, y0 = 1, c0 = 0;
		double a1 = a, b1 = b, c1 = c - max;
		det = x0*b1 - a1*y0;
		invDet = 1.0/det;
		double xmin1 = (y0*c1 - b1*c0)*invDet;
		a1 = a; b1 = b; c1 = c - min;
		det = x0*b1 - a1*y0;
		invDet = 1.0/det;
		double xmin2 = (y0*c1 - b1*c0)*invDet;
		
		double min_x = Mathf.Min((float)xmin1, (float)xmin2);
		double max_x = Mathf.Max((float)xmin1, (float)xmin2);
		double width = max_x - min_x;
		
		return (width < EPSILON) ? 1 : 0;
	}
	
	/// <summary>
	/// x where the chord crosses z = 0; e.g. (0.5,-1) to (0.75,1) gives 0.5 + 0.25·1/2 = 0.625.
	/// </summary>
	private static double ComputeXIntercept(ref Vector3[] V, int degree)
	{
		double XNM = 1;
		double YNM = 0;
		
		double XMK = V[degree].x - V[0].x;
		double YMK = V[degree].z - V[0].z;
		double XKO = V[0].x;
		double YKO = V[0].z;
		double det = XMK*YNM - YMK*XNM;
		double detInv = 1.0/det;
		double S = (XMK*YKO - YMK*XKO)*detInv;
		double X = 0 + XNM*S;
		
		return X;
	}
	
	/// <summary>
	/// Row i of Vtemp holds points after i blending passes; its first column fills Left and its
	/// diagonal Right, only when non-null and of at least degree+1 entries.
	/// </summary>
	private static Vector3 Bezier(ref Vector3[] V, int degree, float t, ref Vector3[] Left, ref Vector3[] Right)
	{
		int i, j;
		Vector3[,] Vtemp = new Vector3[degree+1, degree+1];
		
		for(j = 0; j <= degree; ++j)
		{
			Vtemp[0, j] = V[j];
		}
		
		for(i = 1; i <= degree; ++i)
		{
			for(j = 0; j <= degree - i; ++j)
			{
				Vtemp[i,j].x = (1 - t)*Vtemp[i-1,j].x + t*Vtemp[i-1,j+1].x;
				Vtemp[i,j].z = (1 - t)*Vtemp[i-1,j].z + t*Vtemp[i-1,j+1].z;
			}
		}
		
		if(Left != null)
		{
			for(j = 0; j <= degree; ++j)
			{
				Left[j] = Vtemp[j,0];
			}
		}
		
		if(Right != null)
		{
			for(j = 0; j <= degree; ++j)
			{
				Right[j] = Vtemp[degree-j,j];
			}
		}
		
		return Vtemp[degree,0];
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		
		for(int curveInd = 0; curveInd < bezierPoints.Length; ++curveInd)
		{
			for(int seg = 0; seg < 60; ++seg)
			{
				Gizmos.DrawLine(SamplePoint(curveInd, seg/(float)60), SamplePoint(curveInd, (seg+1)/(float)60));
			}
		}
	}
}
