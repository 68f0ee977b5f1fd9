/*
 * This is a plain data component that holds one public integer array.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
	public int[] inventory;
}
