/*
 * Holds the waypoints that cars steer toward and the index ending each lap.
 */
using UnityScript.Lang;

public partial class Paths
{
	public Array points;
	public int pFinishLinePathNum;
}
