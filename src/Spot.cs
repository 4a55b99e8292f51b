using UnityEngine;

/// <summary>
/// A place a soldier walks, hides, fires or runs out to; one soldier holds it at a time.
/// </summary>
public class Spot : MonoBehaviour
{
	private bool isOccupied;

	public void Occupy()
	{
		isOccupied = true;
	}

	public void Release()
	{
		isOccupied = false;
	}

	public bool IsOccupied()
	{
		return isOccupied;
	}
}
