/*
 * This is a plain data component with an integer id and a used flag.
 */
using UnityEngine;

public class HoldPoint : MonoBehaviour
{
	public bool used;
	public int holdPointId;
}
